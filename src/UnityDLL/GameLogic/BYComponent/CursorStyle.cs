/*
 * Drives the mouse cursor from one static instance set up by Create. SetCursor picks a frame array
 * by style. Update animates multi-frame styles and switches to Fishing outside UI in the Fishing
 * scene. Fishing hides the system cursor, and OnGUI draws its first frame centred on the mouse.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityDLL.GameLogic.Common;
namespace UnityDLL.GameLogic.BYComponent{
    public class CursorStyle : MonoBehaviour{
        public enum Style{
            CanClick,
            Fishing,
            Other
        }

        /// <summary>
        /// Filled in enum order (CanClick, Fishing, Other), so (int)Style indexes straight into
        /// this list.
        /// </summary>
        List<Texture2D[]> imgs;
        Texture2D[]curImg;
        private float fps = 5f;
        private float timer = 0f;
        private float time = 0f;
        private int index;
        private bool isStart = false;
        Rect cursorRect = new Rect();
        private Style style;

        private static CursorStyle instance;
        float halfWidth;
        float halfHeight;

        public Style _Style{
            get{
                return style;
            }
        }

        public static CursorStyle Create(GameObject go, Texture2D[] canClickImg, Texture2D[] fishingImg, Texture2D[] otherImg){
            CursorStyle self = go.AddComponent<CursorStyle>();
            self.imgs = new List<Texture2D[]>();
            self.imgs.Add(canClickImg);
            self.imgs.Add(fishingImg);
            self.imgs.Add(otherImg);
            // Half sizes come from the first fishing frame and centre the hand-drawn cursor in
            // OnGUI.
            self.halfWidth = fishingImg[0].width * 0.5f;
            self.halfHeight = fishingImg[0].height * 0.5f;
            instance = self;
            self.Init();
            return self;
        }

        public static void SetCursor(Style style){
            if(instance == null){
                return;
            }

            // Index is reset, but the animation timer is not, so the next frame change may come
            // early.
            instance.style = style;
            instance.curImg = instance.imgs[(int)style];
            instance.index = 0;
            // Fishing hides the system cursor; OnGUI draws it instead, so no hardware cursor is
            // set.
            if(style == Style.Fishing){
                Cursor.visible = false;
                return;
            }
            Cursor.visible = true;
            Cursor.SetCursor(instance.curImg[0], Vector2.zero, CursorMode.Auto);
        }

        private void Init(){
            isStart = true;
            // At 5 fps each frame lasts 0.2 s, so a four-frame cursor loops every 0.8 s.
            time = 1f / fps;
            SetCursor(Style.Other);
        }

        private void Update(){
            if(!isStart)
                return;
            var stay = InputState.IsStayUI();
            // Re-applies Fishing each frame it is lost while the pointer is off UI, overriding the
            // Other set on pointer exit.
            if(this.style != Style.Fishing && !stay && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Fishing"){
                SetCursor(Style.Fishing);
            }

            if(curImg.Length > 1){
                timer += UnityEngine.Time.deltaTime;
                if(timer >= time){
                    timer = 0f;
                    index++;
                    if(index >= curImg.Length){
                        index = 0;
                    }
                    Cursor.SetCursor(curImg[index], Vector2.zero, CursorMode.Auto);
                }
            }
        }


        private void OnGUI(){
            if(style == Style.Fishing){
                cursorRect.x = Input.mousePosition.x - halfWidth;
                // Screen y is flipped because mouse coordinates start at the bottom and GUI
                // coordinates start at the top.
                cursorRect.y = Screen.height - Input.mousePosition.y - halfHeight;
                cursorRect.width = curImg[0].width;
                cursorRect.height = curImg[0].height;
                GUI.DrawTexture(cursorRect, curImg[0]);
            }
        }
    }
}
