/*
 * Bridges UI windows and the game controller. Each Get...UIData method builds a fresh data object
 * from the controller, or fixed sample values when the debug flag is set. GetWindowData pairs that
 * object with a prefab path and a UIType so Show, Refresh and Close can hand it to HiUIManager.
 * Other methods pass player actions such as settings toggles, purchases, Facebook login, ads, GDPR
 * and level changes to the controller, and run the caller's callbacks when it answers. Init must
 * run before any call that reads the controller. Shop entries are parsed from the
 * underscore-separated var_name of each IAP item.
 */
using BrivaRix.Common.Enum;
using BrivaRix.Common.Interface;
using BrivaRix.HiGame.GamePlay.Mono.Part;
using BrivaRix.HiGame.UI.Main;
using BrivaRix.HiGame.UI.Setting;
using BrivaRix.HiGame.View.Data;
using BrivaRix.UIFramework;
using HiStudioGames.Ads;
using HiStudioGames.App;
using HiStudioGames.IAP;
using HiStudioGames.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrivaRix.HiGame.View
{
    /// <summary>
    /// Scene singleton that serves UI code through IGameViewController. Nearly every member reads
    /// or writes state owned by the injected controller, so the values it returns are live, not
    /// cached.
    /// </summary>
    public class GameViewController : MonoSingleton<GameViewController>, IGameViewController
    {
        /// <summary>
        /// Set only by Init. Until then, every non-debug getter and every forwarding method throws
        /// a NullReferenceException when it touches it.
        /// </summary>
        private IGameController gameController;

        /// <summary>
        /// Scale factor from physical pixels to a 1334-unit reference height, read on each use.
        /// Example: on a 2668-pixel-tall screen the factor is 0.5, so a 88-pixel
        /// inset becomes 44 reference units.
        /// </summary>
        private float screenAdaptValue => 1334f / Screen.height;

        /// <summary>
        /// Starts false and is never changed in this class. When true, the Start, LevelComplete,
        /// Rate, Pack and SpecialOffer getters return fixed sample values instead of reading the
        /// controller.
        /// </summary>
        private bool IsDataDebugMode = false;

        public GameViewController() { }

        /// <summary>
        /// Must be called once with the live controller before any UI asks for data or forwards an
        /// action.
        /// </summary>
        public void Init(IGameController gameController)
        {
            this.gameController = gameController;
        }

        public LevelUIData GetLevelUIData()
        {
            // The pack and level objects built below are never attached to this object, so callers
            // receive a LevelUIData with default fields.
            LevelUIData levelUIData = new LevelUIData();
            PackItemData packItemData = new PackItemData();
            packItemData.Id = 1;
            packItemData.CurrentStarCount = 0;
            packItemData.TotalStarCount = 5;
            packItemData.LevelDatas = new List<LevelItemData> {
                new LevelItemData
                {
                    Id=1,
                    State=PackAndLevelState.UnLock,
                },
                new LevelItemData
                {
                    Id=2,
                    State=PackAndLevelState.UnLock,
                }
            };
            packItemData.State = PackAndLevelState.UnLock;
            return levelUIData;
        }

        public StartUIData GetStartUIData()
        {
            StartUIData startUIData = new StartUIData();
            if (IsDataDebugMode)
            {
                startUIData.FBConnectReward = 200;
                startUIData.CurrentLevelId = 124;
                startUIData.Gold = 60000;
            }
            else
            {
                // Indexing the dictionaries by Coins throws KeyNotFoundException if the Facebook
                // reward or ItemDB has no coin entry. IsFBLogin is set only in this branch and
                // stays false in debug mode.
                startUIData.FBConnectReward = gameController.GetFacebookLoginReward()[ItemIDType.Coins];
                startUIData.CurrentLevelId = gameController.MaxLevelId;
                startUIData.Gold = gameController.ItemDB[ItemIDType.Coins];
                startUIData.IsFBLogin = gameController.IsFacebookLoggedIn;
            }
            return startUIData;
        }

        public LevelCompleteUIData GetLevelCompleteUIData()
        {
            // Always replaced in one of the two branches below, so the method never returns null.
            LevelCompleteUIData levelCompleteUIData = null;
            if (IsDataDebugMode)
            {
                levelCompleteUIData = new LevelCompleteUIData
                {
                    AnswerList = new List<string> { "apple", "people", "foot" },
                    Clue = "China",
                    ShowClue = true,
                    LevelCompleteUIType = LevelCompleteUIType.Setup,
                    LevelId = 34,
                    Reward = 66,
                    PackId = 10,
                    PackLevelCount = 10,
                    PackLevelProgress = 3,
                    IsShowProgressBar = true
                };
            }
            else
            {
                levelCompleteUIData = new LevelCompleteUIData();
                levelCompleteUIData.AnswerList = gameController.Keys;
                levelCompleteUIData.ShowClue = gameController.IsShowClue;
                levelCompleteUIData.IsShowProgressBar = gameController.IsShowProcessBar;
                // Clue is copied only when the clue is shown, otherwise it keeps its default.
                if (gameController.IsShowClue)
                {
                    levelCompleteUIData.Clue = gameController.Clue;
                }
                levelCompleteUIData.LevelCompleteUIType = gameController.LevelCompleteUIType;
                levelCompleteUIData.LevelId = gameController.CurrentLevelId;
                // Working copy of the current level id. All level and chapter lookups below use
                // levelId - 1. For example, with CurrentLevelId 35 they read level 34.
                var levelId = gameController.CurrentLevelId;

                // When the game reports clearance and the "ComingSoon" pref is 1, the id is moved
                // up by one so the lookups use the current level itself rather than the one before
                // it.
                if (MonoSingleton<GameViewController>.Instance.IsClearance() && PlayerPrefs.GetInt("ComingSoon", 0) == 1)
                {
                    levelId++;
                }

                // GetChapter and GetLevel return null for an unknown id, and these chained member
                // accesses then throw. The id must therefore resolve to a level that has a
                // chapter.
                levelCompleteUIData.PackId = GetChapter(levelId - 1).ChapterInfo.SubjectId;
                levelCompleteUIData.PackLevelCount = GetChapter(levelId - 1).LevelDataList.Count;
                // Position of the level inside its chapter, counted from 1. For example, a level
                // SubjectId of 300034 with a chapter MinLevel SubjectId of 300031 gives 300034 -
                // 300031 + 1 = 4.
                levelCompleteUIData.PackLevelProgress = (GetLevel(levelId - 1).SubjectId) - (GetChapter(levelId - 1).MinLevel.SubjectId) + 1;
                // Gold is granted only for a levelId above MaxRewardLevelId. A level at or below
                // it gets reward 0 and a hidden progress bar.
                if (gameController.MaxRewardLevelId < levelId)
                {
                    levelCompleteUIData.Reward = GetRewardGoldCount(GetLevel(levelId - 1).RewardItemList);
                    // Adds the chapter's coin reward when the looked-up id equals the chapter
                    // MaxLevel SubjectId modulo 300000. For example, with a MaxLevel SubjectId of
                    // 300040, the bonus is added when levelId - 1 is 40.
                    if ((levelId - 1) == GetChapter(levelId - 1).MaxLevel.SubjectId % 300000)
                    {
                        levelCompleteUIData.Reward += GetRewardGoldCount(GetChapter(levelId - 1).ChapterInfo.RewardItemList);
                    }
                }
                else
                {
                    levelCompleteUIData.IsShowProgressBar = false;
                    levelCompleteUIData.Reward = 0;
                }
            }
            return levelCompleteUIData;
        }

        /// <summary>
        /// Returns the Count of the first coin entry in the list, or 0 when the list is null or has
        /// no coin item. Other item types are ignored.
        /// </summary>
        private int GetRewardGoldCount(List<RewardItem> rewardItems)
        {
            if (rewardItems != null)
            {
                RewardItem reward = rewardItems.Find(t => t.ItemId == (int)ItemIDType.Coins);
                if (reward != null)
                {
                    return reward.Count;
                }
            }
            return 0;
        }

        public DailyRewardSelectUIData GetDailyRewardSelectUIData()
        {
            DailyRewardSelectUIData dailyRewardSelectUIData = new DailyRewardSelectUIData();
            // Needs at least three entries, each holding a Coins key, or the indexing below
            // throws.
            dailyRewardSelectUIData.DailyRewardList = gameController.GetDailyReward();
            dailyRewardSelectUIData.OneRewardNum = dailyRewardSelectUIData.DailyRewardList[0][ItemIDType.Coins];
            dailyRewardSelectUIData.ThreeRewardNum = dailyRewardSelectUIData.DailyRewardList[1][ItemIDType.Coins];
            dailyRewardSelectUIData.TwoRewardNum = dailyRewardSelectUIData.DailyRewardList[2][ItemIDType.Coins];
            return dailyRewardSelectUIData;
        }

        public DailyRewardGetUIData GetDailyRewardGetUIData()
        {
            DailyRewardGetUIData dailyRewardGetUIData = new DailyRewardGetUIData();
            // Integer Random.Range excludes its upper bound, so the amount is between 50 and 79.
            dailyRewardGetUIData.RewardNum = UnityEngine.Random.Range(50, 80);
            return dailyRewardGetUIData;
        }

        public RateUIData GetRateUIData()
        {
            RateUIData rateUIData = new RateUIData();
            if (IsDataDebugMode)
            {
                rateUIData.LevelId = 1;
                rateUIData.RewardGoldNum = 0;
            }
            else
            {
                // GetRateConfig is expected as "<levelId>_<gold>". For example, "5_100" gives
                // level 5 and 100 gold. Text without an underscore throws
                // IndexOutOfRangeException, and non-numeric parts throw FormatException.
                rateUIData.LevelId = int.Parse(gameController.GetRateConfig.Split('_')[0]);
                rateUIData.RewardGoldNum = int.Parse(gameController.GetRateConfig.Split('_')[1]);
            }
            return rateUIData;
        }

        public PackUIData GetPackUIData()
        {
            PackUIData packUIData = new PackUIData();
            // Debug mode fills only the level id and gold. The list and current-item fields stay
            // null.
            if (IsDataDebugMode)
            {
                packUIData.CurrLevelId = 200;
                packUIData.Gold = 2500;
            }
            else
            {
                packUIData.CurrLevelId = gameController.MaxLevelId;
                packUIData.Gold = gameController.ItemDB[ItemIDType.Coins];
                packUIData.LevelList = LevelList;
                packUIData.PackStructureType = PackStructureType.ExpandLevel;
                packUIData.ChapterList = ChapterList;
                packUIData.PackList = PackList;
                // Current level, chapter and pack are all looked up from MaxLevelId. Chapter and
                // pack come back null if the level or its chapter is not found.
                packUIData.CurrentLevel = GetLevel(packUIData.CurrLevelId);
                packUIData.CurrentChapter = GetChapter(packUIData.CurrLevelId);
                packUIData.CurrentPack = GetPack(packUIData.CurrLevelId);
            }
            return packUIData;
        }

        public SettingsUIData GetSettingsUIData()
        {
            SettingsUIData settingsUIData = new SettingsUIData();
            settingsUIData.IsNotificationEnable = gameController.IsNotificationEnable;
            settingsUIData.IsMusicEnable = gameController.IsMusicEnable;
            settingsUIData.IsSoundEnable = gameController.IsSoundEnable;
            settingsUIData.Version = gameController.AppVersion;
            settingsUIData.IsFacebookLoggedIn = gameController.IsFacebookLoggedIn;
            return settingsUIData;
        }

        public ShopUIData GetShopUIData()
        {
            ShopUIData shopUIData = new ShopUIData();
            // HasBuyRemove returns false in every case, so IsRemoveAds is false here.
            shopUIData.IsRemoveAds = this.HasBuyRemove();
            // With no IAP items from the controller, the four fixed entries in the else branch are
            // shown instead.
            if (gameController.IAPItems != null && gameController.IAPItems.Count > 0)
            {
                var shopItems = new List<ShopItemData>();
                var items = GetAllShopItemShowDatas();
                for (int i = 0; i < items.Count; i++)
                {
                    // Only entries that grant gold are checked against CheckOnceIAPSaved and
                    // dropped when it returns true. Entries with no gold are always kept.
                    if (items[i].Gold > 0)
                    {
                        if (gameController.CheckOnceIAPSaved(items[i].IapKey))
                        {
                            continue;
                        }
                    }
                    shopItems.Add(items[i]);
                }
                shopUIData.ShopItems = shopItems;
            }
            else
            {
                List<ShopItemData> list = new List<ShopItemData>();
                list.Add(new ShopItemData
                {
                    Id = 1,
                    BuyType = ShopBuyType.Nomal,
                    Gold = 100,
                    Discount = 0,
                    Price = "$9.99",
                    RecommendType = RecommendType.POPULAR,
                    RemoveAds = true
                });
                list.Add(new ShopItemData
                {
                    Id = 2,
                    BuyType = ShopBuyType.OnlyOnce,
                    Gold = 1000,
                    Discount = 20,
                    Price = "$19.99",
                    RecommendType = RecommendType.BARGAIN,
                    RemoveAds = true
                });
                list.Add(new ShopItemData
                {
                    Id = 3,
                    BuyType = ShopBuyType.OnlyOnce,
                    Gold = 2000,
                    Discount = 40,
                    Price = "$29.99",
                    RecommendType = RecommendType.NONE,
                    RemoveAds = false
                });
                list.Add(new ShopItemData
                {
                    Id = 4,
                    BuyType = ShopBuyType.Nomal,
                    Gold = 19999,
                    Discount = 0,
                    Price = "$39.99",
                    RecommendType = RecommendType.NONE,
                    RemoveAds = false
                });
                shopUIData.ShopItems = list;
            }
            return shopUIData;
        }

        /// <summary>
        /// Parses every IAP item without filtering. Purchase uses it to find the bought item's gold
        /// amount. var_name is split on '_': part 0 is Id, 1 is Gold, 3 is the ShopBuyType name, 4
        /// is Discount and 5 is the RecommendType name. Part 2 is not read. A name with fewer than
        /// six parts throws IndexOutOfRangeException. Enum.Parse is case-sensitive here and throws
        /// ArgumentException on an unknown name.
        /// </summary>
        private List<ShopItemData> GetAllShopItemDatas()
        {
            var shopItems = new List<ShopItemData>();
            for (int i = 0; i < gameController.IAPItems.Count; i++)
            {
                shopItems.Add(new ShopItemData()
                {
                    IapKey = gameController.IAPItems[i].iap_key,
                    Price = gameController.IAPItems[i].localized_price,
                    RemoveAds = Convert.ToBoolean(gameController.IAPItems[i].is_removeads),
                    Id = Convert.ToInt32((gameController.IAPItems[i].var_name.Split('_'))[0]),
                    Gold = Convert.ToInt32((gameController.IAPItems[i].var_name.Split('_'))[1]),
                    BuyType = (ShopBuyType)Enum.Parse(typeof(ShopBuyType), (gameController.IAPItems[i].var_name.Split('_'))[3]),
                    Discount = Convert.ToInt32((gameController.IAPItems[i].var_name.Split('_'))[4]),
                    RecommendType = (RecommendType)Enum.Parse(typeof(RecommendType), (gameController.IAPItems[i].var_name.Split('_'))[5])
                });
            }

            return shopItems;
        }

        /// <summary>
        /// Same parsing as GetAllShopItemDatas, but it also drops pure remove-ads products the
        /// player already owns and shows the remove-ads flag only while the player lacks it.
        /// </summary>
        private List<ShopItemData> GetAllShopItemShowDatas()
        {
            var shopItems = new List<ShopItemData>();

            for (int i = 0; i < gameController.IAPItems.Count; i++)
            {
                // True once the player holds at least one Remove_Ads item.
                bool isRemoveAds = gameController.ItemCount(ItemIDType.Remove_Ads) > 0;
                // Decides whether the product counts as a remove-ads product. On the Apple channel
                // it counts only if is_removeads is set and the gold part is 0 or less. On other
                // channels is_removeads alone decides. For example, an Apple item with gold 500
                // and is_removeads set does not count.
                bool nor = (AppService.DistChannels == DistChannels.Apple) ? (Convert.ToBoolean(gameController.IAPItems[i].is_removeads) && Convert.ToInt32((gameController.IAPItems[i].var_name.Split('_'))[1]) <= 0) : Convert.ToBoolean(gameController.IAPItems[i].is_removeads);

                // Skips a product that grants no gold and only removes ads once the player already
                // has Remove_Ads. A gold-granting product stays listed.
                if (isRemoveAds && nor && Convert.ToInt32((gameController.IAPItems[i].var_name.Split('_'))[1]) <= 0)
                {
                    continue;
                }

                // For example, on a non-Apple channel a remove-ads product with gold 500 stays
                // listed for a player who owns Remove_Ads, but with RemoveAds false.
                bool RemoveAds = nor && !isRemoveAds;

                shopItems.Add(new ShopItemData()
                {
                    IapKey = gameController.IAPItems[i].iap_key,
                    Price = gameController.IAPItems[i].localized_price,
                    RemoveAds = RemoveAds,
                    Id = Convert.ToInt32((gameController.IAPItems[i].var_name.Split('_'))[0]),
                    Gold = Convert.ToInt32((gameController.IAPItems[i].var_name.Split('_'))[1]),
                    BuyType = (ShopBuyType)Enum.Parse(typeof(ShopBuyType), (gameController.IAPItems[i].var_name.Split('_'))[3]),
                    Discount = Convert.ToInt32((gameController.IAPItems[i].var_name.Split('_'))[4]),
                    RecommendType = (RecommendType)Enum.Parse(typeof(RecommendType), (gameController.IAPItems[i].var_name.Split('_'))[5])
                });
            }

            return shopItems;
        }

        private bool HasBuyRemove()
        {
            return false;
        }

        public SpecialOfferUIData GetSpecialOfferUIData()
        {
            SpecialOfferUIData specialOfferUIData = new SpecialOfferUIData();
            if (IsDataDebugMode)
            {
                specialOfferUIData.Discount = 20;
                specialOfferUIData.Price = "$2.99";
                specialOfferUIData.Gold = 500;
                specialOfferUIData.IsRmAd = false;
                specialOfferUIData.IsAppleChannel = false;
            }
            else
            {
                // With no recommended once-only IAP, the returned object keeps its defaults.
                // Otherwise Discount and Gold come from var_name parts 4 and 1, parsed as in the
                // shop lists.
                var info = gameController.GetOnceIAPRecommend();
                if (info != null)
                {
                    specialOfferUIData.IapKey = info.iap_key;
                    specialOfferUIData.Discount = Convert.ToInt32((info.var_name.Split('_'))[4]);
                    specialOfferUIData.Price = info.localized_price;
                    specialOfferUIData.Gold = Convert.ToInt32((info.var_name.Split('_'))[1]);
                    specialOfferUIData.IsRmAd = Convert.ToBoolean(info.is_removeads);
                    specialOfferUIData.IsAppleChannel = AppService.DistChannels == DistChannels.Apple;
                }
            }
            return specialOfferUIData;
        }
        public FaceBookLoadingUIData GetFacebookLoadingUIData()
        {
            FaceBookLoadingUIData faceBookLoadingUIData = new FaceBookLoadingUIData();
            faceBookLoadingUIData.IsFacebookLoggedIn = gameController.IsFacebookLoggedIn;
            return faceBookLoadingUIData;
        }
        public Dictionary<ItemIDType, int> GetItemDB()
        {
            // Returns the controller's own dictionary, not a copy, so changes made by callers
            // affect the stored items.
            return gameController.ItemDB;
        }

        public void SetSoundEnable(bool isEnable)
        {
            gameController.IsSoundEnable = isEnable;
        }

        public void SetMusicEnable(bool isEnable)
        {
            gameController.IsMusicEnable = isEnable;
        }

        public void SetNotificationEnable(bool isEnable)
        {
            gameController.IsNotificationEnable = isEnable;
        }

        public void OpenPrivacyPolicyWeb()
        {
            Application.OpenURL(gameController.PrivacyPolicyURL);
        }

        /// <summary>
        /// Sets the banner-hidden flag and calls ResetBanner before opening the contact screen,
        /// then clears the flag and calls ResetBanner again in the completion callback. The banner
        /// stays hidden until that callback runs.
        /// </summary>
        public void ContactUs()
        {
            gameController.UIHideBanner = true;
            gameController.ResetBanner();
            gameController.ContactUs(() =>
            {
                gameController.UIHideBanner = false;
                gameController.ResetBanner();

                Debug.Log("Contact us");
            });
        }

        /// <summary>
        /// The data callback only stores restoreData, and the result callback forwards both values.
        /// Action receives the data only if the controller delivered it before the result,
        /// otherwise it receives null. Action may be null, and then results are dropped.
        /// </summary>
        public void Restore(Action<RestoreResult, RestoreData> Action = null)
        {
            RestoreResult restoreResult = RestoreResult.None;
            RestoreData restoreData = null;

            gameController.Restore((s) =>
            {
                restoreResult = s;
                if (Action != null)
                {
                    Action(restoreResult, restoreData);
                }
            }, (r) =>
            {
                restoreData = r;
            });
        }

        /// <summary>
        /// True when the chapter of the highest reached level has a SubjectId modulo 100000 above 1
        /// and a once-only IAP recommendation exists. For example, 100003 % 100000 = 3 passes,
        /// while 100001 gives 1 and fails.
        /// </summary>
        public bool CheckSpecialOfferShow()
        {
            var maxLevel = gameController.GetLevel(gameController.MaxLevelId);
            if ((gameController.GetChapter(maxLevel).ChapterInfo.SubjectId % 100000 > 1) && gameController.GetOnceIAPRecommend() != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Uses the same chapter test as CheckSpecialOfferShow and also needs a non-empty daily
        /// reward list. GetDailyReward is called twice.
        /// </summary>
        public bool CheckRewardShow()
        {
            var maxLevel = gameController.GetLevel(gameController.MaxLevelId);
            if ((gameController.GetChapter(maxLevel).ChapterInfo.SubjectId % 100000 > 1) && gameController.GetDailyReward() != null && gameController.GetDailyReward().Count > 0)
            {
                return true;
            }
            return false;
        }
        public void OpenRewardPackage(Dictionary<ItemIDType, int> reward)
        {
            gameController.OpenRewardPackage(reward);
        }

        /// <summary>
        /// Instantiates the TopTipsUI prefab under the given parent. It stretches the RectTransform
        /// to fill the parent with a top-centre pivot and returns its TopTipsUI component.
        /// </summary>
        public TopTipsUI ShowTopTipsUI(Transform parentTransform)
        {
            GameObject tobTipsUI = GameObject.Instantiate(ResourceManager.PrefabPool["TopTipsUI"]);
            // Assigning transform.parent keeps the world position, which is why local position,
            // rotation and scale are reset right after.
            tobTipsUI.transform.parent = parentTransform;
            tobTipsUI.transform.localPosition = Vector3.zero;
            tobTipsUI.transform.localRotation = Quaternion.identity;
            tobTipsUI.transform.localScale = Vector3.one;
            tobTipsUI.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);
            // Anchors from (0,0) to (1,1) with a zero sizeDelta and anchoredPosition make the
            // rectangle match the parent exactly.
            tobTipsUI.GetComponent<RectTransform>().anchorMax = Vector2.one;
            tobTipsUI.GetComponent<RectTransform>().anchorMin = Vector2.zero;
            tobTipsUI.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            tobTipsUI.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            return tobTipsUI.GetComponent<TopTipsUI>();
        }

        /// <summary>
        /// Adds count to an existing entry or creates the entry. A negative count subtracts, with
        /// no floor at zero.
        /// </summary>
        public void AddItem(ItemIDType itemIDType, int count)
        {
            if (gameController.ItemDB.ContainsKey(itemIDType))
            {
                gameController.ItemDB[itemIDType] += count;
            }
            else
            {
                gameController.ItemDB.Add(itemIDType, count);
            }
        }

        /// <summary>
        /// Unlike AddItem, this indexes Coins directly and throws KeyNotFoundException if ItemDB
        /// has no coin entry. The balance changes before the animation starts. Action is passed to
        /// FlyCoin, which receives it as a completion callback. A count of 0 plays only the
        /// animation.
        /// </summary>
        public void AddGlod(Transform startTransform, Transform endTransform, int count = 0, Action action = null)
        {
            gameController.ItemDB[ItemIDType.Coins] += count;
            // The top tips text is refreshed only when a TopTipsUI instance exists.
            if (TopTipsUI.Instance != null)
            {
                TopTipsUI.Instance.RefreshGlod();
            }
            FlyCoinController.Instance.FlyCoin(startTransform, endTransform, 5, action);
        }
        public bool IsClearance()
        {
            return gameController.IsClearance();
        }

        public bool CheckUserIPIsEU()
        {
            if (gameController.UserIPIsEU)
            {
                return true;
            }
            return false;
        }
        public bool CheckIsUserSetGdpr()
        {
            if (gameController.IsUserSetGdpr)
            {
                return true;
            }
            return false;
        }

        public void SetGdprOpen(bool isOpenGDPR, bool isSetGDPR = true)
        {
            gameController.SetGdprOpen(isOpenGDPR, isSetGDPR);
        }
        /// <summary>
        /// Runs exactly one of the two callbacks, chosen by the controller's connected result. The
        /// chosen callback must be non-null or the call throws.
        /// </summary>
        public void RequestIPCountry(Action connectSuccess, Action connectFaild)
        {
            gameController.RequestIPCountry((connected) =>
            {
                if (connected)
                {
                    connectSuccess();
                }
                else
                {
                    connectFaild();
                }
            });
        }

        public void BD_AddItem(ItemIDType itemIDType, int count)
        {
            AddItem(itemIDType, count);
        }

        /// <summary>
        /// Moves to a level by reporting levelId as completed to the controller rather than by
        /// entering it.
        /// </summary>
        public void GotoLevel(int levelId)
        {
            gameController.LevelCompleted(levelId);
        }

        public string GetBgMusicKey()
        {
            return gameController.GameBgMusic;
        }

        public string GetLogoKey()
        {
            return gameController.GameLogo;
        }

        public string GetBgKey()
        {
            return gameController.GameBgImg;
        }

        public GameUIType GetGameUIType()
        {
            // GetGameUIType must be an integer string, or int.Parse throws. Any integer is cast,
            // even one with no named GameUIType value.
            return (GameUIType)int.Parse(gameController.GetGameUIType);
        }

        /// <summary>
        /// Shows an interstitial only when the controller reports one ready. The callback logs
        /// every status except None, and when no ad is ready only a log line is written.
        /// </summary>
        public void PlayInsertAds()
        {
            if (gameController.IsInterstitialAvailable())
            {
                gameController.ShowInterstitial((status) =>
                {
                    if (status != InterstitialStatus.None)
                    {
                        Debug.Log($"插屏播放状态:{status}");
                    }
                });
            }
            else
            {
                Debug.Log($"插屏播放状态:没有准备好");
            }
        }

        public bool IsConnectFB()
        {
            return gameController.IsFacebookLoggedIn;
        }

        /// <summary>
        /// When already logged in, only failAction runs. Otherwise the login callback refreshes
        /// StartUI whatever the outcome, then calls successAction if the controller now reports a
        /// login, or failAction if not.
        /// </summary>
        public void ConnectFB(Action successAction = null, Action failAction = null)
        {
            Debug.Log("Connect FB");
            if (!gameController.IsFacebookLoggedIn)
            {
                gameController.FacebookLogIn(loggedIn =>
                {
                    Debug.Log(loggedIn.ToString());

                    // Rebuilding the StartUI window data re-reads the login state and reward, so
                    // the start screen updates after the login attempt.
                    WindowData windowData = MonoSingleton<GameViewController>.Instance.GetWindowData("StartUI");
                    HiUIManager.Instance.Refresh(windowData);

                    if (gameController.IsFacebookLoggedIn)
                    {
                        var rewardDic = gameController.GetFacebookLoginReward();
                        if (rewardDic != null && rewardDic.Count > 0)
                        {
                            foreach (var item in rewardDic)
                            {
                            }
                        }
                        if (successAction != null)
                        {
                            successAction();
                            // The "HasGetConnectReward" pref is written only after a successful
                            // login that was given a successAction. A login without one leaves it
                            // unset.
                            PlayerPrefs.SetInt("HasGetConnectReward", Convert.ToInt32(true));
                        }
                    }
                    else if (failAction != null)
                    {
                        failAction();
                    }
                });
            }
            else
            {
                Debug.Log("FB Connected");
                if (failAction != null)
                {
                    failAction();
                }
            }
        }

        /// <summary>
        /// When not logged in, nothing happens and action is never called.
        /// </summary>
        public void LogOutFB(Action action = null)
        {
            if (gameController.IsFacebookLoggedIn)
            {
                gameController.FacebookLogOut(() =>
                {
                    if (action != null)
                    {
                        action();
                    }
                });
            }
        }

        public bool HasGetConnectReward()
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so this is false until ConnectFB
            // stores 1.
            return Convert.ToBoolean(PlayerPrefs.GetInt("HasGetConnectReward"));
        }

        public Dictionary<ItemIDType, int> GetLoginFacebookReward()
        {
            return gameController.GetFacebookLoginReward();
        }

        public bool FacebookIsBusing()
        {
            return gameController.FacebookIsBusing();
        }

        /// <summary>
        /// Names GetWindowData does not map produce null and are ignored. This applies to Show,
        /// Refresh and Close.
        /// </summary>
        public void Show(string uiName)
        {
            WindowData windowData = this.GetWindowData(uiName);
            if (windowData != null)
            {
                HiUIManager.Instance.Show(windowData);
            }
        }

        public void Refresh(string uiName)
        {
            WindowData windowData = this.GetWindowData(uiName);
            if (windowData != null)
            {
                HiUIManager.Instance.Refresh(windowData);
            }
        }

        public void Close(string uiName)
        {
            WindowData windowData = this.GetWindowData(uiName);
            if (windowData != null)
            {
                HiUIManager.Instance.Close(windowData);
            }
        }

        /// <summary>
        /// Builds a new WindowData on every call, so its UIData is fetched from the controller at
        /// that moment. Refresh therefore shows current values. Windows whose UIData is null carry
        /// no data object.
        /// </summary>
        public WindowData GetWindowData(string uiName)
        {
            switch (uiName)
            {
                case "StartUI":
                    return new WindowData
                    {
                        Path = "UIPrefabs/StartUI/StartUI",
                        UIType = UIType.None,
                        UIData = GetStartUIData(),
                    };
                case "ShopUI":
                    return new WindowData
                    {
                        Path = "UIPrefabs/ShopUI/ShopUI",
                        UIType = UIType.PopUp,
                        UIData = GetShopUIData(),
                    };
                case "SettingsUI":
                    return new WindowData
                    {
                        Path = "UIPrefabs/SettingsUI/SettingsUI",
                        UIType = UIType.PopUp,
                        UIData = GetSettingsUIData(),
                    };
                case "LevelCompleteUI":
                    return new WindowData
                    {
                        Path = "UIPrefabs/LevelCompleteUI/LevelCompleteUI",
                        UIType = UIType.PopUp,
                        UIData = GetLevelCompleteUIData(),
                    };
                case "PackUI":
                    return new WindowData
                    {
                        Path = "UIPrefabs/PackUI/PackUI",
                        UIType = UIType.None,
                        UIData = GetPackUIData(),
                    };
                case "DailyRewardGetUI":
                    return new WindowData
                    {
                        Path = "UIPrefabs/DailyRewardGetUI/DailyRewardGetUI",
                        UIType = UIType.PopUp,
                        UIData = null,
                    };
                case "RateUI":
                    return new WindowData
                    {
                        Path = "UIPrefabs/RateUI/RateUI",
                        UIType = UIType.Hide,
                        UIData = GetRateUIData(),
                    };
                case "DailyRewardSelectUI":
                    return new WindowData
                    {
                        Path = "UIPrefabs/DailyRewardSelectUI/DailyRewardSelectUI",
                        UIType = UIType.PopUp,
                        UIData = GetDailyRewardSelectUIData(),
                    };
                case "SpecialOfferUI":
                    return new WindowData
                    {
                        Path = "UIPrefabs/SpecialOfferUI/SpecialOfferUI",
                        UIType = UIType.PopUp,
                        UIData = GetSpecialOfferUIData(),
                    };
                case "WaitUI":
                    return new WindowData
                    {
                        Path = "UIPrefabs/WaitUI/WaitUI",
                        UIType = UIType.Hide,
                        UIData = null,
                    };
                // BackDoorUI and LuckUI break out of the switch and reach the final return, so
                // they yield null like unknown names.
                case "BackDoorUI":

                    break;
                case "LuckUI":

                    break;
                case "ComingSoonUI":
                    return new WindowData
                    {
                        Path = "UIPrefabs/ComingSoonUI/ComingSoonUI",
                        UIType = UIType.Hide,
                        UIData = null,
                    };
                case "OprStrpoUI":
                    return new WindowData
                    {
                        Path = "UIPrefabs/OprStrpoUI/OprStrpoUI",
                        UIType = UIType.PopUp,
                        UIData = null,
                    };
                case "HelpSupportUI":
                    return new WindowData
                    {
                        Path = "UIPrefabs/GdprUI/HelpSupportUI",
                        UIType = UIType.PopUp,
                        UIData = null,
                    };
                case "YourHelpIsNeededUI":
                    return new WindowData
                    {
                        Path = "UIPrefabs/GdprUI/YourHelpIsNeededUI",
                        UIType = UIType.PopUp,
                        UIData = null,
                    };
                case "FaceBookLoadingUI":
                    return new WindowData
                    {
                        Path = "UIPrefabs/FaceBookLoadingUI/FaceBookLoadingUI",
                        UIType = UIType.Hide,
                        UIData = GetFacebookLoadingUIData(),
                    };

                default:
                    return null;
            }
            return null;
        }

        /// <summary>
        /// Reads and writes the controller's value directly. GetLevelCompleteUIData grants gold
        /// only for levels above it.
        /// </summary>
        public int MaxRewardLevelId
        {
            get
            {
                return gameController.MaxRewardLevelId;
            }
            set
            {
                gameController.MaxRewardLevelId = value;
            }
        }

        public List<LevelData> LevelList => gameController.LevelList;

        public List<Chapter> ChapterList => gameController.ChapterList;

        public List<Pack> PackList => gameController.PackList;

        public LevelData GetLevel(int levelId)
        {
            return gameController.GetLevel(levelId);
        }

        /// <summary>
        /// Null when the level id is unknown. The controller is asked for the chapter only once a
        /// level exists.
        /// </summary>
        public Chapter GetChapter(int levelId)
        {
            var level = GetLevel(levelId);
            if (level != null)
            {
                return gameController.GetChapter(level);
            }
            return null;
        }

        /// <summary>
        /// Follows level, then chapter, then pack, and returns null as soon as a step finds
        /// nothing.
        /// </summary>
        public Pack GetPack(int levelId)
        {
            var level = GetLevel(levelId);
            if (level != null)
            {
                var chapter = gameController.GetChapter(level);
                if (chapter != null)
                {
                    return gameController.GetPack(chapter);
                }
            }
            return null;
        }

        public bool SpecialRecommonUIHasOpen
        {
            get
            {
                return gameController.SpecialRecommonUIHasOpen;
            }
            set
            {
                gameController.SpecialRecommonUIHasOpen = value;
            }
        }

        public int GetCurrentLevelId()
        {
            return gameController.CurrentLevelId;
        }

        public int GetMaxLevelId()
        {
            return gameController.MaxLevelId;
        }

        public void GotoRate()
        {
            gameController.GotoRate();
        }

        /// <summary>
        /// On a successful purchase with a successAction, looks up the item by key in the
        /// unfiltered shop list. For a gold-granting item it refreshes the top tips and flies coins
        /// toward its gold transform, with successAction as the FlyCoin callback. For any other
        /// item it calls successAction at once. A failed purchase runs only failAction, and nothing
        /// runs when the matching callback is null.
        /// </summary>
        public void Purchase(string iapKey, Transform startTransform, Action successAction = null, Action failAction = null)
        {
            gameController.Purchase(iapKey, (result, key) =>
            {
                if (result)
                {
                    if (successAction != null)
                    {
                        var list = GetAllShopItemDatas();
                        var shopItem = list.Find(t => t.IapKey == iapKey);
                        if (shopItem != null && shopItem.Gold > 0)
                        {
                            // This branch reads TopTipsUI.Instance without a null check, so a top
                            // tips UI must exist when a gold item is bought.
                            TopTipsUI.Instance.RefreshGlod();
                            FlyCoinController.Instance.FlyCoin(startTransform, TopTipsUI.Instance.GoldTransform, 5, successAction);
                        }
                        else
                        {
                            successAction();
                        }
                    }
                }
                else
                {
                    if (failAction != null)
                    {
                        failAction();
                    }
                }
            });
        }

        public void PlayGame(int levelId)
        {
            gameController.EnterGamePlay(levelId);
        }

        public void ExitGamePlay()
        {
            gameController.ExitGamePlay();
        }

        /// <summary>
        /// Returns an existing child called name if there is one. Otherwise it takes an object from
        /// the pool stored under that name in EffectPool.
        /// </summary>
        public GameObject CreateEffectObject(Transform parent, string name)
        {
            Transform effect = parent.Find(name);

            if (effect == null)
            {
                if (ResourceManager.EffectPool.ContainsKey(name))
                {
                    GameObject effectObj = GameObjectPoolManager.GetObj(ResourceManager.EffectPool[name]);
                    if (effectObj != null)
                    {
                        // Renaming the pooled object to the key lets the next call find it with
                        // parent.Find and reuse it rather than take another.
                        effectObj.name = name;
                        effectObj.transform.SetParent(parent);
                        // Moves the effect to the first sibling, so in UGUI it draws behind the
                        // parent's other children.
                        effectObj.transform.SetAsFirstSibling();
                        effectObj.transform.localPosition = Vector3.zero;
                        effectObj.transform.localScale = Vector3.one;
                    }
                    return effectObj;
                }
                // An unknown key is logged and the method falls through to return null. A pool
                // that hands back null is also returned as null.
                UnityEngine.Debug.Log("EffectPool not contion " + name + "key");
            }
            else
            {
                return effect.gameObject;
            }
            return null;
        }

        /// <summary>
        /// UI适配：ios刘海屏安全区适配
        /// </summary>
        public void UISafeArea(params Transform[] Objs)
        {
            //需要下移的值 安全区下方缩放到1334的距离
            float y = screenAdaptValue * (Screen.height - Screen.safeArea.yMax);

            //banner安全区
            if (gameController.IsBannerShow)
            {
                // With a banner shown at TOP_CENTER, the offset becomes the raw pixel inset above
                // the safe area, not scaled to 1334. With BOTTOM_CENTER or any other position it
                // keeps the scaled value computed above.
                switch (gameController.BannerType)
                {
                    //不下移安全区
                    case BannerPosition.BOTTOM_CENTER:
                        break;

                    case BannerPosition.TOP_CENTER:
                        y = Screen.height - Screen.safeArea.yMax;
                        break;
                    default:
                        break;
                }
            }

            // Subtracts the offset from each object's local position, moving it down by y. A
            // repeated call moves the objects again.
            for (int i = 0; i < Objs.Length; i++)
            {
                Objs[i].localPosition -= new Vector3(0, y, 0);
            }
        }
    }
}
