using Weighing;
using NLog;
using System;
using System.IO;
using System.Text;

namespace Weighing
{
    /// <summary>
    /// 日志统一管理类
    /// </summary>
    public static partial class LogHelper
    {
        /// <summary>
        /// 是否开启调试日志,默认不开启
        /// </summary>
        private static bool debugEnable = false;
        /// <summary>
        /// 路径文件夹名称
        /// </summary>
        private static string logPathName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log") + Path.DirectorySeparatorChar;

        /// <summary>
        /// 是否开启调试日志,默认不开启
        /// </summary>
        public static bool DebugEnable { get => debugEnable; set => debugEnable = value; }

        /// <summary>
        /// 内部使用,开启调试日志后才会输出
        /// </summary>
        /// <param name="msg">日志消息</param>
        public static void DebugLog(string msg)
        {
            // Trace-level output only while DebugEnable is set; otherwise the message is dropped
            // before NLog sees it.
            if (DebugEnable)
            {
                LogManager.GetLogger("Debug").Trace(msg);
            }
        }

        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="fileName">日志文件名称</param>
        /// <param name="message">记录内容</param>
        /// <param name="overWrite">是否每日覆盖，默认是覆盖日志</param>
        public static void Write(string fileName, string message, bool overWrite = true)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                // A blank name gives one file per day, named by the yyyyMMdd pattern.
                fileName = DateTime.Now.ToString("yyyyMMdd");
            }
            // The log folder under the application base must exist. FileStream throws when it does
            // not.
            string logName = logPathName + fileName + ".txt";

            FileStream fs;

            // With the default overWrite = true, the file is truncated on the first call of a new
            // day and appended to for the rest of that day. Pass false to always append.
            if (File.Exists(logName) && (!overWrite || File.GetLastWriteTime(logName).Date == DateTime.Today)) // 日志已经存在并且是末尾添加记录
            {
                fs = new FileStream(logName, FileMode.Append, FileAccess.Write);
            }
            else                                    // 新建或覆盖日志
            {
                fs = new FileStream(logName, FileMode.Create, FileAccess.Write);
            }

