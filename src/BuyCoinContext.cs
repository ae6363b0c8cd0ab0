/*
 * A context whose only job is to give its base the BuyCoinView UI type.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;


public class BuyCoinContext : BaseContext
{
    public BuyCoinContext() : base(Singleton<UIManager>.Instance.GetUIType("BuyCoinView"))
    {
    }
}
