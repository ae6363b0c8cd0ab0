/*
 * A tutorial weapon pickup: once the main character comes within 2 units, it gives the character
 * weapon "108" with a new GunAttack that replaces the current Attacks, posts GetWeapon, and then
 * removes itself.
 */
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class TeacherWeapon : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The distance is checked every frame; the old Attacks is only disabled, and destroying
        // the pickup makes the swap run once.
        float dis = (transform.position - GameData.Instance.dataUnion.mainCharacter.transform.position).magnitude;
        if (dis < 2)
        {
            var player = GameData.Instance.dataUnion.mainCharacter;
            player.WeaponData = GameData.Instance.weaponDataDictionary["108"];
            Attacks attacks = player.gameObject.GetComponent<Attacks>();
            attacks.enabled = false;
            player.Attacks = player.gameObject.AddComponent<GunAttack>();
            player.Attacks.Init(player);
            player.State = CharacterState.PrepareAttack;
            player.ChangeWeapon(player.Attacks);
            XJEventManager.Instance.PostNotification(XJEventType.GetWeapon, this, null);
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }
}
