/*
 * Fills the loading display in 100 steps, from 0.01 to 1.0, when the object starts.
 */
using System.Collections.Generic;

using UnityEngine;
using System.Collections;
using UnityEngine.UI;



namespace UnityDLL.GameLogic.BYComponent{
    public class GameSplash : MonoBehaviour{
        private void Start(){
            StartCoroutine(Launcher());
        }

        IEnumerator Launcher(){
           
            for (int i = 1; i <= 100; i++)
            {
                UILoading.Show(i/100f);
                // Each step waits at least 0.01 s, so the fill takes about one second or more.
                yield return new WaitForSeconds(0.01f);
            }
        }

       
    }

}
