using System;
using System.IO;
using System.Windows.Forms;
using NLog;
using NLog.Config;

namespace Weighing
{
    /// <summary>The program's start.</summary>
    static class Program
    {
        /// <summary>True when the licence check found no valid dongle: the start runs as a trial.</summary>
        public static bool IsTrial { get; private set; }

        [STAThread]
        static void Main()
        {
            // 1. Working folder first: Mono runs the type initializers of a method's types when it compiles it.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            Start();
        }

        static void Start()
        {
            if (File.Exists("NLog.config"))
            {
                LogManager.Configuration = new XmlLoggingConfiguration("NLog.config");
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.ThreadException += (s, e) => LogHelper.Error(e.Exception);
            AppDomain.CurrentDomain.UnhandledException += (s, e) => LogHelper.Error(e.ExceptionObject as Exception);
            try
            {
                // 2. Settings file → databases → options.
                StartData();
                LogHelper.DebugEnable = SysOptions.Instance.SaveDebugLog;

                // 3. Languages.
                MultiLanguage.Instance.LangCode = SysOptions.Instance.LanguageCode;

                // 4. The licence check as the code has it; without a dongle every start is a trial.
                var dog = DogCheckedHelper.MainLoadCheckDogInfo(MultiLanguage.Instance.Trans("DogCheck", "加密狗检测"));
                IsTrial = dog == null || dog == DogVer.Invalid;
                LogHelper.Trace(IsTrial ? "未检测到有效加密狗，试用运行" : "加密狗有效");

                // 5. Login.
                using (var login = new LoginForm())
                {
                    if (login.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                }

                // 6./7. The main window starts the services and loads the plug-in. Mono hands a Windows Forms
                // timer's exception to no ThreadException: it leaves Application.Run, so it is logged and the window runs on.
                var main = new MainForm(null);
                while (!main.IsDisposed)
                {
                    try { Application.Run(main); }
                    catch (Exception ex) { LogHelper.Error(ex); }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
                MessageBox.Show(ex.Message, "Weighing", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                LogHelper.ShutDown();
            }
        }

        /// <summary>Reads the settings file into DatabaseHelper and opens (creates when new) the config and data databases.</summary>
        internal static void StartData()
        {
            DatabaseHelper.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Weighing.ini"));
            // DatabaseVer creates the tables, then runs the code's own start checks (field definitions, grid layout tables, menus).
            new DatabaseVer().ExecSql();
        }
    }
}
