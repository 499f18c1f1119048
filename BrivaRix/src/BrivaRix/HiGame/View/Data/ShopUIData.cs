/*
 * Shop window data: a list of items plus a remove-ads flag. Each ShopItemData pairs a purchase key
 * with its gold, buy type, recommendation, discount, price text and remove-ads flag.
 */
using System;
using System.Collections.Generic;

namespace BrivaRix.HiGame.View.Data
{
    public class ShopUIData : IUIData
    {
        public List<ShopItemData> ShopItems
        {
            get;
            set;
        }

        public bool IsRemoveAds;
    }

    public class ShopItemData
    {
        public string IapKey
        {
            get;
            set;
        }

        public int Id;
        public int Gold;
        public ShopBuyType BuyType;
        public Common.Enum.RecommendType RecommendType;
        public int Discount;
        public string Price;
        public bool RemoveAds;
    }
}
