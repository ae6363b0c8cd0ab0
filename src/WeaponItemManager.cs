/*
 * Pooled weapon list item that toggles its lock, chosen and red-point markers and a selection
 * animation; Awake caches the marker objects that Init, Choose and UnChoose use.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class WeaponItemManager : PoolObject
{

	
	private GameObject lockMark;
	private GameObject choseMark;
	private Animation selectAnimation;
    private GameObject redPoint;


	[HideInInspector]
	public int weaponIndex;

	void Awake ()
	{
		choseMark = transform.Find ("chosed").gameObject;
		lockMark = transform.Find ("locked").gameObject;
        redPoint = transform.Find("redPoint").gameObject;
    }


	public void Init (bool unlock)
	{
		if (unlock) {
			lockMark.SetActive (false);
			
		} else {
			lockMark.SetActive (true);  
		}

	}

	public void Choose ()
	{
		AudioManager.Instance.PlayTone (ToneType.EquipWeapon);
		// Choosing also clears the lock and red point, and activates the animation child before
		// playing its state.
		choseMark.SetActive (true);
		lockMark.SetActive (false);
        redPoint.SetActive(false);

        transform.Find("selectAnimation").gameObject.SetActive(true);
        Animator anim = transform.Find("selectAnimation").GetComponent<Animator>();

        anim.Play("selectAnimation", -1);
	}

	public void UnChoose ()
	{
        transform.Find("selectAnimation").gameObject.SetActive(false);
        choseMark.SetActive (false);
	}


	public void SetWeaponItemId (int index)
	{
		weaponIndex = index;
	}

	public void ChoseWeapon ()
	{
	}

}
