// Stand-in for DOTween's settings and shortcut extensions (DOScale, DOMove, DOFade, ...), DOTween and DOVirtual.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.curve = curve; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill = true) where T : Tween { t.autoKill = autoKill; return t; }
        public static T SetUpdate<T>(this T t, bool independentUpdate) where T : Tween => t;
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target as Object; return t; }
        public static T SetRelative<T>(this T t, bool relative = true) where T : Tween => t;
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.onPlay = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }

        public static Tweener From(this Tweener t)
        {
            return t;
        }
    }

    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            ShortcutExtensions.Make(null, getter, setter, endValue, duration);

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            ShortcutExtensions.Make(null, getter, setter, endValue, duration);

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in TweenManager.All)
            {
                if (ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId))
                {
                    t.Kill(complete);
                    n++;
                }
            }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (Tween t in TweenManager.All)
            {
                t.Kill(complete);
                n++;
            }
            return n;
        }

        public static void Init() { }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            new Interval(delay).OnComplete(callback);

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float value = from;
            Tweener<float> t = ShortcutExtensions.Make<float>(null, () => value, v => { value = v; onVirtualUpdate(v); }, to, duration);
            t.SetStart(from);
            return t.SetEase(Ease.Linear);
        }
    }

    public static class ShortcutExtensions
    {
        private static readonly Dictionary<Type, Delegate> Lerps = new Dictionary<Type, Delegate>
        {
            { typeof(float), (Func<float, float, float, float>) ((a, b, k) => a + (b - a) * k) },
            { typeof(Vector2), (Func<Vector2, Vector2, float, Vector2>) ((a, b, k) => a + (b - a) * k) },
            { typeof(Vector3), (Func<Vector3, Vector3, float, Vector3>) ((a, b, k) => a + (b - a) * k) },
            { typeof(Color), (Func<Color, Color, float, Color>) ((a, b, k) => new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k)) },
        };

        internal static Tweener<T> Make<T>(Object target, DOGetter<T> get, DOSetter<T> set, T end, float duration)
        {
            Tweener<T> t = new Tweener<T>(get, set, end, duration, (Func<T, T, float, T>) Lerps[typeof(T)]);
            t.target = target;
            return t;
        }

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) => Make(t, () => t.localScale, v => t.localScale = v, end, duration);
        public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(new Vector3(end, end, end), duration);
        public static Tweener DOScaleX(this Transform t, float end, float duration) => Make(t, () => t.localScale.x, v => t.localScale = new Vector3(v, t.localScale.y, t.localScale.z), end, duration);
        public static Tweener DOScaleY(this Transform t, float end, float duration) => Make(t, () => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), end, duration);
        public static Tweener DOMove(this Transform t, Vector3 end, float duration, bool snapping = false) => Make(t, () => t.position, v => t.position = v, end, duration);
        public static Tweener DOMoveX(this Transform t, float end, float duration, bool snapping = false) => Make(t, () => t.position.x, v => t.position = new Vector3(v, t.position.y, t.position.z), end, duration);
        public static Tweener DOMoveY(this Transform t, float end, float duration, bool snapping = false) => Make(t, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), end, duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration, bool snapping = false) => Make(t, () => t.localPosition, v => t.localPosition = v, end, duration);
        public static Tweener DOLocalMoveX(this Transform t, float end, float duration, bool snapping = false) => Make(t, () => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), end, duration);
        public static Tweener DOLocalMoveY(this Transform t, float end, float duration, bool snapping = false) => Make(t, () => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), end, duration);
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration) => Make(t, () => t.localEulerAngles, v => t.localEulerAngles = v, end, duration);
        public static Tweener DORotate(this Transform t, Vector3 end, float duration) => Make(t, () => t.eulerAngles, v => t.eulerAngles = v, end, duration);
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float duration, bool snapping = false) => Make(t, () => t.anchoredPosition, v => t.anchoredPosition = v, end, duration);
        public static Tweener DOAnchorPosX(this RectTransform t, float end, float duration, bool snapping = false) => Make(t, () => t.anchoredPosition.x, v => t.anchoredPosition = new Vector2(v, t.anchoredPosition.y), end, duration);
        public static Tweener DOAnchorPosY(this RectTransform t, float end, float duration, bool snapping = false) => Make(t, () => t.anchoredPosition.y, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v), end, duration);
        public static Tweener DOSizeDelta(this RectTransform t, Vector2 end, float duration, bool snapping = false) => Make(t, () => t.sizeDelta, v => t.sizeDelta = v, end, duration);
        public static Tweener DOFade(this CanvasGroup g, float end, float duration) => Make(g, () => g.alpha, v => g.alpha = v, end, duration);
        public static Tweener DOFade(this Graphic g, float end, float duration) => Make(g, () => g.color.a, v => g.color = new Color(g.color.r, g.color.g, g.color.b, v), end, duration);
        public static Tweener DOColor(this Graphic g, Color end, float duration) => Make(g, () => g.color, v => g.color = v, end, duration);
        public static Tweener DOFillAmount(this Image i, float end, float duration) => Make(i, () => i.fillAmount, v => i.fillAmount = v, end, duration);
        public static Tweener DOValue(this Scrollbar s, float end, float duration) => Make(s, () => s.value, v => s.value = v, end, duration);
        public static Tweener DOText(this Text text, string end, float duration)
        {
            Tweener t = DOVirtual.Float(0, end.Length, duration, v => text.text = end.Substring(0, (int) v));
            t.target = text;
            return t;
        }

        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);
    }
}
