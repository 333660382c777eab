using System;
using System.IO;
using System.Windows.Forms;
using NLog;
using NLog.Config;
using Customize;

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
            // 1. Working folder and logging.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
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

                // 6./7. The main window loads the plug-in and starts the services.
                var customizer = Customizer.LoadCustomizer(SysOptions.Instance.CustomizerKey);
                Application.Run(new MainForm(customizer));
                customizer?.Dispose();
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
            SchemaBuilder.Ensure(DatabaseHelper.ConfigDbSet(), true);
            SchemaBuilder.Ensure(DatabaseHelper.DataDbSet(), false);
        }
    }
}
