using ALVIMEX.Devices;

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Weighing.Entity;

namespace Weighing
{
    /// <summary>
    /// Contract for the main weighing window. Because it extends IDataForm, every implementer must
    /// also supply the named-field accessors and SetPoundType. The weight getters take a scale
    /// index and return a nullable float, so callers must check for null before using a reading.
    /// The string LedDisplay overload defaults the second to fourth lines to empty strings and the
    /// delay to 0, so a one-line call is valid. Gate and light methods take one flag per device, so
    /// both devices can be switched in a single call.
    /// </summary>
    public interface IMain : IDataForm
    {
        /// <summary>
        /// Gets or sets a value indicating whether itrafficlight wait is running
        /// </summary>
        bool Itrafficlightopen1 { get; set; }

        /// <summary>
        /// Gets value of LedShowColorType
        /// </summary>
        LedShowColorType ILedShowColorType { get; set; }

        /// <summary>
        /// The reset.
        /// </summary>
        void Reset();

        /// <summary>
        /// The snap by usb camera.
        /// </summary>
        /// <param name="suffix">
        /// The suffix.
        /// </param>
        void SnapByUsbCamera(string suffix);

        /// <summary>
        /// The led display.
        /// </summary>
        /// <param name="lines">
        /// The lines.
        /// </param>
        /// <param name="color">
        /// The color.
        /// </param>
        void LedDisplayLines(IEnumerable<string> lines, LEDColor color);

        /// <summary>
        /// Variant of LedDisplayLines that takes a LedShowColorType on each call. ILedShowColorType
        /// keeps a single value on the window instead.
        /// </summary>
        void LedDisplayLines2(IEnumerable<string> lines, LEDColor color, LedShowColorType ledShowColorType); // 测试屏障led显示颜色

        /// <summary>
        /// The control process gate.
        /// </summary>
        /// <param name="step">
        /// The step.
        /// </param>
        /// <param name="dir">
        /// The dir.
        /// </param>
        void ControlProcessGate(int step, int dir);

        /// <summary>
        /// Gets the step.
        /// </summary>
        int Step { get; }

        /// <summary>
        /// The 获取稳定重量.
        /// </summary>
        /// <param name="index">
        /// The index.
        /// </param>
        /// <returns>
        /// The <see cref="Nullable{T}"/>.
        /// </returns>
        float? GetStableWeight(int index);

        /// <summary>
        /// The get picture.
        /// </summary>
        /// <param name="carNumber">
        /// The car number.
        /// </param>
        /// <param name="sn">
        /// The sn.
        /// </param>
        /// <param name="isGross">
        /// The is gross.
        /// </param>
        /// <param name="first">
        /// The first.
        /// </param>
        /// <param name="tempTicks">
        /// The temp ticks.
        /// </param>
        void GetPicture(string carNumber, string sn, bool isGross, bool first, string tempTicks);

        /// <summary>
        /// The 获取当前重量.
        /// </summary>
        /// <param name="index">
        /// The index.
        /// </param>
        /// <returns>
        /// The <see cref="Nullable{T}"/>.
        /// </returns>
        float? GetCurrentWeight(int index);

        /// <summary>
        /// The 获取最近稳定重量信息.
        /// </summary>
        /// <param name="index">
        /// The index.
        /// </param>
        /// <returns>
        /// The <see cref="StableWeightInfo"/>.
        /// </returns>
        StableWeightInfo GetStableWeightInfo(int index);

        /// <summary>
        /// The capture by weighbridge.
        /// </summary>
        /// <param name="weighbridgeNum">
        /// The weighbridge num.
        /// </param>
        /// <param name="serialNumber">
        /// The serial number.
        /// </param>
        /// <returns>
        /// The <see cref="byte[]"/>.
        /// </returns>
        byte[] CaptureByWeighbridge(int weighbridgeNum, string serialNumber, string carNumber);

        /// <summary>
        /// 当红绿灯开启时,是否只能通过Save按钮保存数据
        /// </summary>
        bool OnceSaveClickChance { get; set; }

        /// <summary>
        /// 未设备设置区域限制,有超重提醒
        /// </summary>
        bool IsSkipBrasaLorBigScaleSavingCheck { get; set; }

        /// <summary>
        /// The 车辆信息1是否为报警时间段
        /// </summary>
        bool CheckCarInfo1_IsAlaremArea { get; set; }

        /// <summary>
        /// The save click counter.
        /// </summary>
        int SaveClickCounter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is gate open delay.
        /// </summary>
        bool IsGateOpenDelay { get; set; }

        /// <summary>
        /// Gets or sets the plc signal in.
        /// </summary>
        DeviceDeltaPlcIn PlcSignalIn { get; set; }

