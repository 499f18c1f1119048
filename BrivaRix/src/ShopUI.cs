/*
 * Runs the shop window. UIInit sorts the incoming item data by Id, marks the lowest-Id one-time
 * purchase, and spawns one pooled ShopItem per entry under the scroll content. UIDataChanged
 * reuses, adds or destroys those items to match a new list. Each frame Update reads the content's
 * y offset and switches item effects on only for a band of rows around it. Opening slides
 * controlPosObj down from startPostionY to endPostionY, which ShowBanner shifts, while fading it
 * in. The close button plays the reverse before asking HiUIManager to close, and Closed recycles
 * every spawned item.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using BrivaRix.Common.Enum;
using BrivaRix.HiGame.View;
using BrivaRix.HiGame.View.Data;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class ShopUI : UIWindowBase
{
    [SerializeField] private Button CloseBtn;
    [SerializeField] private GameObject ShopItemObj;
    [SerializeField] private Transform contentTransform;
    [SerializeField] private Transform controlPosObj;

    [SerializeField] private CanvasGroup BlackBg;

    private ShopItemData firstOnceBuyItem;
    private List<ShopItem> shopItemPool;

    private CanvasGroup canvasGroup;

    /// <summary>
    /// Resting y of the panel; UIInit and ShowBanner reset it to 0, and ShowBanner then shifts it
    /// by half the banner height.
    /// </summary>
    private float endPostionY = 0f;

    /// <summary>
    /// Off-screen y the panel starts from and returns to on close.
    /// </summary>
    private float startPostionY = 1800f;

    //总高度
    private float ContentHight = 0f;

    //当前高度
    private float CurrentHight = 0f;

    //ScrollView 高度
    private float ScrollViewHight = 0f;

    /// <summary>
    /// Gap between rows; added to ItemHight it gives the 165-unit row pitch used by
    /// SetShopItemEffect.
    /// </summary>
    private float spece = 15f;

    private float ItemHight = 150f;

    /// <summary>
    /// Only cleared by this class, on init and on data change; other code reads and sets it through
    /// SetLock and IsLock.
    /// </summary>
    private bool isLock = false;

    private RectTransform rectTransform;

    void Start()
    {
        // Parks the panel at its off-screen start so it is hidden until ShowUIAnimation moves it
        // in.
        controlPosObj.localPosition = new Vector3(0, startPostionY, 0);
        canvasGroup = controlPosObj.GetComponent<CanvasGroup>();
        if (CloseBtn != null)
        {
            CloseBtn.onClick.AddListener(() =>
            {
                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                StartCoroutine(CloseUIAnimation());
            });
        }
        // Cached because Update reads the content's position every frame.
        rectTransform = contentTransform.GetComponent<RectTransform>();
    }

    public void SetLock(bool isLock)
    {
        this.isLock = isLock;
    }

    public bool IsLock()
    {
        return isLock;
    }

    void Update()
    {
        // shopItemPool stays null until the first UIInit, so no effect work happens before items
        // exist.
        if (shopItemPool != null)
        {
            CurrentHight = rectTransform.localPosition.y;
            SetShopItemEffect(shopItemPool);
        }
    }

    public override void UIInit(IUIData UIData)
    {
        // Resets the content's y offset each time the window is initialized.
        contentTransform.localPosition = new Vector3(contentTransform.localPosition.x, 30, 0);
        endPostionY = 0f;
        ShopUIData shopUIData = (ShopUIData)UIData;
        shopItemPool = new List<ShopItem>();
        // Sorts by ascending Id so that pool index i lines up with the i-th data entry;
        // UIDataChanged sorts the same way and relies on that alignment.
        shopUIData.ShopItems.Sort((ShopItemData x, ShopItemData y) =>
        {
            return x.Id.CompareTo(y.Id);
        });
        // Must be set before the items are created, because CreateShopItem compares each entry
        // against it.
        firstOnceBuyItem = GetFirstOnceBuyItem(shopUIData.ShopItems);
        for (int i = 0; i < shopUIData.ShopItems.Count; i++)
        {
            GameObject shopItemObj = CreateShopItem(shopUIData.ShopItems[i], contentTransform);
            // CreateShopItem returns null when the pool yields nothing; such entries are skipped,
            // so later pool indices shift down by one.
            if (shopItemObj != null)
            {
                ShopItem shopItem = shopItemObj.GetComponent<ShopItem>();
                shopItemPool.Add(shopItem);
            }
        }

        //获取Content 高度

        if (rectTransform != null)
        {
            ContentHight = rectTransform.sizeDelta.y;
        }

        // The animation waits one frame before moving anything.
        StartCoroutine(ShowUIAnimation());
        SetLock(false);
    }

    public override void UIDataChanged(IUIData data)
    {
        SetLock(false);
        ShopUIData currentUIData = (ShopUIData)data;
        if (currentUIData != null)
        {
            currentUIData.ShopItems.Sort((ShopItemData x, ShopItemData y) =>
            {
                return x.Id.CompareTo(y.Id);
            });
            firstOnceBuyItem = GetFirstOnceBuyItem(currentUIData.ShopItems);

            // A longer list re-initializes the existing items in place and creates the extras.
            // Otherwise the loop walks backward so that removing trailing items never shifts an
            // index still to be visited. For example, with 5 pooled items and 3 entries, items 4
            // and 3 are destroyed and removed, and items 2 to 0 are re-initialized.
            if (currentUIData.ShopItems.Count > shopItemPool.Count)
            {
                for (int i = 0; i < currentUIData.ShopItems.Count; i++)
                {
                    if (i < shopItemPool.Count)
                    {
                        // With no one-time item, firstOnceBuyItem?.Id yields null and the
                        // comparison fails for every row.
                        if (currentUIData.ShopItems[i].Id == firstOnceBuyItem?.Id)
                        {
                            shopItemPool[i].InitUI(currentUIData.ShopItems[i], true);
                        }
                        else
                        {
                            shopItemPool[i].InitUI(currentUIData.ShopItems[i]);
                        }
                        shopItemPool[i].SetShopUI(this);
                    }
                    else
                    {
                        GameObject shopItemObj = CreateShopItem(currentUIData.ShopItems[i], contentTransform);
                        ShopItem shopItem = shopItemObj.GetComponent<ShopItem>();
                        shopItemPool.Add(shopItem);
                    }
                }
            }
            else
            {
                for (int i = shopItemPool.Count - 1; i >= 0; i--)
                {
                    if (i < currentUIData.ShopItems.Count)
                    {
                        if (currentUIData.ShopItems[i].Id == firstOnceBuyItem?.Id)
                        {
                            shopItemPool[i].InitUI(currentUIData.ShopItems[i], true);
                        }
                        else
                        {
                            shopItemPool[i].InitUI(currentUIData.ShopItems[i]);
                        }
                        shopItemPool[i].SetShopUI(this);
                    }
                    else
                    {
                        Destroy(shopItemPool[i].gameObject);
                        shopItemPool.Remove(shopItemPool[i]);
                    }
                }


            }
        }
    }

    public override void ShowBanner(BannerType bannerType, float bannerHeight)
    {
        // Starts from 0 so repeated calls do not add up. A bottom banner of height 100 gives a
        // resting y of 50; a top banner of the same height gives -50.
        endPostionY = 0f;
        switch (bannerType)
        {
            case BannerType.BottomBanner:
                endPostionY += bannerHeight / 2;
                break;
            case BannerType.TopBanner:
                endPostionY -= bannerHeight / 2;
                break;
        }
    }

    public override void Closed()
    {
        // Puts the panel back off screen and returns every spawned item under the content to the
        // object pool.
        controlPosObj.localPosition = new Vector3(0, startPostionY, 0);
        for (int i = 0; i < contentTransform.childCount; i++)
        {
            GameObjectPoolManager.Recycle(contentTransform.GetChild(i).gameObject, true);
        }
    }

    GameObject CreateShopItem(ShopItemData shopItemData, Transform parent)
    {
        // Takes an instance of the item prefab from the object pool, or null if the pool returns
        // none.
        GameObject objClone = GameObjectPoolManager.GetObj(ShopItemObj);
        if (objClone != null)
        {
            // Resets the local transform so the item sits at the content origin with no rotation
            // and unit scale, whatever state it was in before.
            objClone.transform.parent = parent;
            objClone.transform.localPosition = Vector3.zero;
            objClone.transform.localRotation = Quaternion.identity;
            objClone.transform.localScale = Vector3.one;
            ShopItem shopItem = objClone.GetComponent<ShopItem>();
            if (firstOnceBuyItem?.Id == shopItemData.Id)
            {
                shopItem.InitUI(shopItemData, true);
            }
            else
            {
                shopItem.InitUI(shopItemData);
            }
            shopItem.SetShopUI(this);
            // Places the item's effect one sorting order above the window's highest order.
            shopItem.SetEffectObjLayer(MaxSortingOrder + 1);
            return objClone;
        }
        return null;
    }

    /// <summary>
    /// Scans linearly for OnlyOnce entries and keeps the smallest Id. Because of the &gt;= test, a
    /// tie goes to the later entry. Returns null for a null or empty list, or when there is no
    /// OnlyOnce entry.
    /// </summary>
    ShopItemData GetFirstOnceBuyItem(List<ShopItemData> shopItemDataList)
    {
        if (shopItemDataList == null || shopItemDataList.Count <= 0)
        {
            return null;
        }
        ShopItemData firstOnceBuyShopItemData = null;
        for (int i = 0; i < shopItemDataList.Count; i++)
        {
            if (shopItemDataList[i].BuyType == ShopBuyType.OnlyOnce)
            {
                if (firstOnceBuyShopItemData == null || firstOnceBuyShopItemData.Id >= shopItemDataList[i].Id)
                {
                    firstOnceBuyShopItemData = shopItemDataList[i];
                }
            }
        }
        return firstOnceBuyShopItemData;
    }

    void SetShopItemEffect(List<ShopItem> shopItemList)
    {
        // Converts the scroll offset to a row index by integer division by 165. For example, y =
        // 500 gives row 3, so items 3 to 8 get their effects and all others lose them. A negative
        // offset such as -100 truncates toward zero and gives row 0.
        int firstEffectRow = ((int)CurrentHight) / ((int)(ItemHight + spece));
        int lastEffectRow = firstEffectRow + 5;
        for (int i = 0; i < shopItemList.Count; i++)
        {
            if (i >= firstEffectRow && i <= lastEffectRow)
            {
                shopItemList[i].SetEffetStatue(true);
            }
            else
            {
                shopItemList[i].SetEffetStatue(false);
            }
        }
    }

    /// <summary>
    /// Waits a frame, re-parks the panel, then over 0.4 s fades in the backdrop and the panel while
    /// moving it to 50 below its resting y. It then settles up to the resting y in 0.1 s.
    /// </summary>
    IEnumerator ShowUIAnimation()
    {
        yield return null;
        controlPosObj.localPosition = new Vector3(0, startPostionY, 0);
        if (BlackBg != null)
        {
            BlackBg.DOFade(1, 0.4f);
        }
        controlPosObj.transform.DOLocalMoveY(endPostionY - 50, 0.4f);
        canvasGroup.DOFade(1, 0.4f);
        yield return new WaitForSeconds(0.4f);
        controlPosObj.transform.DOLocalMoveY(endPostionY, 0.1f);

    }

    /// <summary>
    /// Dips the panel 75 below its resting y in 0.08 s, then sends it back to startPostionY over
    /// 0.8 s while fading. HiUIManager.Close is called after 0.5 s, before that movement has
    /// finished.
    /// </summary>
    IEnumerator CloseUIAnimation()
    {
        controlPosObj.transform.DOLocalMoveY(endPostionY - 75, 0.08f);
        yield return new WaitForSeconds(0.08f);
        controlPosObj.transform.DOLocalMoveY(startPostionY, 0.8f);
        if (BlackBg != null)
        {
            BlackBg.DOFade(0, 0.55f);
        }
        canvasGroup.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        MonoSingleton<HiUIManager>.Instance.Close();
    }
}
