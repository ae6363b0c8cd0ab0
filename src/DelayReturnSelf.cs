/*
 * Hands its GameObject back to the resource pool once the global projectile return time has
 * passed, counted from a call to init rather than from Start, which is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DelayReturnSelf : MonoBehaviour {

    public DelayReturnSelf()
    {

    }

	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
    public void init()
    {
        StartCoroutine(DestroySelf(GameData.Instance.gloabalConstantData.projectileReturnTime));
    }

    IEnumerator DestroySelf(float time)
    {
        yield return new WaitForSeconds(time);
        ZendaRa.ResourceManager.Instance.ReturnObjectToPool(gameObject);
    }
}
