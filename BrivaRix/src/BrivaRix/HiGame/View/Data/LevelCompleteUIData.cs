/*
 * Plain data for a level-complete screen, with no logic. LevelCompleteUIData, the IUIData passed
 * to the window, holds pack progress, the screen type, the level, the reward and clue answers. All
 * members are auto-properties without initial values.
 */
using System.Collections.Generic;

namespace BrivaRix.HiGame.View.Data
{
    public class LevelCompleteUIData : IUIData
    {
        /// <summary>
        /// The empty constructor leaves numbers at 0 and flags false, and leaves Clue and
        /// AnswerList null until a caller sets them.
        /// </summary>
        public LevelCompleteUIData()
        {

        }

        /// <summary>
        /// 章节id
        /// </summary>
        /// <value>The pack identifier.</value>
        public int PackId {
            get;
            set;
        }
        /// <summary>
        /// 每小节总数
        /// </summary>
        /// <value>The pack level count.</value>
        public int PackLevelCount {
            get;
            set;
        }
        /// <summary>
        /// 每小节通了多少关数
        /// </summary>
        /// <value>The pack level progress.</value>
        public int PackLevelProgress {
            get;
            set;
        }
        /// <summary>
        /// 是否显示进度条
        /// </summary>
        /// <value><c>true</c> if this instance is show progress bar; otherwise, <c>false</c>.</value>
        public bool IsShowProgressBar {
            get;
            set;
        }
        public LevelCompleteUIType LevelCompleteUIType {
            get;
            set;
        }
        public int LevelId {
            get;
            set;
        }
        public int Reward {
            get;
            set;
        }
        public bool ShowClue {
            get;
            set;
        }
        public string Clue {
            get;
            set;
        }
        public List<string> AnswerList {
            get;
            set;
        }
    }
}


/// <summary>
/// Holds only the reward and clue members of LevelCompleteUIData. It lives in the global namespace
/// and does not implement IUIData, so it can't be passed where an IUIData is expected.
/// </summary>
public class LevelConpleteCenterUIData
{
    public LevelConpleteCenterUIData()
    {

    }
    public int Reward {
        get;
        set;
    }
    public string Clue {
        get;
        set;
    }
    public bool ShowClue {
        get;
        set;
    }
    public List<string> AnswerList {
        get;
        set;
    }
}
