namespace Weighing
{
    /// <summary>
    /// 客户的充值明细类
    /// </summary>
    public class DeductionModel
    {
        /// <summary>
        /// 编码,主键
        /// </summary>
        private int _id;
        /// <summary>
        /// 客户的编号，对应到A表的ftraderid的C表的police_code
        /// </summary>
        private int _consigneeId;
        /// <summary>
        /// 扣款的金额，正数（负数）
        /// </summary>
        private decimal _money;
        /// <summary>
        /// 扣款（充值）的简要说明，如果是抓拍的显示自动抓拍的扣款
        /// </summary>
        private string _content;
        /// <summary>
        /// 扣款（充值）时间
        /// </summary>
        private string _transTime;
        /// <summary>
        /// 0表示未同步，上传成功记录：1；长时间没有下载，清除0和1
        /// </summary>
        private int _isDownload;
        /// <summary>
        /// 交易的类型:标记来源：正常的自动抓拍、手动录取、手动抓拍
        /// </summary>
        private string _tradeType;
        /// <summary>
        /// 交易之前的余额,保留为处理退款使用
        /// </summary>
        private decimal _preTransactionBalance;
        /// <summary>
        /// 收入：人工的充值数额；支出：系统扣款的，留给充值或扣款才能用。换台电脑维持上一台余额，如果是同一时刻只能有一台电脑进行充值。
        /// </summary>
        private decimal _income;
        /// <summary>
        /// 流水号的编码,字母+数字，例如：A210001
        /// </summary>
        private string _serialNumber;
        /// <summary>
        /// 备注，暂不使用
        /// </summary>
        private string _remark;

        /// <summary>
        /// 编码,主键
        /// </summary>
        public int id { get => _id; set => _id = value; }
        /// <summary>
        /// 客户的编号，对应到A表的ftraderid的C表的police_code
        /// </summary>
        public int consigneeId { get => _consigneeId; set => _consigneeId = value; }
        /// <summary>
        /// 扣款的金额，正数（负数）
        /// </summary>
        public decimal money { get => _money; set => _money = value; }
        /// <summary>
        /// 扣款（充值）的简要说明，如果是抓拍的显示自动抓拍的扣款
        /// </summary>
        public string content { get => _content; set => _content = value; }
        /// <summary>
        /// 扣款（充值）时间
        /// </summary>
        public string transTime { get => _transTime; set => _transTime = value; }
        /// <summary>
        /// 0表示未同步，上传成功记录：1；长时间没有下载，清除0和1
        /// </summary>
        public int isDownload { get => _isDownload; set => _isDownload = value; }

        /// <summary>
        /// tradeType
        /// </summary>
        public string tradeType { get => _tradeType; set => _tradeType = value; }
        /// <summary>
        /// preTransactionBalance
        /// </summary>
        public decimal preTransactionBalance { get => _preTransactionBalance; set => _preTransactionBalance = value; }
        /// <summary>
        /// income
        /// </summary>
        public decimal income { get => _income; set => _income = value; }

        /// <summary>
        /// serialNumber
        /// </summary>
        public string serialNumber { get => _serialNumber; set => _serialNumber = value; }
        /// <summary>
        /// remark
        /// </summary>
        public string remark { get => _remark; set => _remark = value; }
    }
}
