/*
 * Answers dongle checks with fixed results and never reads a device: no valid lock, trial mode,
 * and an empty login check.
 */
using System;
using System.Windows.Forms;
using static System.Math;

namespace Weighing
{
    /// <summary>
    /// 检查软件加密密码锁方法类
    /// </summary>
    public class DogCheckedHelper
    {
        /// <summary>
        /// 登录界面实时检测
        /// </summary>
        public static void LoginLoadCheckDogInfo(string messageText, string messageTip)
        {
        }

        /// <summary>
        /// 主界面加载时检测
        /// </summary>
        public static DogVer MainLoadCheckDogInfo(string messageText)
        {
            // Every caller is told the lock is invalid.
            return DogVer.Invalid;
        }

        /// <summary>
        /// 判断是否为有效密码锁
        /// </summary>
        public static bool CheckDogIsValid(string messageText, string messageTip)
        {
            // Always false, whatever the messages passed in.
            return false;
        }

        /// <summary>
        /// 检测是否为试用版进入
        /// </summary>
        protected static bool IsProbation()
        {
            // Always reports trial mode.
            return true;
        }
    }
}
