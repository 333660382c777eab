using System;
using System.Collections.Generic;

namespace Weighing.Entity
{
    /// <summary>A ticket to be paid by scanned code (WeightPaymentBLL.CodePayment).</summary>
    public class WeightPaymentModel
    {
        public string serial_number { get; set; }
        /// <summary>Unit price.</summary>
        public decimal price { get; set; }
        /// <summary>Weight charged.</summary>
        public decimal weight { get; set; }
        /// <summary>Amount to pay.</summary>
        public decimal amount { get; set; }
        /// <summary>The payment code the customer showed (scanned).</summary>
        public string paymentCode { get; set; }
    }

    /// <summary>One customer's totals between two period closings (BalanceBLL.TotalBalance).</summary>
    public class BalanceModel
    {
        public string custName { get; set; }
        public string custNumber { get; set; }
        /// <summary>Recharged in the period.</summary>
        public decimal rechange { get; set; }
        /// <summary>Sold in the period.</summary>
        public decimal sale { get; set; }
    }

    /// <summary>One text area of an LED screen step (stored as JSON in Device_Led.F_StepNConfig).</summary>
    public class AreaModel
    {
        public int AreaId { get; set; }
        public int FontSize { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int PointX { get; set; }
        public int PointY { get; set; }
        public string AreaText { get; set; }
    }

    /// <summary>One goods line of a split ticket (weight_informationBLL.SaveSplitBill).</summary>
    public class GoodsModel
    {
        /// <summary>Serial number of the ticket.</summary>
        public string sn { get; set; }
        public string name { get; set; }
        public string model { get; set; }
        public string packing_note { get; set; }
        public string price { get; set; }
        public string driver { get; set; }
        public string driving_tel { get; set; }
    }

    /// <summary>A card to register (PresetInfoBLL.SaveCardInfo).</summary>
    public class CardModel
    {
        public string CardId { get; set; }
        public string CardNo { get; set; }
        public string Name { get; set; }
    }

    /// <summary>A vehicle file row as listed for selection (PresetInfoBLL.GetCarFileViewList).</summary>
    public class CarFileViewModel
    {
        public string CarNumber { get; set; }
        public string Variety { get; set; }
        public string ConfigParam { get; set; }
    }

    /// <summary>The program's printer choice (from the options; not System.Drawing's printer settings).</summary>
    public class PrinterSettings
    {
        public bool WeighingRoomNoPrint { get; set; }
        public bool IsMultiplePrinter { get; set; }
        public string WeighingRoomPrinter { get; set; }
        public string WeighingRoomPrinter2 { get; set; }
        public string WeighingRoomRpt { get; set; }
        public string Direction1Printer { get; set; }
        public string Direction1Rpt { get; set; }
        public string Direction2Printer { get; set; }
        public string Direction2Rpt { get; set; }
        public Weighing.MorePrinterMode EnabledMode { get; set; }
    }

    /// <summary>The material a loading plan gives the truck (car_planBLL.GetCarStorage).</summary>
    public class LoadingCarModel
    {
        public string carNumber { get; set; }
        public string consignee { get; set; }
        public string tankNumber { get; set; }
        public string materialName { get; set; }
        /// <summary>The amount to load.</summary>
        public decimal setLoadsNumber { get; set; }
        public string jobPlanNumber { get; set; }
        public string driverName { get; set; }
        public string driverNumber { get; set; }
        public string status { get; set; }
        public string remarks { get; set; }
    }

    /// <summary>The weights of a ticket as the loading query returns them (weight_informationBLL.GetLoadingData).</summary>
    public class LoadingDataModel
    {
        public decimal? grossWeight { get; set; }
        public decimal? tareWeight { get; set; }
        public decimal? netWeight { get; set; }
        public DateTime grossWeightTime { get; set; }
        public DateTime tareWeightTime { get; set; }
        public string status { get; set; }
    }

    /// <summary>An alarm to store as a warning record (WaringBll.Insert).</summary>
    public class WaringModel
    {
        public string Serial_number { get; set; }
        public string CarNumber { get; set; }
        public decimal? Weight { get; set; }
        /// <summary>Name of the weighbridge (gate).</summary>
        public string GateName { get; set; }
        public AlarmTypeEnum AlarmTypeName { get; set; }
        public ExceptionTypeEnum ExceptionType { get; set; }
        public string AlarmContent { get; set; }
    }

