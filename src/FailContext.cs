/*
 * Context that opens the UI type registered as "FailView".
 */
using UnityEngine;
using ZendaRa;

public class FailContext : BaseContext
{
	public FailContext():base(Singleton<UIManager>.Instance.GetUIType("FailView"))
	{
	}
}