            StreamWriter writer = new StreamWriter(fs);
            writer.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "：" + message);
            // Closing the writer also closes the underlying stream. The second Close does no
            // further work.
            writer.Close();
            fs.Close();
        }

        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="message">记录内容</param>
        public static void Trace(string msg)
        {
            LogManager.GetLogger("File").Trace(msg);
        }

        /// <summary>
        /// 写MQTT_日志
        /// </summary>
        /// <param name="message">记录内容</param>
        public static void Mqtt(string msg)
        {
            LogManager.GetLogger("Mqtt").Trace(msg);
        }

        /// <summary>
        /// 写Plc_日志
        /// </summary>
        /// <param name="message">记录内容</param>
        public static void Plc(string msg)
        {
            LogManager.GetLogger("Plc").Trace(msg);
        }

        /// <summary>
        /// 写Com_日志
        /// </summary>
        /// <param name="message">记录内容</param>
        public static void Com(string msg)
        {
            LogManager.GetLogger("Com").Trace(msg);
        }

        /// <summary>
        /// 写日志地磅数据上传日志
        /// </summary>
        /// <param name="message">记录内容</param>
        public static void UploadCenterWeight(string msg)
        {
            LogManager.GetLogger("UploadCenterWeight").Trace(msg);
        }

        /// <summary>
        /// 写日志地磅数据无间断上传日志
        /// </summary>
        /// <param name="message">记录内容</param>
        public static void Download(string message, params object[] parameters)
        {
            // The message is an NLog format template filled from parameters.
            LogManager.GetLogger("Download").Trace(message, parameters);
        }

        /// <summary>
        /// 写错误日志
        /// </summary>
        /// <param name="message">错误文本</param>
        public static void Error(string msg)
        {
            LogManager.GetLogger("Error").Error(msg);
        }

        #region 自定义数据文件日志
        /// <summary>
        /// 写自定义数据文件日志
        /// </summary>
        /// <param name="message">记录内容</param>
        public static void Customize(string msg)
        {
            LogManager.GetLogger("Customize").Trace(msg);
        }

        /// <summary>
        /// 写自定义数据文件错误日志
        /// </summary>
        /// <param name="message">错误文本</param>
        public static void CustomizeError(string msg)
        {
            LogManager.GetLogger("CustomizeError").Trace(msg);
        }
        #endregion

        /// <summary>
        /// 写Ytzc日志
        /// </summary>
        /// <param name="message">记录内容</param>
        public static void Pribera(string msg)
        {
            LogManager.GetLogger("Ytzh").Trace(msg);
        }

        /// <summary>
        /// 记录调试日志
        /// </summary>
        /// <param name="message">调试日志内容</param>
        public static void Debug(string message, params object[] parameters)
        {
            LogManager.GetLogger("Debug").Debug(message, parameters);
        }

        /// <summary>
        /// 记录调试信息
        /// </summary>
        /// <param name="message">调试日志内容</param>
        public static void Info(string message, params object[] parameters)
        {
            LogManager.GetLogger("Debug").Info(message, parameters);
        }

        /// <summary>
        /// 记录警告信息
        /// </summary>
        /// <param name="message">警告信息</param>
        public static void Warn(string message, params object[] parameters)
        {
            LogManager.GetLogger("Debug").Warn(message, parameters);
        }

        /// <summary>
        /// 记录错误信息
        /// </summary>
        /// <param name="message">错误信息</param>
        public static void Error(string message, params object[] parameters)
        {
            LogManager.GetLogger("Error").Error(message, parameters);
        }

        /// <summary>
        /// 记录错误信息
        /// </summary>
        /// <param name="message">错误信息</param>
        public static void Error(Exception ex)
        {
            // The exception must not be null, since ComposeLogMessage reads its members directly.
            LogManager.GetLogger("Error").Error(ComposeLogMessage(string.Empty, ex));
        }
        /// <summary>
        /// 切面输入日志
        /// </summary>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        public static void Aop(string message, Exception ex = null)
        {
            var log=LogManager.GetLogger("Aop");
            if (ex != null)
            {
                // With an exception the composed block is written; without one the bare message is
                // written at Error level.
                log.Error(ComposeLogMessage(message, ex));
                return;
            }
            log.Error(message);
        }

        /// <summary>
        /// 记录致命性错误信息
        /// </summary>
        /// <param name="message">致命异常信息</param>
        public static void Fatal(string message, params object[] parameters)
        {
            // Debug, Info, Warn and Fatal all go to the "Debug" logger. Only the level
            // distinguishes them.
            LogManager.GetLogger("Debug").Fatal(message, parameters);
        }

        /// <summary>
        /// 组合Log消息
        /// </summary>
        /// <param name="message">Log消息</param>
        /// <param name="ex">异常Ex</param>
        /// <returns>Log消息文本</returns>
        private static string ComposeLogMessage(string message, Exception ex)
        {
            string errMessage = string.Empty;
            string errStack = string.Empty;
            StringBuilder stringBuilder = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(message))
            {
                stringBuilder.AppendLine("消息：" + message);
            }
            stringBuilder.AppendLine("时间：" + DateTime.Now.ToString());
            // Only one level is unwrapped. When an inner exception exists, its message and stack
            // replace the outer ones, and deeper inner exceptions are not shown.
            if (ex.InnerException == null)
            {
                errMessage = ex.Message;
                errStack = ex.StackTrace;
            }
            else
            {
                errMessage = ex.InnerException.Message;
                errStack = ex.InnerException.StackTrace;
            }
            stringBuilder.AppendLine("异常：" + errMessage);
            stringBuilder.AppendLine("跟踪：" + errStack);
            stringBuilder.AppendLine("********************************************");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// 应用程序结束时，关闭日志
        /// </summary>
        public static void ShutDown()
        {
            // Flush first so buffered or async targets write out before the logger is shut down.
            LogManager.Flush();
            LogManager.Shutdown();
        }
    }
}
