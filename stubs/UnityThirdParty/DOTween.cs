// A stand-in for DOTween (DG.Tweening, a third-party Unity script no registry serves): a tween sets its end value at once.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping)
        {
            target.localPosition = endValue;
        }

        public static void DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            Vector3 p = target.localPosition;
            target.localPosition = new Vector3(p.x, endValue, p.z);
        }

        // Tweens end at once, so none is left running to kill.
        public static int DOKill(this Component target)
        {
            return 0;
        }

        public static void DOFade(this Image target, float endValue, float duration)
        {
            Color c = target.color;
            target.color = new Color(c.r, c.g, c.b, endValue);
        }
    }
}
