/*
 * Defines the plugin base class that the weighing application loads by key from
 * Plugins/Customize.dll, plus the response and argument types passed between host and plugin. The
 * static loaders scan that assembly for CustomizeKeyAttribute. LoadCustomizer prefers a shared
 * instance exposed by the matching type and only creates a new one when none is found. Each
 * Customizer loads its options in the constructor and then runs a timer whose ticks call OnTimer,
 * which re-uploads only while ReuploadEnable is set. The virtual hooks return null or do nothing
 * by default, so a subclass overrides only the stages it handles, and Reset clears the per-vehicle
 * state kept in CurrentCarInfo and OrderInfo.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Timers;
using System.Windows.Forms;
using System.Data;
using System.IO;
using Weighing;
using Weighing.Entity;
using Weighing.BLL;
using System.Threading;

namespace Customize
{
    /// <summary>
    /// Carries the display, voice and notification texts plus the cancel and gate flags that a hook
    /// hands back to the host.
    /// </summary>
    public class CustomizeResponse : ITips
    {
        public string Led { get; set; }
        public string Voice { get; set; }
        public string Notify { get; set; }
        public bool Cancel { get; set; }
        public string SmallLed { get; set; }
        public bool OpenGate { get; set; }
        public int LedDelay { get; set; }
        /// <summary>
        /// The four Message properties read and write the same values as Led, Voice, Notify and
        /// SmallLed, so setting either name changes both.
        /// </summary>
        public string LEDMessage { get => Led; set => Led = value; }
        public string VoiceMessage { get => Voice; set => Voice = value; }
        public string NotifyMessage { get => Notify; set => Notify = value; }
        public string SmallLedMessage { get => SmallLed; set => SmallLed = value; }
    }

    /// <summary>
    /// Returned by the plate and card hooks (BeforeTheProcess, AfterNewPlate, AfterCardReceived),
    /// adding the plate and card number to the usual response fields.
    /// </summary>
    public class CustomizePlateResponse : CustomizeResponse
    {
        public string CarPlate { get; set; }
        public string CardNumber { get; set; }
    }

    public abstract class Customizer : IDisposable, IOptions
    {
        readonly IEnumerable<Button> buttons;
        /// <summary>
        /// Created disabled with a 60 s interval; TimerInterval replaces the interval with its
        /// value in seconds, e.g. CustomizeUploadInterval 30 gives 30000 ms.
        /// </summary>
        readonly System.Timers.Timer timer = new System.Timers.Timer() { Interval = 60000, Enabled = false };
        IMain mainform;
        /// <summary>
        /// OptionsHelper.Load runs before the timer is enabled, so the first tick already sees the
        /// loaded ReuploadEnable flag and interval. Elapsed is raised on a thread-pool thread, not
        /// the UI thread.
        /// </summary>
        public Customizer()
        {
            OptionsHelper.Load(this);
            timer.Elapsed += T_Elapsed;
            timer.Enabled = true;
        }

        public virtual Form SettingForm
        {
            get
            {
                Form model = null;

                // The form is chosen from the same assembly and namespace as the concrete
                // subclass: a form with a public parameterless constructor, one whose direct base
                // class is named Form preferred; with none, null.
                var ns = this.GetType().Namespace;
                var ts = System.Reflection.Assembly.GetAssembly(this.GetType()).GetTypes().Where(t => t.Namespace == ns);
                if (ts != null && ts.Count() > 0)
                {
                    ts = ts.Where(x => typeof(Form).IsAssignableFrom(x) && !x.IsAbstract && x.GetConstructor(Type.EmptyTypes) != null);
                    var t = ts.FirstOrDefault(x => x.BaseType?.Name == "Form") ?? ts.FirstOrDefault();
                    if (t != null)
                    {
                        // Each read of SettingForm creates a new form instance, so the caller owns
                        // and must show or dispose the returned form.
                        model = Activator.CreateInstance(t) as Form;
                    }
                }
                return model;
            }
        }
        public virtual IEnumerable<Button> Buttons => buttons;
        /// <summary>
        /// 系统配置信息
        /// </summary>
        protected SysOptions opt { get { return SysOptions.Instance; } }
        /// <summary>
        /// 最后一次数据补偿时间
        /// </summary>
        public DateTime LastReUploadTime
        {
            get;
            protected set;
        } = DateTime.Now.AddHours(-1);

        /// <summary>
        /// 获取系统主窗口对象
        /// </summary>
        public IMain IMain => mainform ?? (mainform = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is IMain) as IMain);
        /// <summary>
        /// 客户化定制测试
        /// </summary>
        public virtual void MarkWeightData(DataGridView dgv, bool isMainPage)
        { 
        }

        /// <summary>
        /// 加载自定义类型特征信息
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<CustomizeKeyAttribute> LoadCustomerKeys()
        {
            // Paths are relative to the current working directory. If loading or scanning throws,
            // the error is logged and the keys gathered so far are returned, possibly none.
            List<CustomizeKeyAttribute> keys = new List<CustomizeKeyAttribute>();
            try
            {
                if (File.Exists("Plugins/Customize.dll"))
                {
                    var asm = Assembly.LoadFrom("Plugins/Customize.dll");
                    foreach (var t in asm.GetTypes())
                    {
                        // Only attributes declared directly on each type are read (inherit is
                        // false), and every keyed type adds one entry.
                        var key = t.GetCustomAttribute(typeof(CustomizeKeyAttribute), false) as CustomizeKeyAttribute;
                        if (key != null)
                        {
                            keys.Add(key);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
            return keys;
        }

        /// <summary>
        /// 加载自定义类型
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static Customizer LoadCustomizer(string key)
        {
            Customizer customizer = null;
            if (!string.IsNullOrWhiteSpace(key))
            {
                try
                {
                    if (File.Exists("Plugins/Customize.dll"))
                    {
                        var types = Assembly.LoadFrom("Plugins/Customize.dll").GetTypes();
                        for (int i = 0; i < types.Length; i++)
                        {
                            Type t = types[i];
                            // Keys are compared with ordinary case-sensitive string equality, and
                            // the first matching type in GetTypes order wins.
                            var for_key = t.GetCustomAttribute<CustomizeKeyAttribute>() as CustomizeKeyAttribute;
                            if (for_key?.Key == key)
                            {
                                // A public static property whose type is exactly the plugin type
                                // is treated as a shared instance and its getter is invoked, so
                                // repeated loads return the same object.
                                customizer = t.GetProperties(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(p => p.PropertyType == t)?.GetGetMethod().Invoke(null, null) as Customizer;
                                if (customizer == null)
                                {
                                    // With no such property, or with one that returns null, a
                                    // public static field of the same type is tried next.
                                    customizer = t.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => f.FieldType == t)?.GetValue(null) as Customizer;
                                }
                                if (customizer != null)
                                {
                                    break;
                                }
                                // Otherwise a new instance is made; passing true allows a
                                // non-public parameterless constructor. An abstract type or one
                                // without such a constructor throws, and the exception is logged,
                                // so null is returned.
                                customizer = Activator.CreateInstance(t, true) as Customizer;
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error(ex.Message);
                }
            }
            return customizer;
        }

        /// <summary>
        /// Concurrent because the timer thread and the UI thread can both reach it; Reset clears
        /// it.
        /// </summary>
        ConcurrentDictionary<string, object> orderInfo = new ConcurrentDictionary<string, object>();
        /// <summary>
        /// 磅单订单信息
        /// </summary>
        public ConcurrentDictionary<string, object> OrderInfo
        {
            get { return orderInfo; }
            protected set { orderInfo = value; }
        }

        readonly string name;
        /// <summary>
        /// 唯一名称
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        CarInfo carInfo = new CarInfo();
        /// <summary>
        /// 当前行车信息
        /// </summary>
        public CarInfo CurrentCarInfo
        {
            get
            {
                return carInfo;
            }
            set
            {
                carInfo = value;
            }
        }
        /// <summary>
        /// 定时补偿开关
        /// </summary>

        [OptionAttribute("CustomizeReUploadEnable")]
        public bool ReuploadEnable { get; set; } = false;

        /// <summary>
        /// Seconds; the 60 default matches the timer's initial 60000 ms.
        /// </summary>
        private int timerInterval = 60;
        /// <summary>
        /// 定时补偿间隔
        /// </summary>

        [OptionAttribute("CustomizeUploadInterval")]
        public int TimerInterval
        {
            get { return timerInterval; }
            set
            {
                // Zero or negative values are ignored, keeping the previous interval and timer
                // setting.
                if (value > 0)
                {
                    timerInterval = value;
                    timer.Interval = timerInterval * 1000;
                }
            }
        }
        /// <summary>
        /// 手动上传开关
        /// </summary>
        [OptionAttribute("CustomizeUpLoadByHandEnable")]
        public bool CustomizeUpLoadByHandEnable { get; set; } = false;

        /// <summary>
        /// Subclasses may override to do other periodic work; the base version calls ReUpload only
        /// while re-upload is enabled.
        /// </summary>
        protected virtual void OnTimer()
        {
            if (this.ReuploadEnable)
            {
                this.ReUpload();
            }
        }

        /// <summary>
        /// The timer is stopped during OnTimer so ticks cannot overlap even when ReUpload takes
        /// longer than the interval. Exceptions are logged rather than rethrown, and finally
        /// restarts the timer, so one failure does not end the periodic work.
        /// </summary>
        private void T_Elapsed(object sender, ElapsedEventArgs e)
        {
            timer.Enabled = false;
            try
            {
                OnTimer();
            }
            catch (Exception ex)
            {
                LogHelper.Error("自定义处理子类异常:" + ex.Message);
            }
            finally { timer.Enabled = true; }
        }
        /// <summary>
        /// 数据重传
        /// </summary>
        public virtual void ReUpload()
        {
            
        }
        /// <summary>
        /// 手动数据传输
        /// </summary>
        public virtual CustomizeResponse UploadByHand(string sn)
        {
            return null;
        }
        public virtual void Reset()
        {
            // A new CarInfo replaces the old object rather than clearing it, so references taken
            // earlier keep the previous vehicle's data.
            CurrentCarInfo = new CarInfo();
            OrderInfo.Clear();
        }

        /// <summary>
        /// 开始处理车牌信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public virtual CustomizePlateResponse BeforeTheProcess(PlateInfo info)
        {
            return null;
        }

        /// <summary>
        /// 扫码回调
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public virtual CustomizeResponse OnQRCodeReceived(string code)
        {
            return null;
        }
        /// <summary>
        /// 处理新车牌信息
        /// </summary>
        /// <param name="pi">车牌信息</param>
        /// <returns></returns>
        public virtual CustomizePlateResponse AfterNewPlate(PlateInfo pi)
        {
            return null;
        }
        /// <summary>
        /// 处理读卡信息
        /// </summary>
        /// <param name="cardId">卡号</param>
        /// <returns></returns>
        public virtual CustomizePlateResponse AfterCardReceived(string cardId)
        {
            return null;
        }

        /// <summary>
        /// 保存数据后的处理
        /// </summary>
        /// <param name="sn">订单编号</param>
        public virtual void AfterEdited(string sn)
        {
        }   
        /// <summary>
        /// 称重成功后的处理
        /// </summary>
        /// <param name="weight"></param>
        public virtual void AfterWeighing(double weight) 
        { 
        }

        /// <summary>
        /// 自定义称重判断
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public virtual CustomizeResponse BeforeWeighing(WeighEventArgs e)
        {
            return null;
        }
        /// <summary>
        /// 红灯排除
        /// </summary>
        /// <param name="carNumber"></param>
        /// <returns></returns>
        public virtual CustomizeResponse ExcludeRedSignal(string carNumber)
        {
            return null;
        }

        /// <summary>
        /// 查询自定义匹配计划车辆
        /// </summary>
        /// <param name="carNumber"></param>
        /// <returns></returns>
        public virtual CustomizeResponse CheckCarPlanHandler(string carNumber)
        {
            return null;
        }
        /// <summary>
        /// 匹配计划车辆前的校验
        /// </summary>
        /// <param name="dtPlan"></param>
        public virtual void BeforeCarPlanMatch(DataRow dtPlan)
        {
            
        }
        /// <summary>
        /// 重量稳定后的处理
        /// </summary>
        /// <param name="weight"></param>
        public virtual void AfterWeightStable(double weight, CarInfo carInfo) 
        { 
        }

        /// <summary>
        /// 是否在上传后开闸，重写此方法可以修改
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public virtual bool IsOpenGateAfterSaved(string sn)
        {
            // The default true means the gate opens after saving unless a subclass returns false
            // for that order.
            return true;
        }
        /// <summary>
        /// 保存订单之前的处理
        /// </summary>
        /// <param name="args"></param>
        public virtual CustomizeResponse BeforeSaving(DataSaveArgs args)
        {
            return null;
        }

        /// <summary>
        /// 保存订单后的处理
        /// </summary>
        /// <param name="sn">订单号</param>
        public virtual SavedResponse AfterSaved(string sn)
        {
            return null;
        }
        /// <summary>
        /// 自定义离场判断
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public virtual CustomizeResponse BeforeLeaving(string sn)
        {
            return null;
        }


        public virtual void DataEditFormLoaded(IDataEditForm form)
        { 
        }
        /// <summary>
        /// Only turns off re-upload, so later timer ticks skip ReUpload.
        /// </summary>
        public virtual void Dispose()
        {
            this.ReuploadEnable = false;
        }

        /// <summary>
        /// mqtt消息处理
        /// </summary>
        /// <param name="topic"></param>
        /// <param name="payload"></param>
        public virtual void HandleMqttMessage(string topic, string payload)
        {
        }

        /// <summary>
        /// 打印之前的处理方法
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public virtual CustomizeBeforePrintRespone BeforePrint(string sn)
        {
            return null;
        }
        /// <summary>
        /// Passes an empty string as the third argument and returns whatever count the BLL reports.
        /// </summary>
        protected int SetZcUploadState(string sn, int state)
        {
            return weight_informationBLL.Instance.SetZcUploadState(sn, state, string.Empty);
        }

        private EventHandler onOrderSelect;
        /// <summary>
        /// Subclasses assign the handler and the host reads it; it stays null until a subclass sets
        /// it.
        /// </summary>
        public EventHandler OrderSelectHandler
        {
            get
            {
                return onOrderSelect;
            }

            protected set
            {
                onOrderSelect = value;
            }
        }
    }
    /// <summary>
    /// Passed to BeforeSaving with the field values about to be saved and flags for first, one-pass
    /// and manual saves.
    /// </summary>
    public class DataSaveArgs : EventArgs
    {
        /// <summary>
        /// 字段值
        /// </summary>
        public Dictionary<string, object> Dic { get; set; }
        /// <summary>
        /// 订单号
        /// </summary>
        public string SN { get; set; }

        /// <summary>
        /// 是否第一次保存
        /// </summary>
        public bool IsFirst { get; set; }
        /// <summary>
        /// 一次过磅
        /// </summary>
        public bool IsOneTime { get; set; }
        /// <summary>
        /// 手动离开
        /// </summary>
        public bool IsManual { get; set; }
    }
    /// <summary>
    /// Pairs a report name with the table that fills it.
    /// </summary>
    public class PrintList
    {
        public string reportName { get; set; }
        public DataTable dt { get; set; }
    }
    /// <summary>
    /// Returned by AfterSaved; adds the print-on-leave and green-light flags to the usual response
    /// fields.
    /// </summary>
    public class SavedResponse : CustomizeResponse
    {
        /// <summary>
        /// 离场时打印磅单
        /// </summary>
        public bool PrintReport { get; set; }
        /// <summary>
        /// 绿灯
        /// </summary>
        public bool TurnGreenLight { get; set; } = false;
    }
    /// <summary>
    /// Passed to BeforeWeighing, where Direction 0 means entering and 1 means leaving.
    /// </summary>
    public class WeighEventArgs : EventArgs
    {
        /// <summary>
        /// 车号
        /// </summary>
        public string CarNumber { get; set; }
        /// <summary>
        /// 出入场方向（值为0 入场 1 出场）
        /// </summary>
        public int Direction { get; set; }
        public bool IsFirst { get; set; }
        /// <summary>
        /// Alias of IsFirst; both names read and write the same value.
        /// </summary>
        public bool IsFirstWeight { get => IsFirst; set => IsFirst = value; }
    }
}
namespace JalleLix
{
    public class JsonToObject
    {
        /// <summary>
        /// Holds a code, message and payload read from a JSON reply; data is typed object, so
        /// callers must convert it to the shape they expect.
        /// </summary>
        public class Result
        {
            /// <summary>
            /// 状态码
            /// </summary>
            public int code { get; set; }
            /// <summary>
            /// 返回数据
            /// </summary>
            public object data { get; set; }
            /// <summary>
            /// 返回消息
            /// </summary>
            public string msg { get; set; }
        }
    }
}
