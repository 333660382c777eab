/*
 * Runs a shell command by piping it into cmd.exe or /bin/sh on a task while the caller blocks,
 * sending output lines to the info log and error lines to the error log. RestartApp starts a new
 * copy of the executable with the current command line, then exits this one.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Weighing
{
    public class ExecuteHelper
    {
        /// <summary>
        /// 工作目录
        /// </summary>
        private static string _workingDirectory = @"z:\";
        /// <summary>
        /// 运行cmd命令
        /// </summary>
        /// <param name="command"></param>
        public static void RunCmd(string command)
        {
            var task = new Task(() =>
            {
                bool output = false, error = false;
                var startInfo = new ProcessStartInfo()
                {
                    FileName = Environment.OSVersion.Platform == PlatformID.Unix ? "/bin/sh" : "cmd.exe",
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                };
                var p = Process.Start(startInfo);
                p.Exited += (sender, events) => { LogHelper.Info("process exited\n" + p.StandardOutput.ReadToEnd()); };
                p.OutputDataReceived += (sender, events) =>
                {
                    if (events.Data != null)
                        LogHelper.Info(events.Data);
                };
                p.ErrorDataReceived += (sender, events) =>
                {
                    if (events.Data != null)
                        LogHelper.Error(events.Data);
                };
                //开始异步读取输出信息
                p.BeginErrorReadLine();
                // Reading starts before the command is written, so lines reach the handlers as
                // they arrive.
                p.BeginOutputReadLine();

                p.StandardInput.AutoFlush = true;
                p.StandardInput.WriteLine(command);
                // Sending exit after the command makes the shell end once the command finishes, so
                // WaitForExit can return before its limit.
                p.StandardInput.WriteLine("exit");
                // If the command runs past 5000 ms, WaitForExit returns false and Close only
                // releases the handles; the shell is not killed.
                p.WaitForExit(5000);  //程序等待上面命令执行完，最长等待5s秒
                p.Close();
                p.Dispose();
            });
            task.Start();
            // Wait blocks the caller until the task ends, and an exception inside the task
            // surfaces here wrapped in an AggregateException.
            task.Wait(); //等待任务执行完成
        }

        /// <summary>
        /// 重启应用程序
        /// </summary>
        public static void RestartApp()
        {
            //文件路径
            var filePath = Application.ExecutablePath;
            //启动参数
            var startParms = string.Join(" ", Environment.GetCommandLineArgs());//所有控制台参数
            // GetCommandLineArgs includes the executable path as element 0, so the new process
            // receives that path as its first argument.
            var info = new ProcessStartInfo
            {
                FileName = filePath,//运行文件
                Arguments = startParms,//设置启动动参数,多个参数用空格分隔
                UseShellExecute = true
            };

            try
            {
                Process.Start(info);
            }
            catch (Exception ex)
            {
                MessageBox.Show("执行Cmd命令失败，原因：" + ex.Message, "操作失败", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs whether or not the new process started, after any error box is dismissed.
                Application.Exit();
            }
        }
    }         
}
