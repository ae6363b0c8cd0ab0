/*
 * Sets a product's price label and product type, then makes the button start that product's
 * purchase when tapped.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    public class ButtonIap : MonoBehaviour
    {
        public Text priceText;
        public void Init(IapProduct po,IapProductType type)
        {
            priceText.text = po.priceTag;

            // The type is written onto the product object itself, so it goes with the product into
            // BuyProduct.
            po.iapProductType = type;

            Button button = gameObject.GetComponent<Button>();
            if (button == null)
            {
                Debug.LogError("CoinButton 为空");
                return;
            }
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.ButtonClick);
                PluginManager.Instance.BuyProduct(po);
            });
        }
    }   
}
