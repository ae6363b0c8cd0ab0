/*
 * Wires a button that spends ad-earned video coins on a weapon upgrade, shows the balance against
 * the cost, and invokes a callback after a successful spend. Only weapon objects with the
 * VideoCoin cash type get a click handler, and any other combination leaves the button with no
 * listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    public class ButtonAds : MonoBehaviour
    {
        public Text adsText;

        private ZendaRaObject zendaRaObject;
        public void Init(ZendaRaObject zendaRaObject, GameCashType type, Action successEvent)
        {
            this.zendaRaObject = zendaRaObject;
            
            var button = this.GetComponent<Button>();
            if (button == null)
            {
                Debug.LogError("CoinButton 为空");
                return;
            }

            if (adsText != null)
            {
                int coinGiven = GameData.Instance.profileData.VideoCoin;

                if (type == GameCashType.VideoCoin)
                {
                    switch (zendaRaObject.objectType)
                    {
                        case ZendaRaObjectType.Weapon:
                            var weaponData = (WeaponData)zendaRaObject;
                            adsText.text = coinGiven + "/" + weaponData.upgradeVideoCost;
                            // Interactivity is decided only for weapons not yet owned. For owned
                            // ones the button keeps whatever enabled state it already had.
                            if (!weaponData.Own)
                            {
                                if (GameData.Instance.profileData.VideoCoin < weaponData.upgradeVideoCost)
                                {
                                    button.enabled = false;
                                }
                                else
                                {
                                    button.enabled = true;
                                }
                            }
                            break;
                    }
                  
                }
            }

            // Clearing first stops repeated Init calls from stacking handlers, which would
            // otherwise spend coins more than once per tap.
            button.onClick.RemoveAllListeners();

            if (type == GameCashType.VideoCoin)
            {

                button.onClick.AddListener(() =>
                {
                    AudioManager.Instance.PlayTone(ToneType.ButtonClick);

                    switch (zendaRaObject.objectType)
                    {
                        case ZendaRaObjectType.Weapon:
                            var weaponData = (WeaponData)zendaRaObject;
                            // The balance is checked again at click time because it may have
                            // changed since Init set up the label.
                            if (GameData.Instance.profileData.VideoCoin >= weaponData.upgradeVideoCost)
                            {
                                GameData.Instance.profileData.VideoCoin -= weaponData.upgradeVideoCost;
                                // The label shows the remaining balance over the cost. For
                                // example, 7 coins and a cost of 5 becomes 2/5 after the spend.
                                if (adsText != null)
                                {
                                    adsText.text = GameData.Instance.profileData.VideoCoin + "/" + weaponData.upgradeVideoCost;
                                }
                                if (successEvent != null)
                                {
                                    successEvent();
                                }
                            }

                            break;
                    }
                });
            }
        }
    }
}
