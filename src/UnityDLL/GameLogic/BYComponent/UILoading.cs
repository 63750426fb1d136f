using UnityEngine;
using UnityEngine.UI;

namespace UnityDLL.GameLogic.BYComponent{
    /// <summary>
    /// The loading view: a progress text and the red paper shown while the pointer is on it.
    /// </summary>
    public class UILoading : MonoBehaviour{
        public Text txtProgress;
        public GameObject redpaper;
        public float progress;

        private static UILoading _instance;

        void Awake(){
            _instance = this;
        }

        /// <summary>
        /// Shows progress (0 to 1) with an optional text on the loading view.
        /// </summary>
        public static void Show(float progress, string text = null){
            if(_instance == null)
                return;
            int step = (int)(progress * 10);
            if(step != (int)(_instance.progress * 10))
                Debug.Log("UILoading " + (int)(progress * 100) + "%");
            _instance.progress = progress;
            _instance.txtProgress.text = text + (int)(progress * 100) + "%";
            _instance.gameObject.SetActive(true);
        }

        public void ShowRedpaper(){
            redpaper.SetActive(true);
        }

        public void HideRedpaper(){
            redpaper.SetActive(false);
        }
    }
}
