/*
 * Context bound to the UI type looked up by the name HomeSceneMainMenuView.
 */
using ZendaRa;

/// <summary>
/// 主菜单场景的上下文环境。进入主菜单的UI。
/// </summary>
public class HomeSceneMainMenuContext : BaseContext
{
    public HomeSceneMainMenuContext() : base(Singleton<UIManager>.Instance.GetUIType("HomeSceneMainMenuView"))
    {
    }
}
