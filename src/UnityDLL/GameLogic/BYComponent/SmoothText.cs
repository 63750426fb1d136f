/*
 * Shows an integer in a child Text and, after Smooth, counts it from the shown value to a target
 * over duration seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityDLL.GameLogic.Common;

namespace UnityDLL.GameLogic.BYComponent{
    public class SmoothText : MonoBehaviour{
        public bool isStart = false;
        public int to;
        public float duration;
        float timer = 0f;
        int cur;
        Text text;

        public static SmoothText Create(GameObject go, float duration, int cur){
            SmoothText self = null;
            // Init runs only when the component is first added; reuse keeps the found Text.
            if((self = go.GetComponent<SmoothText>()) == null){
                self = go.AddComponent<SmoothText>();
                self.Init();
            }

            self.cur = cur;
            self.duration = duration;
            self.text.text = cur.ToString();
            return self;
        }

        public void Set(int value){
            this.cur = value;
            this.text.text = cur.ToString();
        }

        public void Smooth(int value){
            isStart = true;
            // The start value is parsed from the displayed text, so it must hold a plain integer
            // or Convert throws.
            cur = Convert.ToInt32(text.text);
            to = value;
        }

        public void Init(){
            text = GetComponentInChildren<Text>();
            text.text = cur.ToString();
        }

        void Update(){
            if(!isStart)
                return;
            timer += UnityEngine.Time.deltaTime;
            if(timer >= duration){
                timer = 0f;
                isStart = false;
                text.text = to.ToString();
                cur = to;
                return;
            }

            // Lerps from the fixed start. For example, 0 to 100 over 2 s shows 25 at 0.5 s;
            // FloorToInt rounds down, and the exact target appears only when the timer ends.
            text.text = Mathf.FloorToInt(Mathf.Lerp(cur, to, timer/duration)).ToString();
        }
    }
}
