/*
 * Shows floating health-change numbers over a character. Init looks up the HUDText and the canvas
 * under the "skeleton" child and stores the starting values truncated to whole numbers. Each
 * ChangeBlood call compares the new value with the previous one and pops up a "+n" or "-n" label.
 * Update keeps the label's scale matched to the skeleton's scale.
 */
using UnityEngine;
using UnityEngine.UI;


public class BloodPanel : MonoBehaviour
{
	HUDText hudText;
	Canvas bloodCanvas;
	[HideInInspector]
	public bool critical = false;
	float lastTimeBlood;
	float currentBlood;
	float bloodMax;
	Transform skeleton;
	float currentblood = 0f;
	
    /// <summary>
    /// Must run before ChangeBlood or Update, because both use the hudText and skeleton references
    /// found here.
    /// </summary>
    public void Init(int sortingOrder, float currentBlood,float bloodMax)
	{
		hudText = transform.Find("skeleton/Canvas/BloodText").GetComponent<HUDText>();
		bloodCanvas = transform.Find("skeleton/Canvas").GetComponent<Canvas>();

		this.currentBlood = (int)currentBlood;
		this.bloodMax = (int)bloodMax;
		lastTimeBlood = (int)currentBlood;

		skeleton = transform.Find("skeleton");

		bloodCanvas.sortingOrder = sortingOrder;
	}
	
	public void ChangeBlood(Vector3 pos, float currentBlood)
	{		
		this.currentBlood = (int)currentBlood;
		// Gains use font 0, losses font 1, and the critical flag selects animator controller 1
		// instead of 0; for example, last 100 and new 70 gives "-30" with font 0, and an unchanged
		// value shows nothing.
		if(currentBlood > lastTimeBlood)
		{
			if(critical)
			{					
				hudText.Add("+" + (int)(currentBlood-lastTimeBlood),1,1,3f,false);	
			}
			else
			{
				hudText.Add("+" + (int)(currentBlood-lastTimeBlood),1,0,3f,false);
			}
		}
		else if(currentBlood < lastTimeBlood)
		{
			if(critical)
			{
				hudText.Add("-" + (int)(lastTimeBlood-currentBlood),0,1,3f,false);
			}
			else
			{
				hudText.Add("-" + (int)(lastTimeBlood-currentBlood),0,0,3f,false);
			}
		}
		// Stored truncated, so the next difference is taken against a whole number.
		lastTimeBlood = (int)currentBlood;
	}

	void Update()
	{
		// The 0.01 factor keeps the world-space label at one hundredth of the skeleton's scale.
		hudText.transform.localScale = skeleton.transform.localScale * 0.01f;
		
		if(Input.GetKeyUp(KeyCode.I))
		{
			 currentblood = currentblood - 300;
		}
	}
}
