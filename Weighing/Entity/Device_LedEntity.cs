/*
 * Holds the settings for one LED display: its connection (IP and port, or serial port name and
 * baud rate), panel size, font, colour mode, and three text regions, each paired with a layout
 * string. The class is only data, with attributes that map it to the Device_Led table keyed by
 * F_Id, and it has no logic of its own. A new instance starts with an empty F_Model, a 96 by 48
 * panel and font SimSun at size 12. Every other string starts null, every number starts at zero
 * and every flag starts false.
 */
using System;
using System.Text;
using Weighing.Comm;

namespace Weighing.Entity
{
    /// <summary>
    /// LED屏参数
    /// </summary>
    [Table("Device_Led")]
    [PrimaryKey("F_Id")]
    public class Device_LedEntity : BaseEntity
    {
        #region Model
        /// <summary>
        /// Backing fields for the properties below. None is initialised, so on a new instance the
        /// strings are null and the id and port are 0.
        /// </summary>
        private int _f_id;
        private string _f_scrrenname;
        private bool _f_enable;
        private string _f_ip;
        /// <summary>
        /// Port number for network connections. It stays 0 until set, and nothing here checks its
        /// range.
        /// </summary>
        private int _port;
        private string _f_comname;
        /// <summary>
        /// Baud rate kept as text, so whoever opens the serial port must parse it; null or
        /// non-numeric text is not caught here.
        /// </summary>
        private string _f_baudrate;
        /// <summary>
        /// Each region pairs a text field with a config field. The three pairs are stored apart,
        /// and nothing here requires both members of a pair to be set.
        /// </summary>
        private string _f_step1text;
        private string _f_step1config;
        private string _f_step2text;
        private string _f_step2config;
        private string _f_step3text;
        private string _f_step3config;

        /// <summary>
        /// F_Id
        /// </summary>		
        public int F_Id
        {
            get { return _f_id; }
            // Stored as given with no check; this is the column the PrimaryKey attribute names.
            set { _f_id = value; }
        }
        /// <summary>
        /// F_ScrrenName
        /// </summary>		
        public string F_ScrrenName
        {
            get { return _f_scrrenname; }
            set { _f_scrrenname = value; }
        }
        /// <summary>
        /// Enable flag with no doc comment; it starts false until set.
        /// </summary>
        public bool F_Enable
        {
            get { return _f_enable; }
            set { _f_enable = value; }
        }
        /// <summary>
        /// 型號
        /// </summary>		
        public string F_Model { get; set; } = String.Empty;
        /// <summary>
        /// IP地址
        /// </summary>		
        public string F_IP
        {
            get { return _f_ip; }
            // Stored as given; no address format check is made.
            set { _f_ip = value; }
        }
        /// <summary>
        /// 端口
        /// </summary>		
        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }
        /// <summary>
        /// 串口
        /// </summary>		
        public string F_ComName
        {
            get { return _f_comname; }
            // Serial port name used with F_BaudRate. It and F_IP can both be set, and this class
            // does not choose between them.
            set { _f_comname = value; }
        }
        /// <summary>
        /// 波特率
        /// </summary>		
        public string F_BaudRate
        {
            get { return _f_baudrate; }
            set { _f_baudrate = value; }
        }
        /// <summary>
        /// 宽
        /// </summary>		
        public int F_Width { get; set; } = 96;
        /// <summary>
        /// 高
        /// </summary>		
        public int F_Height { get; set; } = 48;
        /// <summary>
        /// 字体
        /// </summary>		
        public string F_FontName { get; set; } = "SimSun";
        /// <summary>
        /// 字号
        /// </summary>		
        public int F_FontSize { get; set; } = 12;
        /// <summary>
        /// 0-128区域文本
        /// </summary>		
        public string F_Step1Text
        {
            get { return _f_step1text; }
            set { _f_step1text = value; }
        }
        /// <summary>
        /// 0-128区域布局参数
        /// </summary>		
        public string F_Step1Config
        {
            get { return _f_step1config; }
            set { _f_step1config = value; }
        }
        /// <summary>
        /// 128-256区域文本
        /// </summary>		
        public string F_Step2Text
        {
            get { return _f_step2text; }
            set { _f_step2text = value; }
        }
        /// <summary>
        /// 128-256区域布局参数
        /// </summary>		
        public string F_Step2Config
        {
            get { return _f_step2config; }
            set { _f_step2config = value; }
        }
        /// <summary>
        /// 256-384区域文本
        /// </summary>		
        public string F_Step3Text
        {
            get { return _f_step3text; }
            set { _f_step3text = value; }
        }
        /// <summary>
        /// 256-384区域布局参数
        /// </summary>		
        public string F_Step3Config
        {
            get { return _f_step3config; }
            set { _f_step3config = value; }
        }
        /// <summary>
        /// 是否使用自定义模板
        /// </summary>
        public bool IsCustomized { get; set; }

        /// <summary>
        /// 0-单色 1-双色
        /// </summary>
        public int ColorType { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string Encoding { get; set; }

        /// <summary>
        /// 接口类型
        /// </summary>
        public string PortType { get; set; }

        /// <summary>
        /// 文本对齐
        /// </summary>
        public string TextAlign { get; set; }

        /// <summary>
        /// 文字大小
        /// </summary>
        public int WordPoint { get; set; }

        /// <summary>
        /// 是否行灯
        /// </summary>
        public bool IsTrafficLight { get; set; }

        /// <summary>
        /// 区域配置
        /// </summary>
        public string Areas { get; set; }

        /// <summary>
        /// 总行数
        /// </summary>
        public int TotalLines { get; set; }

        #endregion Model


    }
}
