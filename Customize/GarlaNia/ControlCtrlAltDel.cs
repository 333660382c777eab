/*
 * Turns the Task Manager block on or off for the current Windows user by writing the
 * DisableTaskMgr value under the per-user System policies key, and reads that value back to report
 * the state. The three static methods share no fields; the registry value is the only thing
 * linking them.
 */
using Microsoft.Win32;
using Weighing;
using System;

namespace Customize.GarlaNia
{
    /// <summary>
    /// 控制Ctrl + Alt + Del 禁用或者启用
    /// </summary>
    public class ControlCtrlAltDel
    {
        /// <summary>
        /// 禁用CtrlAltDel
        /// </summary>
        public static void DisableCtrlAltDel()
        {
            LogHelper.Trace("禁用CtrlAltDel");
            // Only DisableTaskMgr is written, despite the method name; Registry.SetValue creates
            // the key and value if they do not exist yet.
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Policies\System", "DisableTaskMgr", 1);
        }

        /// <summary>
        /// 启用CtrlAltDel
        /// </summary>
        public static void EnableCtrlAltDel()
        {
            LogHelper.Trace("启用CtrlAltDel");

            // Writes 0 instead of deleting the value, so a later IsDisable reads 0 and returns
            // false.
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Policies\System", "DisableTaskMgr", 0);
        }

        /// <summary>
        /// 判断是否禁用
        /// </summary>
        /// <returns></returns>
        public static bool IsDisable()
        {
            try
            {
                object obj = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Policies\System", "DisableTaskMgr", null);

                // A missing key or value gives null and returns false; a stored value that is not
                // an int makes the cast throw, which lands in the catch below.
                if (obj != null && (int)obj == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                } 
            }
            catch (Exception ex)
            {
                // Any read or cast failure is logged and reported as not disabled.
                LogHelper.Error("检查禁用CtrlAltDel，发生错误："+ex.Message);
                return false;
            }

        }
    }
}
