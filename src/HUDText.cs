/*
 * Spawns short-lived floating text labels under targetPoint. Each Add overload stores its font,
 * controller or colour choice in fields and then calls the base Add. These fields persist, so an
 * overload that does not set one reuses whatever an earlier call left. Each label is instantiated
 * from a Resources prefab, stretched over its parent and destroyed after lifeCycle seconds.
 */
using UnityEngine;

using System.Collections.Generic;
using UnityEngine.UI;

public class HUDText : MonoBehaviour
{
	public List<RuntimeAnimatorController> controllers;
	public Transform targetPoint;
	public List<Font> fonts;
	int fontIndex;
	int controllerIndex;
	GameObject hudText;
	Text txt;
	bool singleton;
	float lifeCycle;
	/// <summary>
	/// Only the colour overload changes this, and the new colour sticks for later calls through the
	/// other overloads.
	/// </summary>
	Color color = Color.white;
	public int fontSize = 14;
	
	public void Add(string text, int fontIndex, int controllerIndex,float lifeCycle = 3f, bool singleton = false)
	{
		this.controllerIndex = controllerIndex;
		this.fontIndex = fontIndex;
		this.lifeCycle = lifeCycle;
		this.singleton = singleton;
		Add (text,lifeCycle,singleton);
	}
	
	public void Add(string text, Color color, float lifeCycle = 3f, bool singleton = false)
	{
		this.color = color;
		this.lifeCycle = lifeCycle;
		this.singleton = singleton;
		Add (text,lifeCycle,singleton);
	}
	
	public void Add(string text, int fontIndex, float lifeCycle = 3f, bool singleton = false)
	{
		this.fontIndex = fontIndex;
		this.lifeCycle = lifeCycle;
		this.singleton = singleton;
		Add (text,lifeCycle,singleton);
	}

	public void Add(string text,float lifeCycle = 3f, bool singleton = false)
	{		
		// With singleton set, every existing child of targetPoint is cleared before the new label
		// is added.
		if(singleton){DestroyAll();}
		
		hudText = (GameObject)Instantiate(Resources.Load("Prefab/Character/HUDText"));
		hudText.name = "HUDText_" + text;
		hudText.transform.SetParent (this.targetPoint);
		hudText.transform.localPosition = Vector3.zero;
		hudText.transform.localRotation = Quaternion.identity;

		txt = hudText.GetComponent<Text>();
		RectTransform textRectTransform = txt.GetComponent<RectTransform>();
	    // Anchors spanning 0–1 with zero offsets make the label fill targetPoint's rect.
	    textRectTransform.anchorMin = Vector2.zero;
        textRectTransform.anchorMax = Vector2.one;
        textRectTransform.offsetMin = Vector2.zero;
        textRectTransform.offsetMax = Vector2.zero;

		txt.alignment = TextAnchor.MiddleCenter;
		// fontIndex and controllerIndex must be valid positions in the fonts and controllers
		// lists, or indexing throws.
		txt.font = fonts[fontIndex];
		txt.fontSize = fontSize;
		txt.color = color;
		txt.text = text;

		Animator anim = hudText.GetComponent<Animator>();
		anim.runtimeAnimatorController = controllers[controllerIndex];
		
		// Destroy with a delay removes the label after lifeCycle seconds with no further
		// bookkeeping.
		Destroy(hudText,lifeCycle);
	}
	
	public void DestroyAll()
	{
		// Unity defers Destroy to the end of the frame, so childCount stays fixed and each index
		// stays valid through the loop; every child is removed, not only labels.
		for(int i = 0; i < targetPoint.childCount; i++ )
		{
			Destroy(targetPoint.GetChild(i).gameObject);	
		}
	}
}
