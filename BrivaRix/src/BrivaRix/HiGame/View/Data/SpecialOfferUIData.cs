/*
 * Special offer window data: purchase key, remove-ads flag, gold, price text, a float discount and
 * an IsAppleChannel flag, all as plain auto-properties.
 */
namespace BrivaRix.HiGame.View.Data {
    public class SpecialOfferUIData : IUIData
    {
        public string IapKey {
            get;
            set;
        }

        public bool IsRmAd {
            get;
            set;
        }

        public int Gold {
            get;
            set;
        }

        public string Price {
            get;
            set;
        }

        public float Discount {
            get;
            set;
        }

        public bool IsAppleChannel {
            get;
            set;
        }

    }
}
