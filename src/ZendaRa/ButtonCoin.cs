/*
 * Wires a button that spends gold on a weapon upgrade. When gold is short, it instead shows a
 * purchase prompt whose two buttons open the coin shop or dismiss the prompt. Only the Gold cash
 * type gets a click handler, and the object is always treated as a weapon.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    public class ButtonCoin : MonoBehaviour
    {
        public Text coinText;

        private ZendaRaObject zendaRaObject;

        public GameObject buyCoinTip;
        private Button buyCoinButton;
        private Button close;
        public void Init(ZendaRaObject zendaRaObject, GameCashType type,Action successEvent)
        {
            this.zendaRaObject = zendaRaObject;
            var button = this.GetComponent<Button>();

            // These child lookups run before the null check, and they expect buyCoinTip to have
            // children named button_coin and button_close.
            buyCoinButton = buyCoinTip.gameObject.transform.Find("button_coin").GetComponent<Button>();
            close = buyCoinTip.gameObject.transform.Find("button_close").GetComponent<Button>();

            if (button == null)
            {
                Debug.LogError("CoinButton 为空");
                return;
            }

            button.onClick.RemoveAllListeners();
            if(type == GameCashType.Gold)
            {
                button.onClick.AddListener(() =>
                {
                    AudioManager.Instance.PlayTone(ToneType.ButtonClick);

                    WeaponData weaponData = (WeaponData)zendaRaObject;
                    if (GameData.Instance.profileData.Coin >= weaponData.upgradeCoinCost)
                    {
                        // The balance before the spend is recorded on the menu view, then the cost
                        // is deducted, then the menu refreshes its coin display.
                        HomeSceneMainMenuView.Instance.CurrentGoldCount = GameData.Instance.profileData.Coin;
                        GameData.Instance.profileData.Coin -= weaponData.upgradeCoinCost;
                        HomeSceneMainMenuView.Instance.RefreshCoin();
                        if (successEvent != null)
                        {
                            successEvent();
                        }
                    }
                    else
                    {
                        buyCoinTip.SetActive(true);

                        // The prompt's handlers are replaced on every shortfall, so they never
                        // accumulate across taps.
                        buyCoinButton.onClick.RemoveAllListeners();
                        buyCoinButton.onClick.AddListener(()=> {
                            Singleton<ContextManager>.Instance.Push(new BuyCoinContext());
                            buyCoinTip.SetActive(false);
                        });

                        close.onClick.RemoveAllListeners();
                        close.onClick.AddListener(() => {
                            buyCoinTip.SetActive(false);
                        });


                    }
                });
            }
        }
    }
}
