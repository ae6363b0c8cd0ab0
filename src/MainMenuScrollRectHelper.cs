/*
 * Snaps a horizontal menu scroll panel to item slots and manages its arrow buttons. Each frame,
 * unless a drag is under way, it rounds the panel offset to the nearest item index and eases
 * toward that slot, then shows or hides the arrows by how far the panel has scrolled. The drag
 * handlers measure the drag distance, nudge the panel half an item when a swipe passes 100 units,
 * and stop the ScrollRect's inertia scrollingTime seconds after the drag ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ZendaRa;

public class MainMenuScrollRectHelper : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{

    /// <summary>
    /// Seconds after a drag ends before the ScrollRect's movement is stopped.
    /// </summary>
    public float scrollingTime;


    /// <summary>
    /// Number of items that fit across the container; the item spacing is the container width
    /// divided by it.
    /// </summary>
    public int itemCountInContainer;
    private RectTransform scrollPanelRt;
    private RectTransform leftArrowRt;
    private RectTransform rightArrowRt;
    private ScrollRect scrollRect;
    private float panleWidth;
    private float containerWidth;
    private float itemEdgeSpacing;
    private float itemSpacing;
    private int currentIndex;
    private float beginDragPosition;
    private float endDragPositon;
    private bool endDrag;

    private GameObject firstScreen;
    private GameObject secondScreen;
    private GameObject thridScreen;

	private List<GameObject> itemList;

	void Awake(){
		Init ();	
	}

    public void Init()
    {
        itemList = new List<GameObject> ();
        scrollPanelRt = transform.Find("mask/Panel").GetComponent<RectTransform>();
        leftArrowRt = transform.Find("left_arrow").GetComponent<RectTransform>();
        rightArrowRt = transform.Find("right_arrow").GetComponent<RectTransform>();
        scrollRect = GetComponent<ScrollRect>();
        panleWidth = scrollPanelRt.sizeDelta.x;
        containerWidth = scrollRect.GetComponent<RectTransform>().sizeDelta.x;
        // With the edge spacing at half the container width, the centering terms in
        // setContentStatus cancel out, and the index becomes the scrolled distance divided by the
        // item spacing.
        itemEdgeSpacing = containerWidth / 2;
        itemSpacing = containerWidth / itemCountInContainer;
        rightArrowRt.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        leftArrowRt.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        rightArrowRt.gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            // Each arrow moves the panel 0.8 of an item, and the snapping in Update then rounds to
            // the next slot. For example, with a spacing of 400 the panel moves from 0 to -320,
            // which rounds to index 1 and eases to -400.
            scrollPanelRt.anchoredPosition = new Vector2(scrollPanelRt.anchoredPosition.x - itemSpacing * 0.8f, scrollPanelRt.anchoredPosition.y); ;
        }
        );

        leftArrowRt.gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            scrollPanelRt.anchoredPosition = new Vector2(scrollPanelRt.anchoredPosition.x + itemSpacing * 0.8f, scrollPanelRt.anchoredPosition.y); ;
        }
        );

		endDrag = true;

    }

    void Update()
    {
        setContentStatus();
    }

    void setContentStatus()
    {

        if (endDrag)
        {
            // Example: an 800-wide container with two items gives a spacing of 400. A panel at x
            // -500 gives index round(1.25) = 1, so the target x is -400, and each frame the panel
            // closes deltaTime*5 of the gap. Indexes outside 0 and 1 are not snapped.
            currentIndex = Mathf.RoundToInt((-scrollPanelRt.anchoredPosition.x + containerWidth/2f  - itemEdgeSpacing) / itemSpacing);
            if (currentIndex >= 0 && currentIndex < 2)
            {
                scrollPanelRt.anchoredPosition = Vector2.Lerp(scrollPanelRt.anchoredPosition, new Vector2(-(currentIndex * itemSpacing + itemEdgeSpacing - containerWidth/2f), scrollPanelRt.anchoredPosition.y), Time.deltaTime * 5);
            }
        }


        var currentPosition = -scrollPanelRt.anchoredPosition.x;
        // The left arrow appears once the panel has scrolled at least half an item. The right
        // arrow hides within half an item of the end, measured as panel width minus container
        // width.
        if (currentPosition >= itemSpacing / 2)
        {
            leftArrowRt.gameObject.SetActive(true);
        }
		else {
            leftArrowRt.gameObject.SetActive(false);
        }

        if (currentPosition >= panleWidth - containerWidth - itemSpacing / 2)
        {
            rightArrowRt.gameObject.SetActive(false);
        }
        else 
		{
            rightArrowRt.gameObject.SetActive(true);
        }

    }

    public void OnBeginDrag(PointerEventData eventData)
    {

        beginDragPosition = scrollPanelRt.anchoredPosition.x;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        endDragPositon = scrollPanelRt.anchoredPosition.x;
        float offsetPos = beginDragPosition - endDragPositon;
        // A positive offsetPos means the panel moved left. Past 100 units the panel is pushed
        // another half item so rounding lands on the next slot, limited to index below 2 going
        // right and above 0 going left.
        if (offsetPos > 100 && currentIndex < 2)
        {
            scrollPanelRt.anchoredPosition = new Vector2(scrollPanelRt.anchoredPosition.x - itemSpacing * 0.5f, scrollPanelRt.anchoredPosition.y);
        }
        else if (offsetPos < -100 && currentIndex > 0)
        {
            scrollPanelRt.anchoredPosition = new Vector2(scrollPanelRt.anchoredPosition.x + itemSpacing * 0.5f, scrollPanelRt.anchoredPosition.y);
        }
        endDrag = true;
        Invoke("StopScroll", scrollingTime);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Snapping is paused during a drag so Update does not pull against the pointer; OnEndDrag
        // turns it back on.
        endDrag = false;
    }

    void StopScroll()
    {
        scrollRect.StopMovement();
    }
}
