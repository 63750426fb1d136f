using UnityEngine;

namespace GameCommon
{
    public class GameConst
    {
        /// <summary>
        /// The folder of the files shipped with the build (node_break.txt among them).
        /// </summary>
        public static string StreamingPath
        {
            get { return Application.streamingAssetsPath; }
        }
    }
}
