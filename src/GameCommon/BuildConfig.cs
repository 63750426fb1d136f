/*
 * Holds build and server settings as a ScriptableObject asset and makes them available through a
 * static instance that is loaded on first use. The instance getter loads the asset named
 * BuildConfig from Resources and runs Init, which pads the nested lists so that every platform has
 * version entries. PlatformSelect and OnlineVersionType then serve as two indices into those
 * lists. The version-specific properties read through that pair, so changing either field changes
 * what they return at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace GameCommon
{
    [CreateAssetMenuAttribute]
    public class BuildConfig : ScriptableObject
    {
        public EBuildType BuildType;

        public bool DebugMode;
        public bool OuterNet;
        public bool UpdateMode;
        public bool UpdatePackager;
        public ServerIP DefaultIP;
        public string InputServerIP;
        public string InputServerPort;
        public string InputServerId;
        
        //在线版本类型
        public EOnlineVersionType OnlineVersionType;

        //当前平台
        public EPlatFormSelect PlatformSelect;

        //当前平台Flag
        public int Cur_Platform_Flag
        {
            // Shifts the enum value up by one. For example, a PlatformSelect of 0 gives flag 1,
            // and 2 gives 3.
            get { return (int)PlatformSelect + 1; }
        }

        //当前在线版本标识
        public int Cur_Online_Version_Flag;

        //登陆程序Json字符串
        public string LoginJson;

        //平台信息
        public List<PlatformInfo> PlatformInfos;

        //游戏引擎刷新率
        public int GameFrameRate = 30;

        //持久数据路径后缀名
        public string ExtName = string.Empty;

        //实例
        public static BuildConfig _instance;

        //实例
        public static BuildConfig Instance
        {
            get
            {
                // Only the first access loads the asset. If _instance is already set, either by
                // this getter or by assigning the public field directly, Init is not run here. The
                // asset must exist under that Resources name, because Init is called on whatever
                // Load returns.
                if (_instance == null)
                {
                    _instance = Resources.Load<BuildConfig>("BuildConfig");
                    _instance.Init();
                }
                return _instance;
            }
        }

        //在线版本信息
        public OnlineVersionInfo OnlineVersionInfo
        {
            // Resolved on every read, first by platform and then by version. The indices are only
            // in range after Init has padded both lists far enough for the current enum values.
            get { return PlatformInfos[(int)PlatformSelect].OnlineVersionInfos[(int)OnlineVersionType]; }
        }

        /// <summary>
        /// This property and the next three pass straight through to the OnlineVersionInfo picked
        /// by the current PlatformSelect and OnlineVersionType.
        /// </summary>
        public string ProgramVersion
        {
            get { return OnlineVersionInfo.ProgramVersion; }
        }

        public string AppName
        {
            get { return OnlineVersionInfo.AppName; }
        }

        public string DownloadUrl
        {
            get { return OnlineVersionInfo.DownloadUrl; }
        }

        public int LoginProgram
        {
            get { return OnlineVersionInfo.LoginProgram; }
        }


        //初始化
        public void Init()
        {
            // Each target count is one more than what Util.GetEnumMaxValue returns. For example, a
            // result of 3 pads the list to 4 entries, so indices 0 to 3 are valid.
            int platformMax = Util.GetEnumMaxValue(typeof(EPlatFormSelect)) + 1;
            int onlineVersionMax = Util.GetEnumMaxValue(typeof(EOnlineVersionType)) + 1;

            //确保实例化
            if (PlatformInfos == null)
            {
                PlatformInfos = new List<PlatformInfo>();
            }

            // Empty entries are appended while there are fewer than that. Entries already set in the
            // asset are kept in place, extra ones included.
            while (PlatformInfos.Count < platformMax)
            {
                PlatformInfos.Add(new PlatformInfo());
            }

            // Every platform entry, including extras kept beyond platformMax, gets its version
            // list created if it is null and then padded to onlineVersionMax. Existing version
            // entries are not replaced.
            foreach (PlatformInfo platformInfo in PlatformInfos)
            {
                if (platformInfo.OnlineVersionInfos == null)
                    platformInfo.OnlineVersionInfos = new List<OnlineVersionInfo>();

                while (platformInfo.OnlineVersionInfos.Count < onlineVersionMax)
                {
                    platformInfo.OnlineVersionInfos.Add(new OnlineVersionInfo());
                }
            }

        }

        /// <summary>
        /// 获取参数说明
        /// </summary>
        /// <returns></returns>
        public string GetBuildString()
        {

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("DebugMode:" + DebugMode.ToString());
            sb.AppendLine("OuterNet:" + OuterNet.ToString());
            // Reads through OnlineVersionInfo, so it needs the selected platform and version
            // entries to exist, as they do after Init.
            sb.AppendLine("LoginProgram:" + LoginProgram);
            sb.AppendLine("UpdateMode:" + UpdateMode.ToString());

            return sb.ToString();

        }

    }

    [System.Serializable]
    public class PlatformInfo
    {
        //平台下在线版本信息
        public List<OnlineVersionInfo> OnlineVersionInfos;
    }

    /// <summary>
    /// 打包配置
    /// </summary>
    [System.Serializable]
    public class OnlineVersionInfo
    {

        public int LoginProgram;

        //应用名
        public string AppName;
 
        //SDK类名
        public string SDKClassName;

        //应用程序标识符
        public string BundleIdentifer;

        //下载地址
        public string DownloadUrl;


        //置换文件
        public List<string> InsteadFiles = new List<string>();


        //在线版本
        public string ProgramVersion;

        //闪屏图片
        public Sprite FlashImage;
    }
}
