// Replaces DOTween: the standard easing formulas of the eases the scripts name; unset eases OutQuad.
using System;

namespace DG.Tweening
{
    static class Eases
    {
        internal static float Evaluate(Ease ease, float t)
        {
            double x = t;
            switch (ease)
            {
                case Ease.InOutQuad: return (float)(x < 0.5 ? 2 * x * x : 1 - Math.Pow(-2 * x + 2, 2) / 2);
                case Ease.InOutCubic: return (float)(x < 0.5 ? 4 * x * x * x : 1 - Math.Pow(-2 * x + 2, 3) / 2);
                case Ease.InOutQuart: return (float)(x < 0.5 ? 8 * Math.Pow(x, 4) : 1 - Math.Pow(-2 * x + 2, 4) / 2);
                case Ease.InOutQuint: return (float)(x < 0.5 ? 16 * Math.Pow(x, 5) : 1 - Math.Pow(-2 * x + 2, 5) / 2);
                case Ease.InOutExpo:
                    if (x <= 0) return 0;
                    return (float)(x < 0.5 ? Math.Pow(2, 20 * x - 10) / 2 : (2 - Math.Pow(2, -20 * x + 10)) / 2);
                case Ease.OutCubic: return (float)(1 - Math.Pow(1 - x, 3));
                case Ease.OutExpo: return (float)(1 - Math.Pow(2, -10 * x));
                // OutBack always uses the overshoot 1.70158, which is DOTween's default; DOTween
                // can also take another overshoot through SetEase, which this class never
                // receives.
                case Ease.OutBack: return (float)(1 + 2.70158 * Math.Pow(x - 1, 3) + 1.70158 * Math.Pow(x - 1, 2));
                case Ease.OutBounce:
                    const double n = 7.5625, d = 2.75;
                    if (x < 1 / d) return (float)(n * x * x);
                    if (x < 2 / d) { x -= 1.5 / d; return (float)(n * x * x + 0.75); }
                    if (x < 2.5 / d) { x -= 2.25 / d; return (float)(n * x * x + 0.9375); }
                    x -= 2.625 / d;
                    return (float)(n * x * x + 0.984375);
                default: return (float)(1 - (1 - x) * (1 - x));
            }
        }
    }
}
