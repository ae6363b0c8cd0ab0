/*
 * Context that opens the UI type registered as BuyWeaponView.
 */
using ZendaRa;

public class BuyWeaponContext : BaseContext
{
    public BuyWeaponContext() : base(Singleton<UIManager>.Instance.GetUIType("BuyWeaponView"))
    {
    }
}
