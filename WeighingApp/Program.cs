using System;
using System.IO;
using System.Runtime.CompilerServices;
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
            Run();
        }

        /// <summary>
        /// The start after the working folder is set. Run and Start are methods of their own so that the classes
        /// they name (MultiLanguage and SysOptions, whose static fields read files and the databases) are
        /// initialised only when they run, not when their caller is compiled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void Run()
        {
            Application.ThreadException += (s, e) => LogHelper.Error(e.Exception);
            AppDomain.CurrentDomain.UnhandledException += (s, e) => LogHelper.Error(e.ExceptionObject as Exception);
            try
            {
                // 2. Settings file → databases; options only after (Start).
                StartData();
                Start();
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

        /// <summary>Options, languages, licence check, login, plug-in and the main window (after the databases are open).</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void Start()
        {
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

            // 6./7. The plug-in; the main window starts the services.
            var customizer = Customizer.LoadCustomizer(SysOptions.Instance.CustomizerKey);
            Application.Run(new MainForm(customizer));
            customizer?.Dispose();
        }

        /// <summary>Reads the settings file into DatabaseHelper and opens (creates when new) the config and data databases.</summary>
        static void StartData()
        {
            DatabaseHelper.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Weighing.ini"));
            SchemaBuilder.Ensure(DatabaseHelper.ConfigDbSet(), true);
            SchemaBuilder.Ensure(DatabaseHelper.DataDbSet(), false);
        }
    }
}
