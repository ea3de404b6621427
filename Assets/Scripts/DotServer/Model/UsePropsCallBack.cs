/*
 * Holds a use-item reply: a result string and the item's remaining count.
 */
using UnityEngine;
namespace DotServer.Model
{
    public class UsePropsCallBack
    {
        public UsePropsCallBack()
        { }
        public string result { get; set; }
        /// <summary>
        /// 当前道具剩余数量
        /// </summary>
        public int count { get; set; }
    }
}
