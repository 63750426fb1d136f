/*
 * Plays full-screen transition clips on one shared overlay and hides it again. CreateInstance
 * loads the "Common/Cut_UI" prefab, clones it, and stores the clone and its child Animator in
 * static fields. It has to run before any CutIn, CutOut or Tween call that plays a clip. CutIn and
 * CutOut schedule a show-and-play through TimerManager after a delay. Tween runs a coroutine on
 * this component that shows, plays, waits and then hides. Hide finds the overlay by name, not
 * through the stored reference.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



namespace GameLogic
{
    namespace BYComponent
    {
    public class UICut : MonoBehaviour
    {
        /// <summary>
        /// Shared by every UICut and null until CreateInstance runs, so playing a clip before that
        /// throws a NullReferenceException.
        /// </summary>
        private static Animator animatorCutting;
        private static GameObject goCutting;
        public void Init()
        {
        }

        public void Tween(float InDelay, float outDelay, bool isCut, float cutOutDelay)
        {
            StartCoroutine(cutAnimation(InDelay, outDelay, isCut, cutOutDelay));
        }

        /// <summary>
        /// Only a positive delay schedules anything: with a delay of 0 or less the call returns
        /// without showing the overlay. Random.Range(1, 11) on ints excludes 11, so the random clip
        /// is one of "Cut1" to "Cut10".
        /// </summary>
        public static void CutIn(bool isRandom, float delay)
        {
            if (delay > 0)
            {
                System.Action _func = delegate
                {
                    if (isRandom)
                    {
                        Show();
                        string cutInName = ("Cut"+Random.Range(1, 11));
                        Debug.Log(cutInName);
                        animatorCutting.Play(cutInName);
                    }
                    else
                    {
                        Show();
                        animatorCutting.Play("Cut1");
                    }
                };

                TimerManager.instance.CreateTimer(1, delay, _func, 1);
            }
        }

        /// <summary>
        /// Does the same as CutIn, including the "Cut1" to "Cut10" pick, and never hides the
        /// overlay, which is left to Hide or Tween.
        /// </summary>
        public static void CutOut(bool isRandom, float delay)
        {
            if (delay > 0)
            {
                System.Action _func = delegate
                {
                    if (isRandom)
                    {
                        Show();
                        string cutInName = ("Cut" + Random.Range(1, 11));
                        Debug.Log(cutInName);
                        animatorCutting.Play(cutInName);
                    }
                    else
                    {
                        Show();
                        animatorCutting.Play("Cut1");
                    }
                };

                TimerManager.instance.CreateTimer(1, delay, _func, 1);
            }
        }

        /// <summary>
        /// Hide runs after InDelay + cutOutDelay + outDelay in total, e.g. 0.5 + 1 + 0.5 = 2
        /// seconds, and it runs even when isCut is false. The coroutine belongs to this component,
        /// so deactivating its GameObject stops it before Hide.
        /// </summary>
        IEnumerator cutAnimation(float InDelay, float outDelay, bool isCut, float cutOutDelay)
        {
            yield return new WaitForSeconds(InDelay);

            if (isCut)
            {
                UICut.Show();
                string cutInName = ("Cut" + Random.Range(1, 11));
                Debug.Log(cutInName);
                animatorCutting.Play(cutInName);
            }

            yield return new WaitForSeconds(cutOutDelay);

            yield return new WaitForSeconds(outDelay);

            UICut.Hide();
        }

        public static void Show()
        {
            // The overlay that CreateInstance made: GameObject.Find skips inactive objects, so a
            // lookup by name could not re-enable an overlay that Hide turned off.
            GameObject go = goCutting;

            if (null != go)
            {
                go.SetActive(true);
            }
        }

        /// <summary>
        /// GameObject.Find only returns active objects, so this hides an active object named
        /// "Cut_UI" and does nothing when the overlay is already hidden.
        /// </summary>
        public static void Hide()
        {
            GameObject go = GameObject.Find("Cut_UI");

            if (null != go)
            {
                go.SetActive(false);
            }
        }

        /// <summary>
        /// Each call makes a new clone and moves the static animator and Show to it, so calling it
        /// twice leaves two objects named "Cut_UI".
        /// </summary>
        public static void CreateInstance()
        {
            GameObject goPrefab = (GameObject)Resources.Load("Common/Cut_UI");
            GameObject go = Instantiate(goPrefab);
            go.name = "Cut_UI";
            goCutting = go;
            animatorCutting = go.GetComponentInChildren<Animator>();
        }
    }
    }
}
