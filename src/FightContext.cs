/*
 * Context that opens the UI type registered as "FightView".
 */
using UnityEngine;
using ZendaRa;

public class FightContext : BaseContext
{
	public FightContext():base(Singleton<UIManager>.Instance.GetUIType("FightView"))
	{
	}
}
