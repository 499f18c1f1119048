/*
 * Builds the multi-answer panel. InitUI writes the reward and clue, then ShowAnswerWord clears
 * WordRoot, takes one pooled chip per answer, sizes each chip through MutilWordItem.Init and hands
 * the chips to CreatRowList. CreatRowList packs the chips greedily into rows by WordItemWidth
 * against maxWidth. SetRow then places each row at its own height and centres it horizontally.
 * Chips must be sized before packing, because both row packing and placement read WordItemWidth.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelMultiAnswerCenterUI : MonoBehaviour
{
    [SerializeField]
    MutilWordItem ClueObj;
    [SerializeField]
    Text RewardText;
    [SerializeField]
    Transform WordRoot;
    [SerializeField]
    GameObject WordItem;
    /// <summary>
    /// Row width limit used for packing; only chip widths count toward it.
    /// </summary>
    float maxWidth = 650;
    /// <summary>
    /// Vertical step per row; it is negative, so row 1 sits 55 units below row 0.
    /// </summary>
    float marginsY = -55;
    /// <summary>
    /// Horizontal gap that SetRow puts between neighbouring chips.
    /// </summary>
    float marginsX = 20;

    public void InitUI(LevelConpleteCenterUIData levelCenterUIData)
    {
        if (RewardText != null)
        {
            RewardText.text = levelCenterUIData.Reward.ToString();
        }

        if (ClueObj != null)
        {
            ClueObj.Init(levelCenterUIData.Clue.ToUpper());
        }

        // A null or empty list leaves whatever chips WordRoot already holds.
        if (levelCenterUIData.AnswerList != null && levelCenterUIData.AnswerList.Count > 0)
        {
            ShowAnswerWord(levelCenterUIData.AnswerList);
        }
    }

    void ShowAnswerWord(List<string> answerWordList)
    {
        if (answerWordList.Count > 0)
        {
            if (WordRoot != null)
            {
                //销毁
                for (int i = 0; i < WordRoot.childCount; i++)
                {
                    // Destroy only takes effect at the end of the frame, so childCount stays fixed
                    // during this loop and the chips added below are not among those destroyed.
                    Destroy(WordRoot.GetChild(i).gameObject);
                }

                List<MutilWordItem> allItemList = new List<MutilWordItem>();
                GameObject itemObj = null;
                for (int i = 0; i < answerWordList.Count; i++)
                {
                    itemObj = GameObjectPoolManager.GetObj(WordItem);
                    // A null from the pool is skipped, so that answer gets no chip and the rows
                    // are built from fewer items.
                    if (itemObj != null)
                    {
                        itemObj.transform.SetParent(WordRoot);
                        itemObj.transform.localPosition = Vector3.zero;
                        itemObj.transform.localRotation = Quaternion.identity;
                        itemObj.transform.localScale = Vector3.one;

                        MutilWordItem mwi = itemObj.GetComponent<MutilWordItem>();
                        mwi.Init(answerWordList[i].ToUpper());
                        allItemList.Add(mwi);
                    }
                }

                List<List<MutilWordItem>> rowListData = CreatRowList(allItemList);
                if (rowListData != null && rowListData.Count > 0)
                {
                    //安排表格
                    for (int i = 0; i < rowListData.Count; i++)
                    {
                        SetRow(rowListData[i], i);
                    }
                }
            }
        }
    }

    public void SetGoleCount(int GoldCount)
    {
        if (RewardText != null)
        {
            RewardText.text = GoldCount.ToString();
        }
    }

    /// <summary>
    /// Greedy packing: a chip joins the current row while the summed width stays within maxWidth,
    /// and otherwise opens the next row. Widths 300, 300 and 100 give a first row of 300 and 300
    /// (600 ≤ 650), then a second row of 100, since 700 &gt; 650.
    /// </summary>
    List<List<MutilWordItem>> CreatRowList(List<MutilWordItem> mutilItemList)
    {
        List<List<MutilWordItem>> rolListData = new List<List<MutilWordItem>>();
        int indexRow = 0;
        float tempItemWidth = 0f;
        for (int i = 0; i < mutilItemList.Count; i++)
        {
            // A first chip wider than maxWidth still gets a row of its own.
            if (mutilItemList[i].WordItemWidth + tempItemWidth <= maxWidth || i == 0)
            {
                if (rolListData.Count > indexRow)
                {
                    rolListData[indexRow].Add(mutilItemList[i]);
                }
                else
                {
                    rolListData.Add(new List<MutilWordItem>());
                    rolListData[indexRow].Add(mutilItemList[i]);
                }
            }
            else
            {
                // Reset before the add at the end of the loop, so the new row's running width
                // starts at this chip's width.
                tempItemWidth = 0f;
                indexRow += 1;
                if (rolListData.Count > indexRow)
                {
                    rolListData[indexRow].Add(mutilItemList[i]);
                }
                else
                {
                    rolListData.Add(new List<MutilWordItem>());
                    rolListData[indexRow].Add(mutilItemList[i]);
                }
            }

            tempItemWidth += mutilItemList[i].WordItemWidth;
        }

        return rolListData;
    }

    /// <summary>
    /// Places each chip at the summed widths of the chips before it plus marginsX per gap, then
    /// shifts the whole row left by half its full span. Widths 100 and 200 give x = 0 and 120, a
    /// span of 320 and final x = -160 and -40.
    /// </summary>
    void SetRow(List<MutilWordItem> mutilWordItems, int index)
    {
        float allValue = 0f;
        for (int i = 0; i < mutilWordItems.Count; i++)
        {
            mutilWordItems[i].transform.localPosition = new Vector3(allValue + marginsX * i, index * marginsY, 0);
            allValue += mutilWordItems[i].WordItemWidth;
        }

        allValue += (mutilWordItems.Count - 1) * marginsX;
        float realDistance = allValue / 2;
        for (int i = 0; i < mutilWordItems.Count; i++)
        {
            mutilWordItems[i].transform.localPosition = mutilWordItems[i].transform.localPosition - new Vector3(realDistance, 0, 0);
        }
    }
}
