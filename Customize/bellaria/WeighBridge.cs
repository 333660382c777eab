/*
 * Plain data holder for one weighing record: tractor number, scan result, gross weight, pound
 * number, office code, axle count and a list of Picture items.
 */
using System.Collections.Generic;

namespace Customize.bellaria {
	public class WeighBridge {
		
		private string _tractorNo;
		private string _scanResult;
		private double _grossWeight;
		private string _poundsNo;
		/// <summary>
		/// Office code starts as a fixed default and keeps it unless a caller sets another.
		/// </summary>
		private string _officeCode = "T0155dgsz";
		private int _axleNo = 0;
		/// <summary>
		/// Stays null until assigned, so readers must check for null.
		/// </summary>
		private List<Picture> _orderDetailList;

		

		public string tractorNo {
			get { return _tractorNo; }
			set { _tractorNo = value; }
		}

		public string scanResult {
			get { return _scanResult; }
			set { _scanResult = value; }
		}

		public double grossWeight {
			get { return _grossWeight; }
			set { _grossWeight = value; }
		}

		public string poundsNo {
			get { return _poundsNo; }
			set { _poundsNo = value; }
		}

		public string officeCode {
			get { return _officeCode; }
			set { _officeCode = value; }
		}

		public int axleNo {
			get { return _axleNo; }
			set { _axleNo = value; }
		}

		public List<Picture> orderDetailList {
			get { return _orderDetailList; }
			set { _orderDetailList = value; }
		}

	}
}
