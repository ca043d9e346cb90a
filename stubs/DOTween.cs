// Stand-in for DOTween (DG.Tweening): only the tweens the game's scripts call. Each tween moves
// its value to the end over its duration on the engine clock; OnComplete fires at the end, and a
// killed tween never completes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InCubic, OutQuad, OutCubic, InOutCubic, OutQuint }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T value);

    public class Tween
    {
        internal object target;
        internal string fade_line;
        internal bool killed;
        float duration, delay;
        int loops = 1;
        LoopType loopType;
        Ease ease = Ease.OutQuad;
        Action complete;
        Func<Action<float>> begin;
        Action<float> apply;
        long start = Engine.ms;

        internal Tween(object target, float duration, Func<Action<float>> begin)
        {
            this.target = target; this.duration = duration; this.begin = begin;
            DOTween.tweens.Add(this);
            Engine.jobs.Add(Step);
        }

        public Tween SetTarget(object t) { target = t; return this; }
        public Tween SetEase(Ease e) { ease = e; return this; }
        public Tween SetLoops(int count, LoopType type = LoopType.Restart) { loops = count; loopType = type; return this; }
        public Tween SetDelay(float seconds) { delay = seconds; return this; }
        public Tween OnComplete(Action action) { complete = action; return this; }

        bool Step()
        {
            if (killed) return false;
            float t = (Engine.ms - start) / 1000f - delay;
            if (t < 0) return true;
            if (apply == null)
            {
                apply = begin();
                if (fade_line != null) Engine.Print(fade_line);
            }
            int loop = duration <= 0 ? int.MaxValue : (int)(t / duration);
            bool done = loops >= 0 && loop >= loops;
            float p = done ? 1f : t / duration - loop;
            if (loopType == LoopType.Yoyo && (done ? loops - 1 : loop) % 2 == 1) p = 1f - p;
            apply(Eased(p));
            if (!done) return true;
            DOTween.tweens.Remove(this);
            complete?.Invoke();
            return false;
        }

        float Eased(float p) => ease switch
        {
            Ease.Linear => p,
            Ease.InCubic => p * p * p,
            Ease.OutCubic => 1 - MathF.Pow(1 - p, 3),
            Ease.InOutCubic => p < .5f ? 4 * p * p * p : 1 - MathF.Pow(2 - 2 * p, 3) / 2,
            Ease.OutQuint => 1 - MathF.Pow(1 - p, 5),
            _ => 1 - (1 - p) * (1 - p),
        };
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();

        public static void Kill(object target)
        {
            foreach (var t in tweens.FindAll(t => t.target == target)) { t.killed = true; tweens.Remove(t); }
        }

        public static Tween To(DOGetter<Color> getter, DOSetter<Color> setter, Color end, float duration) =>
            new Tween(null, duration, () => { Color from = getter(); return p => setter(Color.Lerp(from, end, p)); });
    }

    public static class ShortcutExtensions
    {
        static Tween Float(object target, Func<float> get, Action<float> set, float end, float duration) =>
            new Tween(target, duration, () => { float from = get(); return p => set(from + (end - from) * p); });

        static Tween Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            new Tween(target, duration, () => { Vector3 from = get(); return p => set(from + (end - from) * p); });

        // A fade is seen: its start prints a line.
        static Tween Fade(Component c, Func<float> get, Action<float> set, float end, float duration)
        {
            Tween t = Float(c, get, set, end, duration);
            t.fade_line = $"{c.name} fades to {end}";
            return t;
        }

        static Tween Fade(Graphic g, float end, float duration) =>
            Fade(g, () => g.color.a, a => g.color = new Color(g.color.r, g.color.g, g.color.b, a), end, duration);

        public static Tween DOFade(this Image target, float end, float duration) => Fade(target, end, duration);
        public static Tween DOFade(this Text target, float end, float duration) => Fade(target, end, duration);
        public static Tween DOFade(this SpriteRenderer target, float end, float duration) =>
            Fade(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), end, duration);
        public static Tween DOFade(this CanvasGroup target, float end, float duration) =>
            Fade(target, () => target.alpha, a => target.alpha = a, end, duration);
        public static Tween DOFillAmount(this Image target, float end, float duration) =>
            Float(target, () => target.fillAmount, f => target.fillAmount = f, end, duration);
        public static Tween DOIntensity(this Light target, float end, float duration) =>
            Float(target, () => target.intensity, i => target.intensity = i, end, duration);

        /// <summary>
        /// This stub moves localPosition and keeps z, whereas DOTween's DOAnchorPos moves
        /// anchoredPosition; the two differ wherever anchors or pivot offset the rect.
        /// </summary>
        public static Tween DOAnchorPos(this RectTransform target, Vector2 end, float duration) =>
            Vector(target, () => target.localPosition, v => target.localPosition = v, new Vector3(end.x, end.y, target.localPosition.z), duration);
        public static Tween DOAnchorPosX(this RectTransform target, float end, float duration) =>
            Float(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), end, duration);
        public static Tween DOMove(this Transform target, Vector3 end, float duration) =>
            Vector(target, () => target.position, v => target.position = v, end, duration);
        public static Tween DOLocalMoveY(this Transform target, float end, float duration) =>
            Float(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), end, duration);
        public static Tween DOScale(this Transform target, float end, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = v, Vector3.one * end, duration);
        // The angles move as numbers from where they are, however far apart.
        public static Tween DOLocalRotate(this Transform target, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            Vector(target, () => target.localEulerAngles, v => target.localEulerAngles = v, end, duration);

        public static Tween DOBlendableLocalMoveBy(this Transform target, Vector3 by, float duration)
        {
            float done = 0;
            return new Tween(target, duration, () => p => { target.localPosition += by * (p - done); done = p; });
        }

        public static Tween DOColor(this Material target, Color end, string property, float duration) =>
            new Tween(target, duration, () => { Color from = target.GetColor(property); return p => target.SetColor(property, Color.Lerp(from, end, p)); });

        /// <summary>
        /// This stub ignores the complete argument, so a killed tween never completes, whereas
        /// DOTween's DOKill(true) completes the tween first.
        /// </summary>
        public static void DOKill(this UnityEngine.Object target, bool complete = false) => DOTween.Kill(target);
    }
}
