using System;
using UnityEngine;
using UnityEngine.UI;
using GameCommon;
using GameLogic.BYComponent;
using UnityDLL.GameLogic.BYComponent;
using Web;

namespace GameLogic
{
    /// <summary>
    /// The start, on the GameObject "Launcher": brings up Lua with the bindings, the build config,
    /// the channel SDK and the views, then runs the splash. Its Update drives the per-frame work.
    /// </summary>
    public class Launcher : MonoBehaviour
    {
        public static Launcher Instance;

        void Awake()
        {
            Instance = this;
            UnityDLL.LuaCustom.Lua.Start();
            Debug.Log("Lua started");
            Debug.Log(BuildConfig.Instance.GetBuildString());
            CreateSDK();
            CreateViews();
            gameObject.AddComponent<GameSplash>();
        }

        /// <summary>
        /// Creates the channel SDK that the build config names (a class of namespace SDK), hands it
        /// the device's messages and initialises it.
        /// </summary>
        public void CreateSDK()
        {
            string className = BuildConfig.Instance.OnlineVersionInfo.SDKClassName;
            ISDKPlatform sdk = (ISDKPlatform)Activator.CreateInstance(Type.GetType("SDK." + className, true));
            NotificationManager.Get().CurrentSDK = sdk;
            sdk.Init();
            Debug.Log("SDK " + className + " initialised");
        }

        private void CreateViews()
        {
            Transform uiManager = CreateChild(transform, "UIManager").transform;

            GameObject box = CreateChild(uiManager, "MessageBox");
            MessageBox messageBox = box.AddComponent<MessageBox>();
            messageBox.btnConfirm = CreateChild(box.transform, "BtnConfirm").AddComponent<Button>();
            messageBox.btnCancel = CreateChild(box.transform, "BtnCancel").AddComponent<Button>();
            messageBox.txtContent = CreateChild(box.transform, "TxtContent").AddComponent<Text>();

            GameObject loadingView = CreateChild(uiManager, "UILoading");
            UILoading loading = loadingView.AddComponent<UILoading>();
            loading.txtProgress = CreateChild(loadingView.transform, "TxtProgress").AddComponent<Text>();
            CreateChild(loadingView.transform, "Popup").AddComponent<UILoadingPopup>().uiloading = loading;
            loading.redpaper = CreateChild(loadingView.transform, "Redpaper");
            loading.redpaper.AddComponent<UILoadingRedpaper>().uiloading = loading;
            loading.HideRedpaper();

            // Filled before the object is activated, so AssetsManager's Awake reads the sprites.
            GameObject assets = new GameObject("AssetsManager");
            assets.SetActive(false);
            AssetsManager assetsManager = assets.AddComponent<AssetsManager>();
            foreach (Sprite sprite in Resources.LoadAll<Sprite>("face"))
                assetsManager.a.Add(new AssetsData { name = sprite.name, sprite = sprite });
            assets.SetActive(true);
        }

        private static GameObject CreateChild(Transform parent, string name)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<RectTransform>();
            go.transform.SetParent(parent, false);
            return go;
        }

        void Update()
        {
            TaskManager.Instance.OnUpdate();
            LuaTime.UpdateTimer();
            WebBrowserManager.Instance.OnUpdate();
        }
    }
}
