/*
 * Adds a boss status panel each time a BossCreate event fires. The listener is registered only
 * while this object is enabled. Each panel comes from the object pool, is placed under the
 * "grid_boss" container and is bound to the boss carried in the event.
 */
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;
using UnityEngine.UI; 

public class BossHealthBarManager : MonoBehaviour
{
	GameObject bossAvatar;
	GameObject gridLayoutGroup;
	// Use this for initialization
	void Start () 
	{
		Init();
	}
	
	void Init()
	{
		gridLayoutGroup = transform.Find("grid_boss").gameObject;
	}
	
	void OnEnable()
	{
		Singleton<XJEventManager>.Instance.AddListener(XJEventType.BossCreate,CreateBossHealthBar);
	}
	
	void OnDisable()
	{
		Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.BossCreate, CreateBossHealthBar);
	}
	
	/// <summary>
	/// The args must be BossEventArgs, because the direct cast throws on any other type.
	/// </summary>
	void CreateBossHealthBar(object sender, System.EventArgs args)
	{
		GameObject obj = ResourceManager.Instance.GetObjectFromPool("View/FightScene/Boss_state",true, 7);
		// Passing false for worldPositionStays lets the grid container lay the panel out in its
		// own space.
		obj.transform.SetParent(gridLayoutGroup.transform, false);
		
		BossEventArgs e = (BossEventArgs)args;
	    Character boss = e.Character;
		
		obj.GetComponent<BossState>().Init(boss);
	}
}
