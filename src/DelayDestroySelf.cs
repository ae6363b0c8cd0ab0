/*
 * Waits the global projectile return time from the component's first frame, then deactivates and
 * destroys its GameObject; Update and the constructor do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DelayDestroySelf : MonoBehaviour {

    public DelayDestroySelf()
    {

    }

	// Use this for initialization
	void Start () 
    {

        StartCoroutine(DestroySelf(GameData.Instance.gloabalConstantData.projectileReturnTime));
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    IEnumerator DestroySelf(float time)
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
        GameObject.Destroy(gameObject);
    }
}
