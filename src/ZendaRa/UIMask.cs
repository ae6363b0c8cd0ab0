/*
 * Builds a full-screen tinted overlay placed behind a parent's other children. When it is created
 * with touchClose set, any tap that lands on it pops the top UI context.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ZendaRa
{
    public class UIMask : MonoBehaviour, IPointerClickHandler
    {
        [HideInInspector]
        public bool touchToClose = false;

        #region 监听事件
        public void OnPointerClick(PointerEventData eventData)
        {
            if (touchToClose)
            {
                Singleton<ContextManager>.Instance.Pop();
            }
        }
        #endregion

        #region 全屏遮挡背景
        /// <summary>
        /// 创建一个全屏的遮罩
        /// </summary>
        public static GameObject Create(Color color, Transform parent, bool touchClose)
        {
            GameObject obj = new GameObject();
            UIMask mask = obj.AddComponent<UIMask>();
            mask.touchToClose = touchClose;
            // Adding the Image also adds the RectTransform that the next lines fetch. It also
            // makes the overlay a raycast target, so it receives clicks.
            obj.AddComponent<Image>();
            obj.name = "mask";
            RectTransform rectTransform = obj.GetComponent<RectTransform>();
            rectTransform.SetParent(parent);
            //set anchors to fill
            rectTransform.anchorMin = new Vector2(0, 0);
            rectTransform.anchorMax = new Vector2(1, 1);

            // These offsets extend each edge one unit beyond the parent's rect. For example, a
            // parent 1080 wide gives a mask 1082 wide.
            rectTransform.offsetMax = new Vector2(1, 1);
            rectTransform.offsetMin = new Vector2(-1, -1);

            rectTransform.localPosition = Vector3.zero;
            rectTransform.localScale = Vector3.one;
            rectTransform.GetComponent<Image>().color = color;
            rectTransform.transform.SetSiblingIndex(0);
            //sibling index 0 so that it's drawn behind all other elements
            return obj;
        }
        #endregion
    }
}
