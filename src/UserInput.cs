/*
 * Walks the character left while the player holds a touch that began far enough from its left arm
 * root bone. Each frame it scans the touches and follows at most one finger. While that finger is
 * held, and nothing else blocks movement, it puts the character in GroundWalk facing left;
 * otherwise it clears the horizontal direction.
 */
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class UserInput : MonoBehaviour
{

    protected Character character;

    /// <summary>
    /// Id of the finger being followed, or -1 when none. While one finger is held, every other new
    /// touch is ignored.
    /// </summary>
    int fingerId = -1;

    void Start()
    {
        // Looks on this object first and falls back to a parent, so the component can sit on a
        // child of the character.
        character = this.gameObject.GetComponent<Character>();
        if (character == null)
            character = this.gameObject.GetComponentInParent<Character>();
    }

    void Update()
    {
        PlayerWalkbackInput();
    }

    
    void PlayerWalkbackInput()
    {
        // Once the character has no Blood left, the method returns before changing fingerId or
        // moveDirection, so the last direction set stays in place.
        if (character.Blood <= 0.0f)
        {
            return;
        }
        
        for(int i = 0; i < Input.touchCount; ++i)
        {
            Touch touch = Input.GetTouch(i);
            Vector3 touchInWorld = ScreenToWorld(touch.position);
            float distance = Vector3.Distance(touchInWorld, character.leftArmRootBone.transform.position);
            switch(touch.phase)
            {
                case TouchPhase.Began:
                {
                    // A touch is followed only if it starts more than TRIGER_GAP world units from
                    // the arm bone. With the gap at 3.5, a touch 2 units away is never followed.
                    if (distance > Character.TRIGER_GAP && fingerId < 0)
                    {
                        fingerId = touch.fingerId;    
                    }
                    break;
                }
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                {
                    // Lifting a finger that isn't followed leaves the followed one in place.
                    if (touch.fingerId == fingerId)
                    {
                        fingerId = -1;
                    }
                    break;
                }
                    
            }
        }

        // Walking also needs the game unpaused, no active attack and an Attacks.AttackFingerId
        // below zero. If any check fails, the horizontal direction is cleared each frame even
        // while the finger stays down.
        if (fingerId >= 0 && !TimeManager.Instance.IsPaused && character.ActiveAttack == null && character.Attacks.AttackFingerId < 0)
        {
            character.State = CharacterState.GroundWalk;
            character.moveDirection.horizontalDirection = Direction.Left;
        }
        else
        {
            character.moveDirection.horizontalDirection = Direction.None;
        }
    }

    Vector3 ScreenToWorld(Vector3 tAxis)
    {
        // Setting z to the camera distance makes ScreenToWorldPoint project the touch onto the
        // plane at that depth. With z at 0, a perspective camera would return its own position.
        tAxis.z = CameraMove.CameraDistance;
        return CameraMove.Instance.MainCamera.ScreenToWorldPoint(tAxis);
    }
}
