using System.Collections.Generic;
using BrivaRix.Common.Enum;

namespace BrivaRix.HiGame.View.Data {
    /// <summary>
    /// Snapshot for the start screen; Items stays null unless assigned.
    /// </summary>
    public class StartUIData : IUIData
    {
        public int Gold
        {
            get;
            set;
        }

        public int Diamond {
            get; set;
        }

        public List<ItemIDType> Items {
            get; set;
        }
        public int  CurrentLevelId {
            get; set;
        }
        /// <summary>
        /// facebook是否登陆
        /// </summary>
        public bool IsFBLogin { 
        
            get;set;
        
        }
        /// <summary>
        /// 当前facebook连接的关卡
        /// </summary>
        public int FBConnectReward {
        
            get;set;
        
        }

        /// <summary>
        /// 当前是否已经领取每日奖励
        /// </summary>
        /// <value><c>true</c> if this instance is get daily award; otherwise, <c>false</c>.</value>
        public bool IsGetDailyAward {

            get; set;

        }

    }
}
