/*
 * Lays out the boss-mode level selector as a horizontal row of pooled items, centers the current
 * level, and animates scrolling by drag or click. LoadProcess builds the items and their click
 * handlers. Update derives the centered index from item 0's x position every frame, turns drags
 * into a target index, and calls SetContentStatus. SetContentStatus either lerps items step by
 * step toward that target or snaps them into place through ResetLocation. The click handlers,
 * Update and SetContentStatus share middleIndex, targetStep, currTarget, dir, isStartMove and
 * isClick.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ZendaRa;

public class ProcessScrollRectHelper : MonoBehaviour
{
	
	#region Move variable
	
	/// <summary>
	/// Side items sit middleSpace from the center for the nearest one and itemSpace apart after
	/// that, so with 400 and 180 the center's neighbors are at ±400 and the next ones at ±580.
	/// </summary>
	public float itemSpace = 180;
	public float middleSpace = 400;
	public float scrollMinDistance = 40;
	public float scrollSpeed = 15f;
	public float secondScrollSpeedScale = 2;
	public int scrollMaxNum = 20;
	public float middleScale = 2.4f;
	/// <summary>
	/// Upper bound on the per-frame lerp factor; Vector3.Lerp clamps t to 1, so any value of 1 or
	/// more places the item at once.
	/// </summary>
	public float scrollMaxSpeedScale = 35;
	
	#endregion
	
	public float middleY;
	
	public Color middleColor = Color.white;
	public Color unlockColor = new Vector4 (142f / 255f, 210f / 255f, 1f, 1f);
	public Color lockedColor = new Vector4 (1f / 255f, 113f / 255f, 200f / 255f, 1f);
	
	private List<GameObject> itemList;
	private Transform items;
	
	private bool isStartMove = false;
	
	private int middleIndex;
	
	/// <summary>
	/// targetStep is where a scroll stops, currTarget is the neighbor now sliding into the center,
	/// and dir is +1 when moving toward lower indices and -1 toward higher ones.
	/// </summary>
	private int targetStep;
	private int dir;
	
	private bool isStepFinish;
	private int currTarget;
	
	/// <summary>
	/// Set by an item click so the mouse-down branch in Update does not cancel the scroll that
	/// click started; cleared when the scroll finishes.
	/// </summary>
	private bool isClick;
	
	private Vector3 lastPosition;
	private float lastTime;
	
	
	private int processNum;
	private int currProcess;
	
	void OnDisable ()
	{
		// Hands every created item back to the pool when this component is disabled.
		for (int i = 0; i < itemList.Count; i++) {
			ZendaRa.ResourceManager.Instance.ReturnObjectToPool (itemList [i]);
		}	
		
	}

	// Use this for initialization
	void Start ()
	{
		Init ();
	}

	public void Init ()
	{
		LoadProcess ();
		
	}
	
	private void LoadProcess ()
	{
		itemList = new List<GameObject> ();
		items = transform.Find ("Items");
		
		// Only boss mode sets the counts; otherwise processNum stays 0 and no items are built.
		// currProcess is capped at the number of boss levels.
		if (GameData.Instance.gameMode == GameMode.BossMode) {
			currProcess = Mathf.Min (GameData.Instance.profileData.CurrBossProcess, GameData.Instance.dataUnion.bossProcessNum);
			processNum = GameData.Instance.dataUnion.bossProcessNum;
		}
		else {
			Debug.Log ("Error : its not boss step");	
		}
		
		
		middleIndex = currProcess - 1;
		
		for (int i = 0; i < processNum; i++) {
			GameObject go = ZendaRa.ResourceManager.Instance.GetObjectFromPool ("View/HomeScene/Process_item", true, 200, null, false);
			Text Tip = go.transform.Find ("item/Text").GetComponent<Text> ();
			go.transform.SetParent (items, false);
			// Items up to and including the current level are passed as unlocked.
			go.GetComponent<ProcessItemManager> ().Init (i <= currProcess - 1);
			// Initial layout, e.g. currProcess 3 with the defaults: items 0 and 1 at -580 and
			// -400, item 2 at (0, middleY), items 3 and 4 at 400 and 580.
			if (i <= currProcess - 2) {
				
				go.transform.localPosition = new Vector3 (-middleSpace + (currProcess - i - 2) * (-itemSpace), 0, 0);
				Tip.text = string.Empty + (i + 1);
				Tip.color = unlockColor;
				
			}
			
			if (i == currProcess - 1) {
				go.transform.localScale = new Vector3 (middleScale, middleScale, 0);
				go.transform.localPosition = new Vector3 (0f, middleY, 0f);
				Tip.text = string.Empty + (i + 1);
				Tip.color = middleColor;	
			}
			
			if (i > currProcess - 1) {
				go.transform.localPosition = new Vector3 (middleSpace + (i - currProcess) * itemSpace, 0f, 0f);
				Tip.text = string.Empty + (i + 1);
				Tip.color = lockedColor;	
			}
			
			go.name = i + string.Empty;
			// Copy of the loop index so each click handler keeps its own item index.
			int temp = i;
			
			go.GetComponent<Button> ().onClick.AddListener (delegate() {
				
				
				
				// Clicking the centered item enters that level if it is unlocked, storing its
				// 1-based number; clicking any other item starts a scroll toward it unless one is
				// already running.
				if (temp == middleIndex) {
					if (temp <= currProcess - 1) {
						GameData.Instance.dataUnion.currEnterProcess = temp + 1;
						ZendaRa.SMSceneManager.Instance.LoadScreen (ZendaRa.SceneType.FIGHTSCENE);
					} else {
						Debug.Log ("the scene is locked");
					}
					
				} else {
					isClick = true;
					if (!isStartMove) {
						targetStep = temp;
						targetStep = Mathf.Clamp (targetStep, 0, processNum - 1);
						dir = (temp > middleIndex) ? -1 : 1;
						currTarget = middleIndex - dir;
						currTarget = Mathf.Clamp (currTarget, 0, processNum - 1);
						
						isStartMove = true;	
					}
					
					Debug.Log ("move...");	

					
				}
				
				
				
			});
			itemList.Add (go);

		}
		
	}
	
	
	void Update ()
	{
		// Inverts the layout through item 0: at x = -580 with the defaults, (580 - 400) / 180 = 1,
		// plus 1 gives 2; with item 0 centered at x 0 the result is -1, raised to 0. At least one
		// item must exist.
		middleIndex = Mathf.RoundToInt ((-itemList [0].transform.localPosition.x - middleSpace) / itemSpace) + 1;
		middleIndex = middleIndex < 0 ? 0 : middleIndex;
		SetContentStatus ();
		
		// A press not caused by an item click stops any scroll and snaps the layout.
		if (Input.GetMouseButtonDown (0)) {
			if (!isClick) {
				isStartMove = false;
				ResetLocation ();
			}
			lastPosition = Input.mousePosition;
			lastTime = Time.time;
		} else if (Input.GetMouseButton (0)) {
			float distance = 0;
			distance = Mathf.Abs (Input.mousePosition.x - lastPosition.x);
			
			int dir = Input.mousePosition.x > lastPosition.x ? 1 : -1;

			// Each scrollMinDistance of horizontal drag starts a scroll; e.g. 130 pixels to the
			// right with 40 gives 3 steps, so targetStep = middleIndex - 3, clamped to the valid
			// range. The reference point then resets.
			if (distance >= scrollMinDistance) {
			
				isStartMove = true;
				int step = 0;
				
				step = Mathf.Clamp ((int)(distance / scrollMinDistance), 1, scrollMaxNum);
				targetStep = middleIndex - step * dir;
				targetStep = Mathf.Clamp (targetStep, 0, processNum - 1);
				this.dir = dir;
				currTarget = middleIndex - dir;
				currTarget = Mathf.Clamp (currTarget, 0, processNum - 1);
				lastPosition = Input.mousePosition;
				lastTime = Time.time;
				
			}
			
		}
		
		
		
	}
	
	private void SetContentStatus ()
	{
		
		
		// While scrolling, items lerp toward a layout centered on currTarget; when middleIndex
		// reaches currTarget, currTarget moves one more step in the scroll direction, until
		// middleIndex equals targetStep.
		if (isStartMove) {
			
			CalculateSize ();
			
			itemList [middleIndex].transform.Find ("item/daySingle").gameObject.SetActive (false);
			itemList [middleIndex].transform.Find ("item/dayDouble").gameObject.SetActive (false);
			
			for (int i = 0; i < itemList.Count; i++) {
				ChangeFontColor (i);
				
				// Farther targets scroll faster: 3 steps away at 0.016 s per frame gives (3 * 2 +
				// 15) * 0.016 = 0.336.
				float deltaSpeed = (Mathf.Abs (targetStep - middleIndex) * secondScrollSpeedScale + scrollSpeed) * Time.deltaTime;
				deltaSpeed = Mathf.Clamp (deltaSpeed, 0, scrollMaxSpeedScale);
				
				if (i <= currTarget - 1) {
					Vector3 targetPosition = new Vector3 (-middleSpace + (currTarget - i - 1) * (-itemSpace), 0, 0);
					itemList [i].transform.localPosition = Vector3.Lerp (itemList [i].transform.localPosition, targetPosition, deltaSpeed);
				}
				
				if (i == currTarget) {
					
					itemList [i].transform.localPosition = Vector3.Lerp (itemList [i].transform.localPosition, new Vector3 (0f, middleY, 0f), deltaSpeed);
					
					if (i == middleIndex) {
						
						
						currTarget = currTarget - dir;
						currTarget = Mathf.Clamp (currTarget, 0, processNum - 1);
						
						if (middleIndex == targetStep) {
							// Snaps exactly to center and ends the scroll; break skips the
							// remaining items, which ResetLocation places on the next frame.
							itemList [i].transform.localPosition = new Vector3 (0f, middleY, 0f);
							isStartMove = false;
							isClick = false;
							break;
						}
						
					}
					
					
				}
				
				if (i > currTarget) {
					
					Vector3 targetPosition = new Vector3 (middleSpace + (i - currTarget - 1) * (itemSpace), 0, 0);
					itemList [i].transform.localPosition = Vector3.Lerp (itemList [i].transform.localPosition, targetPosition, deltaSpeed);
					
				}
			}
			
		} else {
			
			// When idle, the layout is rebuilt around middleIndex every frame and the day label is
			// shown.
			ResetLocation ();
			CalculateSize ();
			SetDayContent ();
			
		}
		
		
	}
	
	

	//把当前关卡居中
	public void ResetLocation ()
	{    
		
		for (int i = 0; i < itemList.Count; i++) {
			ChangeFontColor (i);
			if (i <= middleIndex - 1) {
				Vector3 targetPosition = new Vector3 (-middleSpace + (middleIndex - i - 1) * (-itemSpace), 0, 0);
				itemList [i].transform.localPosition = targetPosition;
				
			}
			
			if (i == middleIndex) {
				itemList [i].transform.localPosition = new Vector3 (0f, middleY, 0f);
			}
			
			if (i > middleIndex) {
				Vector3 targetPosition = new Vector3 (middleSpace + (i - middleIndex - 1) * (itemSpace), 0, 0);
				itemList [i].transform.localPosition = targetPosition;
				
			}
			
			
		}
		
	}
	
	public void CalculateSize ()
	{
		for (int i = 0; i < itemList.Count; i++) {
			float distance = Mathf.Abs (itemList [i].transform.localPosition.x);
			
			// Items closer to center than middleSpace grow toward middleScale and all others
			// shrink toward 1, which smooths the size change as items cross that line.
			Vector3 targetScale = distance < middleSpace ? new Vector3 (middleScale, middleScale, 1) : Vector3.one;
			
			itemList [i].transform.localScale = Vector3.Lerp (itemList [i].transform.localScale, targetScale, scrollSpeed * Time.deltaTime);
		}
	}
	
	public void SetDayContent ()
	{
		
		Text dayText;
		// Level numbers 1 to 9 use the single-digit label, 10 and up the double-digit one.
		if (middleIndex + 1 <= 9) {
			itemList [middleIndex].transform.Find ("item/daySingle").gameObject.SetActive (true);
			dayText = itemList [middleIndex].transform.Find ("item/daySingle").GetComponent<Text> ();
		} else {
			itemList [middleIndex].transform.Find ("item/dayDouble").gameObject.SetActive (true);
			dayText = itemList [middleIndex].transform.Find ("item/dayDouble").GetComponent<Text> ();
		}
		
		dayText.color = middleIndex <= currProcess - 1 ? middleColor : lockedColor;
	}

	public void ChangeFontColor (int i)
	{
		Text text = itemList [i].transform.Find ("item/Text").GetComponent<Text> ();
		
		// Unlocked levels use middleColor when centered and unlockColor otherwise; locked levels
		// always use lockedColor.
		if (i <= currProcess - 1) {
			if (i == middleIndex) {
				text.color = middleColor;
			} else {
				text.color = unlockColor;
			}
			
		} else {
			
			text.color = lockedColor;
		}
		
	}
	
}
