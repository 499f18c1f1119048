/*
 * Shows the single-answer panel. InitUI sets the reward text and passes the first answer,
 * upper-cased, to ShowAnswer, which clears WordRoot and clones WordItem once per letter. Each
 * clone gets an effect object from GameViewController and its letter in a child named "Word". It
 * also gets a scale picked by word length, and the grid cell size follows that scale.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using BrivaRix.HiGame.View;

public class LevelSingleAnswerCenterUI : MonoBehaviour
{
    [SerializeField]
    Text RewardText;
    [SerializeField]
    Transform WordRoot;
    [SerializeField]
    GameObject WordItem;
    [SerializeField]
    GridLayoutGroup GridLayoutGroup;

    /// <summary>
    /// Declared but never read.
    /// </summary>
    const int AnswerCount = 4;

    public void InitUI(LevelConpleteCenterUIData levelCenterUIData)
    {
        if (RewardText != null)
        {
            RewardText.text = levelCenterUIData.Reward.ToString();
        }

        if (levelCenterUIData.AnswerList != null && levelCenterUIData.AnswerList.Count > 0)
        {
            // Only the first entry of AnswerList is shown; an empty or missing list leaves
            // WordRoot unchanged.
            ShowAnswer(levelCenterUIData.AnswerList[0].ToUpper());
        }

        WordItem.SetActive(true);
    }

    void ShowAnswer(string answer)
    {
        if (string.IsNullOrEmpty(answer))
        {
            return;
        }

        if (WordRoot != null)
        {
            //销毁
            int childCount = WordRoot.childCount;
            // The count is read once before the loop, and Destroy is deferred to the end of the
            // frame, so the children stay in place while the loop runs.
            for (int i = 0; i < childCount; i++)
            {
                Destroy(WordRoot.GetChild(i).gameObject);
            }

            for (int i = 0; i < answer.Length; i++)
            {
                GameObject wordItem = GameObject.Instantiate(WordItem);
                GameObject effectObj = MonoSingleton<GameViewController>.Instance.CreateEffectObject(wordItem.transform, "LevelCompletedUI_BlockIsAnswer");
                effectObj.SetActive(true);
                // Assigning parent this way keeps the world transform, so local position and
                // rotation are reset right after.
                wordItem.transform.parent = WordRoot;
                wordItem.transform.localPosition = Vector3.zero;
                wordItem.transform.localRotation = Quaternion.identity;
                wordItem.transform.Find("Word").GetComponent<Text>().text = answer[i].ToString();
                // The cell size is the 112 by 120 base times the tile scale; for example, 0.78
                // gives 87.36 by 93.6. Lengths outside 3 to 6 set neither scale nor cell size
                // here.
                switch (answer.Length)
                {
                    case 3:
                        wordItem.transform.localScale = Vector3.one * 1f;
                        GridLayoutGroup.cellSize = new Vector2(112, 120);
                        break;
                    case 4:
                        wordItem.transform.localScale = Vector3.one * 0.95f;
                        GridLayoutGroup.cellSize = new Vector2(106.4f, 114);
                        break;
                    case 5:
                        wordItem.transform.localScale = Vector3.one * 0.78f;
                        GridLayoutGroup.cellSize = new Vector2(87.36f, 93.6f);
                        break;
                    case 6:
                        wordItem.transform.localScale = Vector3.one * 0.65f;
                        GridLayoutGroup.cellSize = new Vector2(72.799995f, 78);
                        break;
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
}