    /// <summary>
    /// The free memo columns memo1..memo40 shared by the ticket and plan records
    /// (weight_information, car_plan); code reads them through a cast to MemoModel.
    /// </summary>
    public class MemoModel : BaseEntity
    {
        public string memo1 { get; set; }

        public string memo2 { get; set; }

        public string memo3 { get; set; }

        public string memo4 { get; set; }

        public string memo5 { get; set; }

        public string memo6 { get; set; }

        public string memo7 { get; set; }

        public string memo8 { get; set; }

        public string memo9 { get; set; }

        public string memo10 { get; set; }

        public string memo11 { get; set; }

        public string memo12 { get; set; }

        public string memo13 { get; set; }

        public string memo14 { get; set; }

        public string memo15 { get; set; }

        public string memo16 { get; set; }

        public string memo17 { get; set; }

        public string memo18 { get; set; }

        public string memo19 { get; set; }

        public string memo20 { get; set; }

        public string memo21 { get; set; }

        public string memo22 { get; set; }

        public string memo23 { get; set; }

        public string memo24 { get; set; }

        public string memo25 { get; set; }

        public string memo26 { get; set; }

        public string memo27 { get; set; }

        public string memo28 { get; set; }

        public string memo29 { get; set; }

        public string memo30 { get; set; }

        public string memo31 { get; set; }

        public string memo32 { get; set; }

        public string memo33 { get; set; }

        public string memo34 { get; set; }

        public string memo35 { get; set; }

        public string memo36 { get; set; }

        public string memo37 { get; set; }

        public string memo38 { get; set; }

        public string memo39 { get; set; }

        public string memo40 { get; set; }
    }

    /// <summary>A goods row with its price (GoodsPriceBLL.GetByName, PresetInfoBLL.GetGoodsList).</summary>
    public class GoodsPriceModel
    {
        public int Id { get; set; }
        public string goodsName { get; set; }
        public string goodsType { get; set; }
        public string spec { get; set; }
        public string grade { get; set; }
        /// <summary>Base unit price.</summary>
        public decimal Price { get; set; }
        /// <summary>Price per tier (1..8).</summary>
        public Dictionary<int, decimal> PriceLevels { get; set; }
    }

    /// <summary>Customer constants.</summary>
    public static class CustConst
    {
        /// <summary>Marker in a customer's payment mode for advance payment (预付).</summary>
        public const string ADV_BACK = "预付";
    }

    /// <summary>State of a device as reported to the platform (NORMAL, ABNORMAL, FAULT).</summary>
    public enum DeviceStatusEnum
    {
        NORMAL = 0,
        ABNORMAL = 1,
        FAULT = 2
    }

    /// <summary>The PLC action a named command triggers; the actions come from the PLC settings.</summary>
    public enum PlcControlTypeEnum
    {
    }
}

namespace Weighing
{
    /// <summary>Which printers print the ticket (option MorePrinterMode).</summary>
    public enum MorePrinterMode
    {
        /// <summary>The weighing-room printer.</summary>
        WeighingRoom = 0,
        /// <summary>The printer of the direction the truck leaves by.</summary>
        Direction = 1,
        /// <summary>Both.</summary>
        Both = 2
    }

    /// <summary>Date formats of the preset data.</summary>
    public static class ComConvert
    {
        /// <summary>The 19-character date-time format yyyy-MM-dd HH:mm:ss.</summary>
        public const string ConstDateFormat19 = "yyyy-MM-dd HH:mm:ss";
    }

    /// <summary>Extension forms of the EnumHelper look-ups.</summary>
    public static class EnumExt
    {
        /// <summary>The [Description] text of the value, or its name.</summary>
        public static string GetDescription(this Enum value) => EnumHelper.GetDescription(value);

        /// <summary>The member of T with this name.</summary>
        public static T GetEnumModel<T>(this string name) => EnumHelper.GetEnumModel<T>(name);
    }

    /// <summary>A picture of a car plan (name and download address).</summary>
    public class ImageModel
    {
        public string filename { get; set; }
        public string url { get; set; }
    }
}
