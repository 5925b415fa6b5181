// Stands in for DOTween (DG.Tweening): the shortcut extensions that tween engine components. The
// target of each shortcut is the component it was called on.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- Transform ----

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, duration, () =>
            {
                Vector3 from = t.position;
                return k => t.position = Vector3.LerpUnclamped(from, endValue, k);
            });
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration) => MoveAxis(t, 0, false, endValue, duration);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration) => MoveAxis(t, 1, false, endValue, duration);
        public static Tweener DOMoveZ(this Transform t, float endValue, float duration) => MoveAxis(t, 2, false, endValue, duration);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, duration, () =>
            {
                Vector3 from = t.localPosition;
                return k => t.localPosition = Vector3.LerpUnclamped(from, endValue, k);
            });
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) => MoveAxis(t, 1, true, endValue, duration);
        public static Tweener DOLocalMoveZ(this Transform t, float endValue, float duration) => MoveAxis(t, 2, true, endValue, duration);

        /// <summary>Turns to the euler end, each axis the shortest way, or with FastBeyond360 the whole way.</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, false, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, true, endValue, duration, mode);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, duration, () =>
            {
                Vector3 from = t.localScale;
                return k => t.localScale = Vector3.LerpUnclamped(from, endValue, k);
            });
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Moves one axis (0 x, 1 y, 2 z) and leaves the others as they are.</summary>
        private static Tweener MoveAxis(Transform t, int axis, bool local, float endValue, float duration)
        {
            return new Tweener(t, duration, () =>
            {
                Vector3 start = local ? t.localPosition : t.position;
                float from = axis == 0 ? start.x : axis == 1 ? start.y : start.z;
                return k =>
                {
                    Vector3 p = local ? t.localPosition : t.position;
                    float value = Mathf.LerpUnclamped(from, endValue, k);
                    if (axis == 0) p.x = value;
                    else if (axis == 1) p.y = value;
                    else p.z = value;
                    if (local) t.localPosition = p;
                    else t.position = p;
                };
            });
        }

        private static Tweener Rotate(Transform t, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            return new Tweener(t, duration, () =>
            {
                Vector3 from = local ? t.localEulerAngles : t.eulerAngles;
                // Every mode other than FastBeyond360 turns each euler axis the shortest way to
                // endValue as an absolute angle. DOTween gives its other rotate modes, which add
                // the rotation, their own handling.
                Vector3 change = mode == RotateMode.FastBeyond360 ? endValue - from
                    : new Vector3(Mathf.DeltaAngle(from.x, endValue.x), Mathf.DeltaAngle(from.y, endValue.y), Mathf.DeltaAngle(from.z, endValue.z));
                return k =>
                {
                    if (local) t.localEulerAngles = from + change * k;
                    else t.eulerAngles = from + change * k;
                };
            });
        }

        // ---- UI, light and camera ----

        public static Tweener DOValue(this Slider slider, float endValue, float duration)
        {
            return Tweener.FloatTo(slider, () => slider.value, x => slider.value = x, endValue, duration);
        }

        public static Tweener DOFade(this Image image, float endValue, float duration)
        {
            return Fade(image, () => image.color, c => image.color = c, endValue, duration);
        }

        public static Tweener DOColor(this Image image, Color endValue, float duration)
        {
            return ColorTo(image, () => image.color, c => image.color = c, endValue, duration);
        }

        public static Tweener DOFade(this Text text, float endValue, float duration)
        {
            return Fade(text, () => text.color, c => text.color = c, endValue, duration);
        }

        public static Tweener DOColor(this Text text, Color endValue, float duration)
        {
            return ColorTo(text, () => text.color, c => text.color = c, endValue, duration);
        }

        /// <summary>Reveals endValue a character at a time over the duration.</summary>
        public static Tweener DOText(this Text text, string endValue, float duration)
        {
            // The current text is ignored and endValue is revealed from empty. DOTween instead
            // writes endValue over the old text a character at a time, and also takes rich-text
            // and scramble options that this stub lacks.
            string end = endValue ?? "";
            return new Tweener(text, duration, () => k =>
                text.text = end.Substring(0, Mathf.Clamp(Mathf.RoundToInt(end.Length * k), 0, end.Length)));
        }

        public static Tweener DOIntensity(this Light light, float endValue, float duration)
        {
            return Tweener.FloatTo(light, () => light.intensity, x => light.intensity = x, endValue, duration);
        }

        public static Tweener DOOrthoSize(this Camera camera, float endValue, float duration)
        {
            return Tweener.FloatTo(camera, () => camera.orthographicSize, x => camera.orthographicSize = x, endValue, duration);
        }

        private static Tweener Fade(Component target, Func<Color> getter, Action<Color> setter, float endValue, float duration)
        {
            return Tweener.FloatTo(target, () => getter().a, a =>
            {
                Color c = getter();
                c.a = a;
                setter(c);
            }, endValue, duration);
        }

        private static Tweener ColorTo(Component target, Func<Color> getter, Action<Color> setter, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color from = getter();
                return k => setter(Color.LerpUnclamped(from, endValue, k));
            });
        }

        // ---- Control by target ----

        /// <summary>Kills the component's tweens, completing them first if asked.</summary>
        public static void DOKill(this Component target, bool complete = false)
        {
            // DOKill, DOComplete, DOPause and DOPlay return nothing in this stub. DOTween's
            // versions return the number of tweens they affected.
            foreach (Tween t in DOTween.TweensOf(target))
            {
                if (complete) t.Complete();
                t.Kill();
            }
        }

        /// <summary>Jumps the component's tweens to their end (endless loops keep running).</summary>
        public static void DOComplete(this Component target)
        {
            foreach (Tween t in DOTween.TweensOf(target)) t.Complete();
        }

        public static void DOPause(this Component target)
        {
            foreach (Tween t in DOTween.TweensOf(target)) t.Pause();
        }

        public static void DOPlay(this Component target)
        {
            foreach (Tween t in DOTween.TweensOf(target)) t.Resume();
        }
    }

    /// <summary>The AudioSource shortcuts; also callable as DOTweenModuleAudio.DOPitch(source, ...).</summary>
    public static class DOTweenModuleAudio
    {
        public static Tweener DOFade(this AudioSource source, float endValue, float duration)
        {
            return Tweener.FloatTo(source, () => source.volume, x => source.volume = x, endValue, duration);
        }

        public static Tweener DOPitch(this AudioSource source, float endValue, float duration)
        {
            return Tweener.FloatTo(source, () => source.pitch, x => source.pitch = x, endValue, duration);
        }
    }
}
