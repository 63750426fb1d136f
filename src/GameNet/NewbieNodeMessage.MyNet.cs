/*
 * Sends a newbie node request for the given position through ThreadManager.NewbieManager and
 * returns the fixed string "TASK_SUCCESS|", whatever the request produces.
 */
using UnityEngine;
using Thrift.Protocol;
using MyNet;

namespace GameNet
{
    public class NewbieNodeMessage
    {
        /// <summary>
        /// 新手节点请求
        /// </summary>
        public static string NewbieNodeReq(int position)
        {
            NewbieNodeReqModel model = ThreadManager.NewbieManager.NewbieNodeReq(position);

            return "TASK_SUCCESS|";
        }
    }
}
