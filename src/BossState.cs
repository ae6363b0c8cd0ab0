/*
 * Shows one boss's portrait and health bar. Init loads the portrait by the boss's npc modelAction,
 * fills the bar, and subscribes to DamagedEvent. Each damage event resizes the bar, and once
 * health reaches zero or below the panel unsubscribes and destroys itself.
 */
using UnityEngine;
using ZendaRa;  // import the namespace is neccessary in c#
using UnityEngine.UI;
using ZendaRa.StrategyGameKit;

public class BossState : MonoBehaviour
{
	Image headPic;
	Image BossHealthBar;
	
	// Use this for initialization
    public void Init(Character boss)
	{
		headPic = transform.Find("tex_boss/Image").GetComponent<Image>();
		BossHealthBar = transform.Find("tex_boss_health_bg/tex_boss_health").GetComponent<Image>();
		Debug.Log("id: " + GameData.Instance.npcDataDictionary[boss.NpcData.npcId].modelAction);

		headPic.sprite = Resources.Load<Sprite>("Texture/Monsters/" + GameData.Instance.npcDataDictionary[boss.NpcData.npcId].modelAction);
		
		BossHealthBar.fillAmount = 1.0f;
		boss.DamagedEvent += BossShooted;
	}
		
	void BossShooted(object sender, System.EventArgs args) 
	{
		Character boss = (Character)sender;
		// Unsubscribing before Destroy keeps the boss from calling into a destroyed panel.
		if(boss.Blood <= 0f)
		{
			boss.DamagedEvent -= BossShooted;
			Destroy(this.gameObject);
			return;
		}
		
		// The fill is a 0–1 ratio; for example, 250 of 1000 gives 0.25.
		BossHealthBar.fillAmount = boss.Blood/boss.MaxBlood;
	}
}
