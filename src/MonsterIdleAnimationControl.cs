/*
 * Gives a Spine monster random idle behaviour. After a random wait of 2 to 10 seconds it switches
 * the skeleton between idle and walk, then starts the same coroutine again, so the cycle repeats
 * while the object keeps running coroutines.
 */
using UnityEngine;
using System.Collections;
using Spine;
using Spine.Unity;
using AnimationState = Spine.AnimationState;
using AnimationStateData = Spine.AnimationStateData;

public class MonsterIdleAnimationControl : MonoBehaviour
{

    SkeletonAnimation skeleton;
    void Start()
    {
        skeleton = transform.GetComponent<SkeletonAnimation>();
        StartCoroutine(ChangeAnimation());
    }


    IEnumerator ChangeAnimation()
    {
        yield return new WaitForSeconds(Random.Range(2f, 10f));
        // The integer overload excludes the upper bound, so only 0 and 1 occur and the default
        // case is never reached.
        int animationIndex = Random.Range(0, 2);
        switch (animationIndex)
        {
            case 0:
                skeleton.AnimationName = "opponent_idle";
                break;
            case 1:
                skeleton.AnimationName = "opponent_walk";
                break;
            default:
                break;
        }
        StartCoroutine(ChangeAnimation());
    }


}
