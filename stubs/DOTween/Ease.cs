// Stands in for DOTween (DG.Tweening): the easing curves the game scripts name.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Only some of DOTween's Ease values are here (there is no Unset, Sine, InCubic, InExpo or
    /// Flash, for example), so these members are numbered differently from DOTween's own Ease.
    /// </summary>
    public enum Ease
    {
        Linear,
        InQuad, OutQuad, InOutQuad,
        OutCubic, InOutCubic,
        InQuart, OutQuart,
        InQuint, OutQuint,
        OutExpo,
        OutCirc,
        InBack, OutBack, InOutBack,
        OutElastic, InOutElastic,
        OutBounce
    }

    /// <summary>Maps a linear fraction (0..1) to an eased one; 0 and 1 map to themselves.</summary>
    internal static class EaseCurve
    {
        private const float Back = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1 - Pow(1 - t, 2);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - Pow(2 - 2 * t, 2) / 2;
                case Ease.OutCubic: return 1 - Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - Pow(2 - 2 * t, 3) / 2;
                case Ease.InQuart: return Pow(t, 4);
                case Ease.OutQuart: return 1 - Pow(1 - t, 4);
                case Ease.InQuint: return Pow(t, 5);
                case Ease.OutQuint: return 1 - Pow(1 - t, 5);
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - Pow(2, -10 * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - Pow(t - 1, 2));
                case Ease.InBack: return t * t * ((Back + 1) * t - Back);
                case Ease.OutBack: return 1 + (Back + 1) * Pow(t - 1, 3) + Back * Pow(t - 1, 2);
                case Ease.InOutBack:
                {
                    const float s = Back * 1.525f;
                    float u = 2 * t;
                    if (u < 1) return u * u * ((s + 1) * u - s) / 2;
                    u -= 2;
                    return (u * u * ((s + 1) * u + s) + 2) / 2;
                }
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1) return t;
                    return Pow(2, -10 * t) * Sin((10 * t - 0.75f) * 2 * Math.PI / 3) + 1;
                case Ease.InOutElastic:
                {
                    if (t <= 0 || t >= 1) return t;
                    double wave = Math.Sin((20 * t - 11.125) * 2 * Math.PI / 4.5);
                    return t < 0.5f
                        ? -(float)(Math.Pow(2, 20 * t - 10) * wave) / 2
                        : (float)(Math.Pow(2, 10 - 20 * t) * wave) / 2 + 1;
                }
                case Ease.OutBounce: return Bounce(t);
                default: return t;
            }
        }

        private static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }

        private static float Pow(float x, float p) => (float)Math.Pow(x, p);

        private static float Sin(double x) => (float)Math.Sin(x);
    }
}
