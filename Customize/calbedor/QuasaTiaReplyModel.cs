namespace Customize.calbedor
{
	/// <summary>
	/// 检测结果回复业务类型
	/// </summary>
	public class QuasaTiaReplyModel
	{
		// 车牌号码
		private string _truckNo;
        // 推送时间 毫秒级时间戳
        private long _datumTime;
		// 推送的基础信息ID
		private string _datumId;
		// 推送的基础信息Cmd
		private string _msg;
		// 状态 2表示正常 3表示拒绝
		private string _status;

        /// <summary>
        /// Reply to a detection push; it echoes datumId and msg so the sender can pair it with its
        /// push.
        /// </summary>
        public QuasaTiaReplyModel()
        {
        }

        /// <summary>
        /// 车牌号码
        /// </summary>
        public string truckNo
		{
			get { return _truckNo; }
			set { _truckNo = value; }
		}

        /// <summary>
        /// 推送时间 毫秒级时间戳
        /// </summary>
        public long datumTime
        {
            get { return _datumTime; }
            set { _datumTime = value; }
        }
        /// <summary>
        /// 推送的基础信息ID
        /// </summary>
        public string datumId
		{
			get { return _datumId; }
			set { _datumId = value; }
		}

		/// <summary>
		/// 推送的基础信息Cmd
		/// </summary>
		public string msg
		{
			get { return _msg; }
			set { _msg = value; }
		}
		/// <summary>
		///状态 2表示正常 3表示拒绝
		/// </summary>
		public string status
		{
			// Status is text, with 2 meaning normal and 3 meaning rejected; other values have no
			// meaning listed here.
			get { return _status; }
			set { _status = value; }
		}
	}
}