        /// <summary>
        /// Gets or sets the plc signal out.
        /// </summary>
        DeviceDeltaPlcOut PlcSignalOut { get; set; }

        /// <summary>
        /// Gets the card writer.
        /// </summary>
        RFIDReader CardWriter { get; }

        /// <summary>
        /// The refresh field box.
        /// </summary>
        void RefreshFieldBox();

        /// <summary>
        /// The 刷新订单列表.
        /// </summary>
        void RefreshGridData();

        /// <summary>
        /// The set process status.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        void SetProcessStatus(string name, bool value);

        /// <summary>
        /// The 纠正车牌.
        /// </summary>
        /// <param name="newPlate">
        /// The new plate.
        /// </param>
        void CorrectPlate(string newPlate);

        /// <summary>
        /// The 检测否存在某字段.
        /// </summary>
        /// <param name="field">
        /// The field.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        bool FieldExists(string field);

        /// <summary>
        /// The 获取字段控件.
        /// </summary>
        /// <param name="field">
        /// The field.
        /// </param>
        /// <returns>
        /// The <see cref="ComboBox"/>.
        /// </returns>
        ComboBox GetFieldControl(string field);

        /// <summary>
        /// The 执行称重.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        bool Wighing();

        /// <summary>
        /// The manual saving.
        /// </summary>
        void ManualSaving();

        /// <summary>
        /// The trigger id card reading.
        /// </summary>
        /// <param name="isIdCard">
        /// The is id card.
        /// </param>
        void TriggerIdCardReading(bool isIdCard);

        /// <summary>
        /// Gets or sets a value indicating whether 锁定自动称重.
        /// </summary>
        bool IsAutoWeighing { get; set; }

        /// <summary>
        /// Gets or sets the job.
        /// </summary>
        JobModel Job { get; set; }

        /// <summary>
        /// Gets the weight reading.
        /// </summary>
        double BridgeWeight { get; }

        /// <summary>
        /// Gets the unit.
        /// </summary>
        string BridgeUnit { get; }

        /// <summary>
        /// The show process message.
        /// </summary>
        /// <param name="msg">
        /// The msg.
        /// </param>
        /// <param name="isModal">
        /// The is modal.
        /// </param>
        void ShowProcessMsg(string msg, bool isModal);

        /// <summary>
        /// The hide process message.
        /// </summary>
        void HideProcessMsg();

        /// <summary>
        /// The 显示字段预设表窗体.
        /// </summary> 
        /// <param name="tableName">
        /// The table name.
        /// </param>
        void ShowPresetTable(string tableName);

        /// <summary>
        /// The led display.
        /// </summary>
        /// <param name="text1">
        /// The text 1.
        /// </param>
        /// <param name="text2">
        /// The text 2.
        /// </param>
        /// <param name="text3">
        /// The text 3.
        /// </param>
        /// <param name="text4">
        /// The text 4.
        /// </param>
        /// <param name="delay">
        /// The delay.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        bool LedDisplay(string text1, string text2 = "", string text3 = "", string text4 = "", int delay = 0);

        /// <summary>
        /// The led display.
        /// </summary>
        /// <param name="list">
        /// The list.
        /// </param>
        /// <param name="delay">
        /// The delay.
        /// </param>
        void LedDisplay(IEnumerable<string> list, int delay = 0);

        /// <summary>
        /// The show msg.
        /// </summary>
        /// <param name="msg">
        /// The msg.
        /// </param>
        void ShowMsg(string msg);

        /// <summary>
        /// The led speak.
        /// </summary>
        /// <param name="msg">
        /// The msg.
        /// </param>
        void LedSpeak(string msg);

        /// <summary>
        /// The speak.
        /// </summary>
        /// <param name="msg">
        /// The msg.
        /// </param>
        void Speak(string msg);

        /// <summary>
        /// The turn green light.
        /// </summary>
        /// <param name="turnLight1Green">
        ///     The turn light 1 green.
        /// </param>
        /// <param name="turnLigth2Green">
        ///     The turn light 2 green.
        /// </param>
        void TurnGreenLight(bool turnLight1Green, bool turnLigth2Green);


        /// <summary>
        /// The open gate.
        /// </summary>
        /// <param name="openGate1">
        ///     The open gate 1.
        /// </param>
        /// <param name="openGate2">
        ///     The open gate 2.
        /// </param>
        void OpenGate(bool openGate1, bool openGate2);

        /// <summary>
        /// 值选项配置
        /// </summary>
        /// <param name="table"></param>
        void ShowFieldOptionSetting(string table);
        /// <summary>
        /// 输出Excel
        /// </summary>
        void ToExcel(DataGridView dgv);
    }
}
