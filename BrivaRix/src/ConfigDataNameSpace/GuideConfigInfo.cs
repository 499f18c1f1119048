/*
 * Plain data object with public get/set properties and a parameterless constructor, so it can be
 * filled field by field; it holds no logic, and its numbers start at zero and its strings at null.
 */
using System;
using BrivaRix.Common.Enum;

namespace ConfigDataNameSpace
{
    public class GuideConfigInfo
    {

        public GuideConfigInfo()
        {
        }

        public int ID { get; set; }

        public int TargetLevelId{ get; set;}

        public int EventType { get; set; }

        public int CloseType { get; set; }

        public int PanelPosY { get; set; }

        public String TalkInfo { get; set; }

        public String CloseButtonInfo { get; set; }

        public String MoveLayerCellId { get; set; }

        public int HandTargetCellId { get; set; }

        public int SendMoneyCount { get; set; }

        public int FinishState { get; set; }

    }
}
