/*
 * Exposes the printer configuration kept in SysOptions as one cached PrinterSettings object,
 * through a single Instance created in the static constructor. GetSettings builds the cache lazily
 * by copying each printer option into a new PrinterSettings. UpdateSettings writes a model back
 * into the same SysOptions object, saves it through OptionsHelper.Save and then drops the cache,
 * so the next GetSettings rebuilds from the saved values.
 */
using System;
using ArxOne.MrAdvice.Advice;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.BLL
{
    [Aop]
    public class PrinterSettingsBLL
    {
        private PrinterSettings _printerSettings;
        /// <summary>
        /// This shared SysOptions object is both the source GetSettings reads and the target
        /// UpdateSettings writes to before saving.
        /// </summary>
        private SysOptions options = SysOptions.Instance;
        public static readonly PrinterSettingsBLL Instance;
        static PrinterSettingsBLL()
        {
            Instance = new PrinterSettingsBLL();
        }
        private PrinterSettingsBLL()
        {
        }

        public PrinterSettings GetSettings()
        {
            // The outer null test skips the lock once a cache exists. The inner test stops two
            // threads that both saw null from building it twice.
            if (_printerSettings == null)
            {
                lock (this)
                {
                    if (_printerSettings == null)
                    {
                        try
                        {
                            // MorePrinterMode is stored as an int and cast to the MorePrinterMode
                            // enum here; UpdateSettings casts it back the same way.
                            _printerSettings = new PrinterSettings
                            {
                                WeighingRoomNoPrint = options.WeighingRoomNoPrint,
                                IsMultiplePrinter = options.IsMultiplePrinter,
                                WeighingRoomPrinter = options.WeighingRoomPrinterName,
                                WeighingRoomPrinter2 = options.WeighingRoomPrinterName2,
                                WeighingRoomRpt = options.WeighingRoomRptName,
                                Direction1Printer = options.Direction1PrinterName,
                                Direction1Rpt = options.Direction1RptName,
                                Direction2Printer = options.Direction2PrinterName,
                                Direction2Rpt = options.Direction2RptName,
                                EnabledMode = (MorePrinterMode)options.MorePrinterMode,
                            };
                        }
                        catch (Exception e)
                        {
                            // When the build fails, the cache stays null, so this call returns
                            // null and the next call tries again.
                            LogHelper.Error($"获取打印设置出错:{e.ToString()}");
                        }
                    }
                }
            }
            return _printerSettings;
        }

        public void UpdateSettings(PrinterSettings model)
        {
            options.WeighingRoomPrinterName = model.WeighingRoomPrinter;
            options.WeighingRoomPrinterName2 = model.WeighingRoomPrinter2;
            options.WeighingRoomRptName = model.WeighingRoomRpt;
            options.Direction1PrinterName = model.Direction1Printer;
            options.Direction1RptName = model.Direction1Rpt;
            options.Direction2PrinterName = model.Direction2Printer;
            options.Direction2RptName = model.Direction2Rpt;
            options.MorePrinterMode = (int)model.EnabledMode;
            options.IsMultiplePrinter=model.IsMultiplePrinter;
            options.WeighingRoomNoPrint = model.WeighingRoomNoPrint;
            OptionsHelper.Save(options);
            // The cache is cleared under the same lock that guards the build, so the next
            // GetSettings reads the values just saved. If Save throws, this line is not reached
            // and the old cache is kept.
            lock (this)
            {
                _printerSettings = null;
            }
        }
    }
}
