/*
 * Places a highlight strip behind one row of a word-jumble grid and tints it for normal,
 * extra-word or finished-word feedback. Init must run first: it loads the two outline sprites,
 * stores the row index, letter count and total row count, caches the RectTransform, resets to
 * normal and then positions the strip. The Set methods fade the outline group in over 0.2 s and
 * out over 0.8 s, then return to normal. The Show and Hide pairs split that same sequence so a
 * caller can hold the highlight in between. colorArray needs at least three colors: normal, extra
 * and finished.
 */
using DG.Tweening;
using BrivaRix.CallaVik.WordJumblePlaySDK;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace BrivaRix.CallaVikView.WordJumblePlaySDK
{
    public class LineItemController : MonoBehaviour
    {
        public Image backgroundImage;
        public Image outLineImage;
        public CanvasGroup OutLineAnimationGroup;

        private float onceAdd = 0f;
        private float halfAdd = 0f;
        private int templineNumber;
        private int tempChildCount;
        private int lineCount;

        private RectTransform myTransform;
        public List<Color> colorArray = new List<Color>();

        /// <summary>
        /// Index 0 holds the extra-zone outline and index 1 the correct-zone outline; a missing
        /// texture stores null so both indices stay fixed.
        /// </summary>
        List<Sprite> outLineSpriteArray = new List<Sprite>();
        private void Start()
        {

        }
        private void Update()
        {

        }

        public void Init(int lineNumber, int childCount, int tempLineCount)
        {
            SetImage();
            OutLineAnimationGroup.alpha = 0;
            templineNumber = lineNumber;
            tempChildCount = childCount;
            lineCount = tempLineCount;
            // Must be assigned before SetPos, which writes anchoredPosition and sizeDelta through
            // it.
            myTransform = transform as RectTransform;
            SetNormalState();
            SetPos();
        }

        void SetImage()
        {
            // Cleared so repeated Init calls keep exactly two entries.
            outLineSpriteArray.Clear();
            if (ResourceManager.TexturePool.ContainsKey("GameUI_OutLine_Extra_Zone"))
            {
                outLineSpriteArray.Add(ResourceManager.TexturePool["GameUI_OutLine_Extra_Zone"]);
            }
            else
            {
                outLineSpriteArray.Add(null);
            }
            if (ResourceManager.TexturePool.ContainsKey("GameUI_OutLine_Correct_Zone"))
            {
                outLineSpriteArray.Add(ResourceManager.TexturePool["GameUI_OutLine_Correct_Zone"]);
            }
            else
            {
                outLineSpriteArray.Add(null);
            }
        }

        void SetPos()
        {
            float yBegin = 0;
            // Each row fewer than four raises the start by 33 + cellH/2; any other count starts at
            // 0.
            switch (lineCount)
            {
                case 2:
                    yBegin = 66 + JumbleConfigMgr.Instance.cellH;
                    break;
                case 3:
                    yBegin = 33 + JumbleConfigMgr.Instance.cellH * 0.5f;
                    break;
                case 4:
                    yBegin = 0;
                    break;
                default:
                    break;
            }
            float width = 0;
            float forPosY = 0;
            // With lineCount 4, row 1, cellH 100 and yLen 20: 0 + 1 * 120 - 333 + 14 = -199.
            forPosY = yBegin + (templineNumber) * (JumbleConfigMgr.Instance.yLen + JumbleConfigMgr.Instance.cellH) - 333 + 14;
            myTransform.anchoredPosition = new Vector2(0, forPosY);

            // With 5 letters and onceAdd 80 the width is 412, and the height is cellH + 18.
            width = tempChildCount * JumbleConfigMgr.Instance.onceAdd + 12;
            myTransform.sizeDelta = new Vector2(width, JumbleConfigMgr.Instance.cellH + 18);
        }


        public void SetNormalState()
        {
            outLineImage.gameObject.SetAct(false);
            backgroundImage.color = colorArray[0];
        }

        public void SetExtraState()
        {
            backgroundImage.color = colorArray[1];
            outLineImage.sprite = outLineSpriteArray[0];
            outLineImage.gameObject.SetAct(true);
            // Reset so the fade always starts from transparent.
            OutLineAnimationGroup.alpha = 0;
            OutLineAnimationGroup.DOFade(1, 0.2f).OnComplete(() =>
            {
                OutLineAnimationGroup.DOFade(0, 0.8f).OnComplete(() =>
                {
                    SetNormalState();
                });
            });
        }

        public void ShowExtraState()
        {
            backgroundImage.color = colorArray[1];
            outLineImage.sprite = outLineSpriteArray[0];
            outLineImage.gameObject.SetAct(true);
            OutLineAnimationGroup.alpha = 0;
            // The outline stays at full alpha until HideExtraState fades it out.
            OutLineAnimationGroup.DOFade(1, 0.2f).OnComplete(() =>
            {
                
            });
        }

        public void HideExtraState()
        {
            // Forced to 1 so the 0.8 s fade-out covers the full range even if the fade-in has not
            // finished.
            OutLineAnimationGroup.alpha = 1;
            OutLineAnimationGroup.DOFade(0, 0.8f).OnComplete(() =>
            {
                SetNormalState();
            });
        }

        public void SetFinishState()
        {
            // Finished uses the third color and the correct-zone outline at index 1.
            backgroundImage.color = colorArray[2];
            outLineImage.sprite = outLineSpriteArray[1];
            outLineImage.gameObject.SetAct(true);
            OutLineAnimationGroup.alpha = 0;
            OutLineAnimationGroup.DOFade(1, 0.2f).OnComplete(() =>
            {
                OutLineAnimationGroup.DOFade(0, 0.8f).OnComplete(() =>
                {
                    SetNormalState();
                });
            });
        }

        public void ShowFinishState()
        {
            backgroundImage.color = colorArray[2];
            outLineImage.sprite = outLineSpriteArray[1];
            outLineImage.gameObject.SetAct(true);
            OutLineAnimationGroup.alpha = 0;
            OutLineAnimationGroup.DOFade(1, 0.2f).OnComplete(() =>
            {
                
            });
        }

        public void HideFinishState()
        {
            OutLineAnimationGroup.alpha = 1;
            OutLineAnimationGroup.DOFade(0, 0.8f).OnComplete(() =>
            {
                SetNormalState();
            });
        }
        public void Recycle()
        {
            // Only the color and the outline visibility are reset; position and size are reapplied
            // by the next Init.
            SetNormalState();
        }
    }
}
