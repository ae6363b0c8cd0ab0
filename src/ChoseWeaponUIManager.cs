/*
 * Keeps a static reference to the live instance from Awake until OnDestroy. Init caches the scroll
 * helper, the weapon list and the profile's current weapon id, so it must run before
 * GetIndexByWeaponId, which positions the scroll view at that weapon.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;
using LitJson;
using ZendaRa;

/// <summary>
/// 主要用于选择界面。初始化选择界面的UI
/// </summary>
public class ChoseWeaponUIManager : MonoBehaviour
{

    public static ChoseWeaponUIManager Instance;

    private WeaponScrollRectHelper scrollRectHelper;

    private List<WeaponData> weaponDataList;

    private string weaponId;

    private WeaponData weaponInfo;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void Init()
    {
        scrollRectHelper = transform.Find("scrollrect").GetComponent<WeaponScrollRectHelper>();
        weaponDataList = GameData.Instance.weaponDataList;
        weaponId = GameData.Instance.profileData.CurrWeaponId;
    }

    public void GetIndexByWeaponId()
    {
        // The loop does not stop at the first match, so duplicate ids repeat Init and
        // SetStartPosition; with no match the scroll helper is neither initialised nor positioned.
        for (int i = 0; i < weaponDataList.Count; i++)
        {
            if (weaponDataList[i].weaponId == weaponId)
            {
                scrollRectHelper.Init();
                scrollRectHelper.SetStartPosition(i);
            }
        }
    }
}
