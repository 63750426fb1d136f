/*
 * Tweens this object's position with DOTween according to m_UseType, using EndPos, Duration and
 * m_Ease set in the Inspector or from Lua. Both Play overloads first record the current local
 * position in StartPos. Tween_Pos moves in local space, Tween_Move moves in world space, and None
 * does nothing.
 */
using UnityEngine;
using DG.Tweening;



namespace GameLogic
{
    namespace Common
    {
    public class PositionAnimation : MonoBehaviour
    {
        public enum AnimationType
        {
            None = 0,
            Tween_Pos = 1,
            Tween_Move = 2,
        }

        public bool AutoPlay = false;
        public Vector3 StartPos = Vector3.zero;
        public Vector3 EndPos = Vector3.zero;

        public Vector3 StartOffset = Vector3.zero;
        public Vector3 EndOffset = Vector3.zero;

        public float Duration = 1.5f;

        public Ease m_Ease;
        public AnimationType m_UseType;

        public AnimationCurve m_AnimationCurve;

        /// <summary>
        /// With Tween_Pos, EndPos is a local position relative to the parent, and the tween starts
        /// from wherever the object is when Play is called.
        /// </summary>
        public void Play()
        {
            StartPos = transform.localPosition;
            switch (m_UseType)
            {
                case AnimationType.None:
                    
                    break;
                case AnimationType.Tween_Pos:
                    transform.DOLocalMove(EndPos, Duration).SetEase(m_Ease);
                    break;
                case AnimationType.Tween_Move:

                    // StartPos was read as a local position, so it is set back as one.
                    transform.localPosition = StartPos;
                    transform.DOMove(EndPos, Duration).SetEase(m_Ease);

                    break;
                default:
                    break;
            }

       

            
        }

        /// <summary>
        /// func is only called from the Tween_Move branch, once the world-space move completes.
        /// With None or Tween_Pos no tween starts and func is never called.
        /// </summary>
        public void Play(LuaInterface.LuaFunction func)
        {
            StartPos = transform.localPosition;
            switch (m_UseType)
            {
                case AnimationType.None:

                    break;
                case AnimationType.Tween_Pos:
                    break;
                case AnimationType.Tween_Move:

                    transform.localPosition = StartPos;
                    transform.DOMove(EndPos, Duration).SetEase(m_Ease).OnComplete(delegate
                    {
                        func.Call();
                    });

                    break;
                default:
                    break;
            }
        }
        
    }
        }
}
