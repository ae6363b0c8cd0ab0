/*
 * A pooled list item that shows a lock mark when locked and a chosen mark when picked, and stores
 * a weapon index. Init and Choose look up the children named "locked" and "chosed".
 */
using UnityEngine;
using ZendaRa;

public class ProcessItemManager : PoolObject {

    GameObject lockMark;
    GameObject choseMark;
	[HideInInspector]
    public int weaponIndex;
    public void Init(bool unlock)
    {
        lockMark = transform.Find("locked").gameObject;
        if (unlock)
        {
            lockMark.SetActive(false);
        }
        else
        {
            lockMark.SetActive(true);
        }
    }

    public void Choose() {
        choseMark = transform.Find("chosed").gameObject;
        choseMark.SetActive(true);
    }
    public void SetWeaponItemId(int index) {
        weaponIndex = index;
    }

    public void ChoseWeapon() {

    }

}
