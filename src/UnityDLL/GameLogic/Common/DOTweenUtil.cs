/*
 * Exposes DOTween's Transform.DOScale as a plain static call and returns the tween so callers can
 * chain settings onto it.
 */
using DG.Tweening;
using UnityEngine;

namespace UnityDLL.GameLogic.Common
{
    public class DOTweenUtil
    {
        public static Tweener DOScale(Transform target, Vector3 endValue, float duration)
        {
            return target.DOScale(endValue, duration);
        }
    }
}
