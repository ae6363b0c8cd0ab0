/*
 * Runs a horizontal weapon carousel. LoadWeapons builds one pooled item per weapon, centres the
 * selected one at (0, middleY) scaled up, and places the rest in rows stepping by itemSpace beyond
 * plus or minus middleSpace. Each Update recomputes currentIndex from item 0's position, turns a
 * drag into a target index and refreshes the damage and price labels. While a move runs,
 * SetContentStatus lerps the row one slot at a time toward targetStep; otherwise ResetLocation
 * snaps it. Clicking the centred item buys or equips it, and clicking another starts a move to it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZendaRa;

public class WeaponScrollRectHelper : MonoBehaviour {
    		/// <summary>
    		/// Set in Awake and cleared in OnDestroy, so it refers to the last awakened instance
    		/// and is null once that one is destroyed.
    		/// </summary>
    		public static WeaponScrollRectHelper Instance;
    /// <summary>
    /// Gap between neighbouring items outside the middle; middleSpace is the distance from the
    /// centre to each first neighbour.
    /// </summary>
    public float itemSpace = 180.0f;
    public float middleSpace = 400.0f;
    /// <summary>
    /// Drag distance in screen pixels that counts as one step; scrollMaxNum caps the steps taken
    /// from one drag sample.
    /// </summary>
    public float scrollMinDistance = 40.0f;
    public float scrollSpeed = 15.0f;
    public float secondScrollSpeedScale = 2.0f;
    public int scrollMaxNum = 20;

    public float middleScale = 2.4f;
    public float scrollMaxSpeedScale = 35.0f;
    public Color middleColor = Color.white; //选中的时候的颜色
    public Color unlockColor = new Vector4(0.557f, 0.824f, 1.0f, 1.0f);
    public Color lockedColor = new Vector4(0.004f, 0.443f, 0.784f, 1.0f);

    RectTransform scrollPanelRt;
    [HideInInspector]
    public Action indexChangeDelegate;
    Text damageValue;
    public int CurrentIndex
    {
        get
        {
            return this.currentIndex;
        }
    }
    /// <summary>
    /// The item whose buy context was opened by a click; null until such a click.
    /// </summary>
    public WeaponItemManager weaponItemManager
    {
        get { return choseWeaponItem; }
    }
    List<WeaponData> weaponDataList;
    GameObject price;
    Text priceText;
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
        damageValue = transform.Find("attack").GetComponent<Text>();
        price = transform.Find("Price").gameObject;
        priceText = transform.Find("Price/Text").GetComponent<Text>();
        
        // UI lookups repeat on each call, but items are built only on the first.
        if (!isInit)
        {
            LoadWeapons();
            isInit = true;
        }
    }
    bool isInit = false;
    int currentIndex = 0;
    int usingIndex = 0;
    List<GameObject> itemList;
    Transform items;
    void LoadWeapons()
    {
        itemList = new List<GameObject>();
        items = transform.Find("Items");
        itemList = new List<GameObject>();
        weaponDataList = GameData.Instance.weaponDataList;
        // GetCurrWeaponIndex gives -1 when no weapon matches the profile; then no item is centred
        // and item i is laid out at middleSpace + i * itemSpace.
        currentIndex = GetCurrWeaponIndex();
        usingIndex = currentIndex;
        processNum = weaponDataList.Count;
        for (int i = 0; i < processNum; i++)
        {
            GameObject item = ResourceManager.Instance.GetObjectFromPool("View/HomeScene/Weapon_Item", true, 7);
            item.transform.SetParent(items, false);
            item.transform.Find("Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/Weapons/" + weaponDataList[i].weaponPic);
            item.transform.Find("Icon").GetComponent<Image>().SetNativeSize();
            item.transform.Find("selectAnimation").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/Weapons/" + weaponDataList[i].weaponPic);
            item.transform.Find("selectAnimation").GetComponent<Image>().SetNativeSize();
            item.transform.Find("redPoint").gameObject.SetActive(false);
            WeaponItemManager wim = item.GetComponent<WeaponItemManager>();
            // With usingIndex 3, middleSpace 400 and itemSpace 180, items 2, 1, 0 sit at x -400,
            // -580, -760 and items 4, 5 at 400, 580.
            if (i <= usingIndex - 1)
            {
                item.transform.localPosition = new Vector3(-middleSpace + (usingIndex - i - 1) * -itemSpace, 0, 0);
            }

            if (i == usingIndex)
            {
                damageValue.text = weaponDataList[i].attackValue2 + string.Empty;
                wim.Choose();
                item.transform.localScale = new Vector3(middleScale, middleScale, 0);
                item.transform.localPosition = new Vector3(0, middleY, 0);
            }

            if (i > usingIndex)
            {
                item.transform.localPosition = new Vector3(middleSpace + (i - usingIndex - 1) * itemSpace, 0, 0);
            }
            wim.Init(weaponDataList[i].Own);
            wim.SetWeaponItemId(i);
            item.name = i + string.Empty;
            // A per-iteration copy, so each listener compares its own index rather than the shared
            // loop variable.
            int j = i;
            item.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (j == currentIndex)
                {
                    // A click on the centred item opens the buy context for an unowned weapon, or
                    // equips an owned one that is not already in use.
                    if (!weaponDataList[currentIndex].Own)
                    {
                        choseWeaponItem = item.GetComponent<WeaponItemManager>();
                        ContextManager.Instance.Push(new BuyWeaponContext());
                        // Disabling the component stops Update from moving the carousel while the
                        // buy context is shown.
                        Instance.enabled = false;
                    }
                    else if (usingIndex != currentIndex)
                    {
                        GameData.Instance.profileData.CurrWeaponId = this.weaponDataList[currentIndex].weaponId;
                        UnChoose();
                        item.GetComponent<WeaponItemManager>().Choose(); 
                    }
                }
                else
                {
                    // Marks the move as click-driven so the mouse press check in Update does not
                    // cancel it; a move already running is not redirected.
                    isClick = true;
                    if (!isStartMove)
                    {
                        targetStep = j;
                        targetStep = Mathf.Clamp(targetStep, 0, processNum - 1);
                        // dir -1 moves the row left to bring a higher index in, so the first step
                        // targets currentIndex + 1.
                        dir = (j > currentIndex) ? -1 : 1;
                        currTarget = currentIndex - dir;
                        currTarget = Mathf.Clamp(currTarget, 0, processNum - 1);
                        isStartMove = true;
                    }
                }
            });
            itemList.Add(item);
        }
    }

    public void UnChoose()
    {
        // Clears the mark on the previously used item, then currentIndex becomes the used one;
        // callers choose the new item afterwards.
        itemList[usingIndex].GetComponent<WeaponItemManager>().UnChoose();
        usingIndex = currentIndex;
    }
    int GetCurrWeaponIndex()
    {
        for (int i = 0; i < weaponDataList.Count; i++)
        {
            if (weaponDataList[i].weaponId == GameData.Instance.profileData.CurrWeaponId)
            {
                return i;
            }
        }
        return -1;
    }
    bool isStartMove = false; //是否开始滑动
    int targetStep = 0;
    int dir = 0;
    bool isStepFinish = false;
    int currTarget = 0;
    bool isClick = false;
    Vector3 lastPosition;
    float lastTime = 0;
    int processNum = 0; //武器数目

    void Update()
    {
        // Inverts the layout: with item 0 at x -760, middleSpace 400 and itemSpace 180, (-400 +
        // 760) / 180 = 2, giving index 3. With item 0 centred the result is -1, clamped to 0.
        // Rounding follows the nearest slot while items lerp.
        currentIndex = Mathf.RoundToInt((-middleSpace - itemList[0].transform.localPosition.x) / itemSpace) + 1;
        currentIndex = currentIndex < 0 ? 0 : currentIndex;
        SetContentStatus();
        if (Input.GetMouseButtonDown(0)) //手指按下
        {
            // A new press stops a drag move and snaps the row, unless a click move is in progress.
            if (!isClick)
            {
                isStartMove = false;
                ResetLocation();
            }
            lastPosition = Input.mousePosition;
            lastTime = Time.time;
        }
        else if (Input.GetMouseButton(0)) //手指滑动       
        {
            float dis = Mathf.Abs(Input.mousePosition.x - lastPosition.x);
            float speed;
            int tempDir = (Input.mousePosition.x > lastPosition.x) ? 1 : -1;
            if (dis >= scrollMinDistance)
            {
                isStartMove = true;
                int moveDis = 0;
                // A 130 pixel move with scrollMinDistance 40 gives 3.25, truncated to 3 steps;
                // dragging right lowers the target index by 3, clamped to the list.
                moveDis = (int)Mathf.Clamp((dis / scrollMinDistance), 1, scrollMaxNum);
                targetStep = currentIndex - moveDis * tempDir;
                targetStep = Mathf.Clamp(targetStep, 0, processNum - 1);  // 滑动的武器索引
                dir = tempDir;
                currTarget = currentIndex - dir;
                currTarget = Mathf.Clamp(currTarget, 0, processNum - 1);
                lastPosition = Input.mousePosition;
                lastTime = Time.time;
            }
        }

        damageValue.text = string.Empty + weaponDataList[currentIndex].attackValue2;
        priceText.text = string.Empty + weaponDataList[currentIndex].upgradeCoinCost;
        // The price label shows only while the centred weapon is not owned, read through the
        // dictionary by weapon id.
        if (GameData.Instance.weaponDataDictionary[weaponDataList[currentIndex].weaponId].Own)
        {
            price.SetActive(false);
        }
        else
        {
            price.SetActive(true);
        }
    }

    WeaponItemManager choseWeaponItem;

    //更新滑动步骤状态（一步一步更新）
    void SetContentStatus()
    {
        if (isStartMove)
        {
            CalculateSize(false);

            for (int i = 0; i < itemList.Count; i++)
            {
                // The lerp factor grows with the steps left: 3 steps with secondScrollSpeedScale 2
                // and scrollSpeed 15 gives 21 * deltaTime, about 0.35 at 60 frames per second.
                float tempScrollSpeed = (Mathf.Abs(targetStep - currentIndex) * secondScrollSpeedScale + scrollSpeed) * Time.deltaTime;  //Time.deltaTime在update里面一帧的时间
                tempScrollSpeed = Mathf.Clamp(tempScrollSpeed, 0, scrollMaxSpeedScale);

                // Items are laid out around currTarget, one slot ahead of the current index, so
                // the row lerps one slot at a time.
                if (i <= currTarget - 1)
                {
                    Vector3 tempV3 = new Vector3(-middleSpace + (currTarget - i - 1) * -itemSpace, 0, 0);
                    itemList[i].transform.localPosition = Vector3.Lerp(itemList[i].transform.localPosition, tempV3, tempScrollSpeed);
                }

                if (i == currTarget)
                {
                    itemList[i].transform.localPosition = Vector3.Lerp(itemList[i].transform.localPosition, new Vector3(0, middleY, 0), tempScrollSpeed);
                    // Once currentIndex, derived from item 0's position, reaches the step target,
                    // a tick plays and currTarget moves one further in dir.
                    if (i == currentIndex)
                    {
                        AudioManager.Instance.PlayTone(ToneType.WeaponScrollRect);
                        currTarget = currTarget - dir;
                        currTarget = Mathf.Clamp(currTarget, 0, processNum - 1);
                        // At targetStep the item is snapped to the centre and the move ends; break
                        // leaves the later items as they were for this frame.
                        if (currentIndex == targetStep)
                        {
                            itemList[i].transform.localPosition = new Vector3(0, middleY, 0);
                            isStartMove = false;
                            isClick = false;
                            break;
                        }
                    }
                }

                if (i > currTarget)
                {
                    Vector3 tempV3 = new Vector3(middleSpace + (i - currTarget - 1) * itemSpace, 0, 0);
                    itemList[i].transform.localPosition = Vector3.Lerp(itemList[i].transform.localPosition, tempV3, tempScrollSpeed);
                }
            }
        }
        else
        {
            // With no move running the row is snapped each frame to the layout for currentIndex,
            // while scales still ease.
            ResetLocation();
            CalculateSize(false);
        }
    }

    //复位到指定位置
    public void ResetLocation()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (i <= currentIndex - 1)
            {
                Vector3 tempV3 = new Vector3(-middleSpace + (currentIndex - i - 1) * -itemSpace, 0, 0);
                itemList[i].transform.localPosition = tempV3;
            }

            if (i == currentIndex)
            {
                itemList[i].transform.localPosition = new Vector3(0, middleY, 0);
            }

            if (i > currentIndex)
            {
                Vector3 tempV3 = new Vector3(middleSpace + (i - currentIndex - 1) * itemSpace, 0, 0);
                itemList[i].transform.localPosition = tempV3;
            }
        }
    }

    //计算items大小
    public void CalculateSize(bool isDirect = false)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            float tempAbs = Mathf.Abs(itemList[i].transform.localPosition.x);
            // Items within middleSpace of the centre grow to middleScale, so with middleSpace 400
            // an item at x 200 is enlarged and one at 400 is not.
            Vector3 v3 = (tempAbs < middleSpace) ? new Vector3(middleScale, middleScale, 1) : Vector3.one;
            if (isDirect)
            {
                itemList[i].transform.localScale = v3;
            }
            else
            {
                itemList[i].transform.localScale = Vector3.Lerp(itemList[i].transform.localScale, v3, scrollSpeed * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// 设置滑动框开始选中的地方
    /// </summary>
    /// <param name="index"></param>
    public void SetStartPosition( int index)
    {
        // An enableWeaponIndex of -1 means no override, so the given index is used; otherwise that
        // weapon is centred and its red point shown.
        if (GameData.Instance.dataUnion.enableWeaponIndex == -1)
        {
            currentIndex = index;
        }
        else
        {
            currentIndex = GameData.Instance.dataUnion.enableWeaponIndex;
            itemList[currentIndex].transform.Find("redPoint").gameObject.SetActive(true);
            ResetLocation();
            CalculateSize(false);
        }
        // Once items exist, the layout is rebuilt around currentIndex with scales set at once
        // rather than eased.
        if (isInit)
        {
            itemList[GetCurrWeaponIndex()].transform.localPosition = new Vector3(0, middleY, 0);
            ResetLocation();
            CalculateSize(true);
        }
    }
	/// <summary>
	/// Vertical offset of the centred item in every layout path; HideInInspector keeps it out of
	/// the Inspector, so it starts at 0.
	/// </summary>
	[HideInInspector]
    public float middleY;



}
