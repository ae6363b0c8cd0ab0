/*
 * Base component for timed effects on a character. Init stores the data and the target and
 * schedules removal after buffData.duration. Meanwhile Update calls DoBuff once every
 * buffData.interval seconds, and subclasses override DoBuff.
 */
using System.Collections;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public class Buff : MonoBehaviour {
	    protected BuffData buffData;
	    protected Character character;
	    protected float intervalTimer;
	    
        public virtual void Init(BuffData buffData, Character character)
        {
            this.buffData = buffData;
            this.character = character;
            StartCoroutine(Remove(buffData.duration));
        }
        
	    void Update()
	    {
	        // intervalTimer starts at zero, so the first tick fires on the first Update. With
	        // interval 1 and duration 3, ticks land at about 0, 1 and 2 seconds.
	        if (intervalTimer <= 0)
	        {
	            DoBuff();
                intervalTimer = buffData.interval;
	        }
	        else
	        {
                intervalTimer -= Time.deltaTime;
	        }
	    }

	    IEnumerator Remove(float duration)
	    {
	        yield return new WaitForSeconds(duration);
	        // Destroys only this buff component, not the character's game object.
	        Object.Destroy(this);
	    }

	    protected virtual void DoBuff()
	    {
	        
	    }
	}
}
