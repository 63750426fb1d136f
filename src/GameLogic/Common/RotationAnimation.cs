/*
 * Rotates the object in two phases with DOTween. An optional stepping phase adds RotationSpeed to
 * the local Euler angles once per short linear tween, and each tween's completion starts the next
 * step. A final eased rotation to EndPos follows. Play and the stepping loop share the step
 * counter m_cuRotationTime, which is reset when the steps end.
 */
using UnityEngine;
using LuaInterface;
using DG.Tweening;

namespace GameLogic.Common
{
    public class RotationAnimation : MonoBehaviour
    {
        public enum AnimationType
        {
            Ease,
            AnimationCurve,
            UnSet
        }

        //结束回调 lua
        private LuaFunction endCallBack;

        public bool AutoPlay=false;
        public bool IsLoop = false;
        public Vector3 RotationSpeed = Vector3.zero;
        public int RotationTime = 300;
        public float DurationSpeed = 0.1f;
        private Vector3 m_cuRotation = Vector3.zero;

        private int m_cuRotationTime = 0;

        //起始点
        public Vector3 StartPos = Vector3.zero;
        public bool ReSetStart=false;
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

        public void Play(LuaFunction l)
        {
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
            if (ReSetStart)
            {
                transform.localRotation = Quaternion.Euler(StartPos+StartOffset);
            }
          

            //记录当前rotation
            m_cuRotation = transform.localRotation.eulerAngles;

            // Steps are built from the snapshot of the current angles taken just above. With a
            // zero RotationSpeed, or a counter already at RotationTime, Play goes straight to the
            // final rotation.
            if (RotationSpeed != Vector3.zero&& m_cuRotationTime< RotationTime)
            {
                GoOnRotationSpeed();
            }
            else
            {
                EndCallRotationSpeed();
            }
        }
        private void GoOnRotationSpeed()
        {
            // Each step adds RotationSpeed to the accumulated target. For example, RotationSpeed
            // (0,0,10) with the default RotationTime 300 and DurationSpeed 0.1 gives 300 steps of
            // 10 degrees over about 30 seconds.
            m_cuRotation = m_cuRotation + RotationSpeed;
            // With IsLoop set, the counter no longer ends the chain, so the final rotation and the
            // Lua callback are never reached.
            if (m_cuRotationTime < RotationTime || IsLoop == true) 
            {
                m_cuRotationTime++;
      
                transform.DOLocalRotate(m_cuRotation, DurationSpeed, RotateMode.Fast)
                    .SetEase(Ease.Linear)
                    .OnComplete(GoOnRotationSpeed);
            }
            else
            {
                // Resetting the counter lets a later Play run the stepping phase again.
                m_cuRotationTime = 0;
                EndCallRotationSpeed();
            }
        }

        private void EndCallRotationSpeed()
        {
            if (EndPos == Vector3.zero)
            {
                EndPos = transform.localRotation.eulerAngles + EndOffset;
            }
            else
            {
                // A set EndPos grows by EndOffset on every run. EndPos (0,90,0) with EndOffset
                // (0,10,0) targets (0,100,0), then (0,110,0) the next time.
                EndPos = EndPos + EndOffset;
            }

            switch (m_UseType)
            {
                case AnimationType.Ease:
                    transform.DOLocalRotate(EndPos, Duration, RotateMode.Fast)
                        .SetEase(m_Ease)
                        .OnComplete(EndCall);

                    break;

                case AnimationType.AnimationCurve:
                    transform.DOLocalRotate(EndPos, Duration, RotateMode.Fast)
                        .SetEase(m_AnimationCurve)
                        .OnComplete(EndCall);
                    break;
                case AnimationType.UnSet:
                    break;
            }
        }

        private void EndCall()
        {
            if (endCallBack != null)
            {
                endCallBack.Call();
                endCallBack.Dispose();
                endCallBack = null;
            }
        }

        void Awake()
        {
            if (AutoPlay)
            {
                Play();
            }
        }
    }
}
