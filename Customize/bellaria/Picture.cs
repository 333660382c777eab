/*
 * Plain data holder for one photo: its type, description and data, all strings. WeighBridge
 * carries a list of these.
 */
namespace Customize.bellaria {
	public class Picture {
		private string _photoType;
		private string _photoDesc;
		private string _photoData;

		public string photoType {
			get { return _photoType; }
			set { _photoType = value; }
		}

		public string photoDesc {
			get { return _photoDesc; }
			set { _photoDesc = value; }
		}

		public string photoData {
			get { return _photoData; }
			set { _photoData = value; }
		}
	}
}
