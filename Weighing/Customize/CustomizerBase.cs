using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;
using Customize;

namespace Weighing
{
    /// <summary>
    /// Hook set of the newer plug-in classes. The host loads and drives a Customize.Customizer, so
    /// this class maps the host's hooks onto the CustomizerBase ones:
    /// AfterSaved → ProcessAfterSaving, BeforeSaving → BeforeSavingInProcess,
    /// AfterNewPlate → ProcessAfterNewPlate, AfterCardReceived → ProcessAfterNewCard,
    /// Buttons → MainButtons, AfterEdited → AfterWeighDataEdited,
    /// BeforeCarPlanMatch → DataProcessBeforCarPlanMatch, AfterWeighing(w) → AfterWeighing(w, dic).
    /// ReUpload, Reset, BeforeWeighing, OnQRCodeReceived, CheckCarPlanHandler, IsOpenGateAfterSaved,
    /// SettingForm, OnTimer and Dispose are the host's own. InitUI, GridMenus, AfterWeighDataDeleted,
    /// AfterWeighDataObsoleted, StepChangeHandler and FieldTextChangeHandler have no host counterpart:
    /// the host calls them when its customizer is a CustomizerBase.
    /// </summary>
    public abstract class CustomizerBase : global::Customize.Customizer
    {
        /// <summary>
        /// 系统配置（SysOptions.Instance）; OptionsHelper skips a property of this name.
        /// </summary>
        public SysOptions Options => SysOptions.Instance;

        /// <summary>
        /// 定制名称（CustomizeKey 的 Name）
        /// </summary>
        protected string CustomizerName => GetType().GetCustomAttribute<CustomizeKeyAttribute>()?.Name ?? GetType().Name;

        /// <summary>
        /// 定制标识（CustomizeKey 的 Key）
        /// </summary>
        protected string CustomizerKey => GetType().GetCustomAttribute<CustomizeKeyAttribute>()?.Key ?? string.Empty;

        /// <summary>
        /// 定时补偿间隔（秒），即 TimerInterval
        /// </summary>
        public int UploadInterval
        {
            get => TimerInterval;
            set => TimerInterval = value;
        }

        /// <summary>
        /// 保存本定制的 [Option] 配置，返回写入的行数
        /// </summary>
        public int SaveDBOptions()
        {
            return OptionsHelper.Save(this);
        }

        protected void TraceLog(string msg)
        {
            LogHelper.Customize($"[{CustomizerName}]{msg}");
        }

        protected void ErrorLog(string msg)
        {
            LogHelper.CustomizeError($"[{CustomizerName}]{msg}");
        }

        protected int SetZcUploadState(string sn, ThirdUploadState state)
        {
            return SetZcUploadState(sn, (int)state);
        }

        #region CustomizerBase hooks
        /// <summary>
        /// 初始化界面（主窗口加载后调用）; false when the current weighing mode is not supported.
        /// </summary>
        public virtual bool InitUI()
        {
            return true;
        }

        /// <summary>
        /// 主界面按钮
        /// </summary>
        public virtual IEnumerable<Button> MainButtons => null;

        /// <summary>
        /// 数据表格右键菜单
        /// </summary>
        public virtual IEnumerable<ToolStripMenuItem> GridMenus => null;

        public virtual CustomizeSavedResponse ProcessAfterSaving(string serialNumber)
        {
            return null;
        }

        public virtual CustomizeResponse BeforeSavingInProcess(WeighDataSaveEventArgs args)
        {
            return null;
        }

        public virtual CustomizePlateResponse ProcessAfterNewPlate(string plate)
        {
            return null;
        }

        public virtual CustomizePlateResponse ProcessAfterNewCard(string cardId)
        {
            return null;
        }

        public virtual void AfterWeighing(double weight, Dictionary<string, string> dic)
        {
        }

        public virtual void AfterWeighDataEdited(string serialNumber)
        {
        }

        public virtual void AfterWeighDataDeleted(string serialNumber)
        {
        }

        public virtual void AfterWeighDataObsoleted(string serialNumber)
        {
        }

        public virtual void DataProcessBeforCarPlanMatch(DataRow dtPlan)
        {
        }

        /// <summary>
        /// 称重步骤变化
        /// </summary>
        public virtual void StepChangeHandler(int bridgeId, ProcessStep oldStep, ProcessStep newStep)
        {
        }

        /// <summary>
        /// 界面字段文本变化
        /// </summary>
        public virtual void FieldTextChangeHandler(string field, string text)
        {
        }
        #endregion

        #region host hooks mapped onto the CustomizerBase ones
        public sealed override SavedResponse AfterSaved(string sn)
        {
            return ProcessAfterSaving(sn);
        }

        public sealed override CustomizeResponse BeforeSaving(DataSaveArgs args)
        {
            return BeforeSavingInProcess(new WeighDataSaveEventArgs
            {
                DataDic = args?.Dic,
                SerialNumber = args?.SN,
                IsFirstWeigh = args?.IsFirst ?? false,
                IsManualWeigh = args?.IsManual ?? false
            });
        }

        public sealed override CustomizePlateResponse AfterNewPlate(PlateInfo pi)
        {
            return ProcessAfterNewPlate(pi?.Plate);
        }

        public sealed override CustomizePlateResponse AfterCardReceived(string cardId)
        {
            return ProcessAfterNewCard(cardId);
        }

        public sealed override IEnumerable<Button> Buttons => MainButtons;

        public sealed override void AfterEdited(string sn)
        {
            AfterWeighDataEdited(sn);
        }

        public sealed override void BeforeCarPlanMatch(DataRow dtPlan)
        {
            DataProcessBeforCarPlanMatch(dtPlan);
        }

        public sealed override void AfterWeighing(double weight)
        {
            AfterWeighing(weight, new Dictionary<string, string>());
        }
        #endregion
    }

    /// <summary>
    /// CustomizerBase.ProcessAfterSaving 的返回值（host: SavedResponse）
    /// </summary>
    public class CustomizeSavedResponse : SavedResponse
    {
    }

    public static class SysOptionsExt
    {
        /// <summary>
        /// 设置一项系统配置并保存
        /// </summary>
        public static int SaveOption<T>(this SysOptions options, Expression<Func<SysOptions, T>> option, T value)
        {
            var p = (option.Body as MemberExpression)?.Member as PropertyInfo;
            if (p == null || !p.CanWrite)
            {
                throw new ArgumentException("not a settable SysOptions property", nameof(option));
            }
            p.SetValue(options, value);
            return options.Save();
        }
    }
}
