/*
 * Shows a guide marker for one card or cell: it registers itself with GuideController, plays a
 * two-point move and scale animation, and can show a timed help bubble. CheckShow starts the
 * animation, FixedUpdate replays it once near limitTime, and OpenExplain with CloseExplain control
 * the bubble.
 */
using System.Collections.Generic;
using UnityEngine;
using BrivaRix.CallaVik.Controller;
using DG.Tweening;
using UnityEngine.UI;

namespace BrivaRix.CallaVikView.WordJumblePlaySDK
{
    public class GuideCellController : MonoBehaviour
    {
        [HideInInspector]
        public int GuideId;
        public bool IsCard;
        bool tempRegisted;

        List<Vector3> actionPoss = new List<Vector3>();
        List<Vector3> actionScales = new List<Vector3>();

        int actionId;
        float limitTime;
        float time;
        bool finish;
        Sequence gameExplainSq;
        bool nowExplain;

        public Image infoBackground;
        public Image Mask;

        public bool IsInit;

        private void OnDisable()
        {
            if (nowExplain)
            {
                CloseExplain();
            }
        }

        /// <summary>
        /// Cards register under GuideId and other cells under -2 * GuideId, so 3 becomes -6; it
        /// runs once, since both flags must be false.
        /// </summary>
        public void TryRegister()
        {
            if (!tempRegisted && !IsInit)
            {
                if (IsCard)
                {
                    Singleton<GuideController>.Instance.RegisterItem(GuideId, this);
                }
                else
                {
                    Singleton<GuideController>.Instance.RegisterItem(-2 * GuideId, this);
                }
                IsInit = true;
                tempRegisted = true;
            }
        }

        /// <summary>
        /// Clears only tempRegisted, so TryRegister still skips while IsInit is true.
        /// </summary>
        public void Refresh()
        {
            tempRegisted = false;
        }

        public void CheckShow(List<Vector3> actionPoss) {
            CheckShow(actionPoss, null, 0f);
        }

        /// <summary>
        /// No positions and no scales hide the marker; otherwise the lists are stored, the timer
        /// restarts and the animation plays at once.
        /// </summary>
        public void CheckShow(List<Vector3> actionPoss, List<Vector3> actionScales, float limitTime)
        {
            if (actionPoss.Count == 0 && (actionScales == null || actionScales.Count == 0))
            {
                gameObject.SetAct(false);
            }
            else
            {
                gameObject.SetAct(true);
                this.actionPoss = actionPoss;
                this.actionScales = actionScales;

                actionId = 0;
                this.limitTime = limitTime;
                time = 0f;
                finish = false;
                SetMove();
                // PlayExplain does nothing unless OpenExplain has set nowExplain.
                PlayExplain();
            }
        }

        void PlayExplain()
        {
            if (!nowExplain)
            {
                return;
            }

            UnityEngine.UI.Text infoText = infoBackground.GetComponentInChildren<UnityEngine.UI.Text>();
            infoText.text = "<color=#69b2ff>Tap the cards in the correct order.\nDrag your finger to change\nthe cards' order</color>";
            // The bubble fits the text plus 60 by 40 of padding.
            infoBackground.rectTransform.sizeDelta = new Vector2(infoText.preferredWidth + 60, infoText.preferredHeight + 40);
            if (gameObject.activeSelf)
            {
                if (gameExplainSq != null)
                {
                    gameExplainSq.Kill();
                }
                infoBackground.transform.localPosition = new Vector3(0, -80, 0);
                Mask.transform.localScale = Vector3.one * 0.3f;
                infoBackground.transform.localScale = Vector3.zero;
                Color color = Mask.color;
                color.a = 0.65f;
                Mask.color = color;
                gameExplainSq = DOTween.Sequence();
                // Bubble and mask grow together over 0.3 s, stay 5 s, then the bubble closes
                // itself.
                gameExplainSq.Append(infoBackground.transform.DOScale(Vector3.one, 0.3f));
                gameExplainSq.Join(Mask.transform.DOScale(Vector3.one, 0.3f));
                gameExplainSq.AppendInterval(5f);
                gameExplainSq.AppendCallback(() =>
                {
                    CloseExplain();
                });
            }
        }

        public void OpenExplain() {
            nowExplain = true;
            PlayExplain();
        }

        /// <summary>
        /// Hides the whole marker, not only the bubble.
        /// </summary>
        public void CloseExplain() {
            nowExplain = false;
            gameObject.SetAct(false);
            if (gameExplainSq != null)
            {
                gameExplainSq.Kill();
            }
        }

        private void FixedUpdate()
        {
            if (!finish)
            {
                // Replays the move once so it ends at limitTime: limitTime 5 replays at 3.5 s and
                // the 1.5 s tween ends at 5 s; with limitTime 0 it replays on the next fixed step.
                if (time >= limitTime - 1.5f)
                {
                    finish = true;
                    SetMove();
                }
                else
                {
                    time += Time.fixedDeltaTime;
                }
            }
        }

        void SetMove()
        {
            // Each list runs only when it holds exactly a start and an end value.
            if (actionPoss != null && actionPoss.Count == 2) {
                transform.localPosition = actionPoss[0];
                transform.DOLocalMove(actionPoss[1], 1.5f);
            }

            if (actionScales != null && actionScales.Count == 2)
            {
                transform.localScale = actionScales[0];
                transform.DOScale(actionScales[1], 1.5f);
            }
        }
    }
}
