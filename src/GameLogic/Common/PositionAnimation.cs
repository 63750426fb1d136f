/*
 * Moves the object's local position with a DOTween tween, eased by either a named Ease or an
 * AnimationCurve. Play fills in a missing end point from the current position and starts the
 * tween. On completion, EndCall runs the stored Lua callback.
 */
using DG.Tweening;
using UnityEngine;
using LuaInterface;

namespace GameLogic.Common
{
    public class PositionAnimation : MonoBehaviour
    {
        public enum AnimationType
        {
            Ease,
            AnimationCurve,
            UnSet
        }

        //结束回调 lua
        private LuaFunction endCallBack;

        //起始点
        public Vector3 StartPos = Vector3.zero;
        //结束点
        public Vector3 EndPos = Vector3.zero;
        //起始点偏移
        public Vector3 StartOffset = Vector3.zero;
        //结束点偏移
        public Vector3 EndOffset = Vector3.zero;
        //持续时间
        public float Duration = 0.0f;

        //使用类型
        public AnimationType m_UseType = AnimationType.Ease;
        //Ease类型方式
        public Ease m_Ease = Ease.Unset;
        //运动曲线
        public AnimationCurve m_AnimationCurve;

        public bool AutoPlay=false;

        void Awake()
        {
            if (AutoPlay)
            {
                Play();
            }
        }

        public void Play(LuaFunction l)
        {
            // A null argument keeps any callback stored by an earlier call.
            if (l != null)
            {
                endCallBack = l;
            }
            Play();
        }

        //开始运动
        public void Play()
        {
            //设置起始点
            if (StartPos != Vector3.zero)
            {
                // Vector3.zero means unset, so a start at the exact origin cannot be requested.
                // StartOffset is applied only when StartPos is set.
                transform.localPosition = StartPos+ StartOffset;
            }
            //如果没有设置结束点，则将当前点作为结束点
            if (EndPos == Vector3.zero)
            {
                // The computed end is written back into EndPos, so later Play calls reuse it. From
                // (10,0,0) with EndOffset (0,5,0), every run targets (10,5,0).
                EndPos = transform.localPosition+ EndOffset;
            }

            switch (m_UseType)
            {
                case AnimationType.Ease:
                    transform.DOLocalMove(EndPos, Duration)
                        .SetEase(m_Ease)
                        .OnComplete(EndCall);

                    break;

                case AnimationType.AnimationCurve:
                    transform.DOLocalMove(EndPos, Duration)
                        .SetEase(m_AnimationCurve)
                        .OnComplete(EndCall);
                    break;
                // UnSet starts no tween, so EndCall never runs and a stored callback is kept.
                case AnimationType.UnSet:
                    break;
            }
        }

        private void EndCall()
        {
            if (endCallBack != null)
            {
                // Disposing and clearing the callback after calling it makes each Lua callback
                // fire at most once.
                endCallBack.Call();
                endCallBack.Dispose();
                endCallBack = null;
            }
        }
    }
}
