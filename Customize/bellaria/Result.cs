/*
 * Plain data holder for a reply: a response code, its description and an order number, all strings
 * with no checks.
 */
namespace Customize.bellaria {
	public class Result {
		private string _respCode;
		private string _respDesc;
		private string _orderNo;

		public string respCode {
			get { return _respCode; }
			set { _respCode = value; }
		}

		public string respDesc {
			get { return _respDesc; }
			set { _respDesc = value; }
		}

		public string orderNo {
			get { return _orderNo; }
			set { _orderNo = value; }
		}
	}
}
