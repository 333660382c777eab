/*
 * One specification record: id, station, update time and specification name as text, plus integer
 * securityCheck and isDelete flags, held without validation.
 */
namespace Weighing.BLL
{
    public class CloudSpecModel
    {
        private string _id;

        public string id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Backing field for stationId despite the different spelling.
        /// </summary>
        private string _statuionId;

        public string stationId
        {
            get { return _statuionId; }
            set { _statuionId = value; }
        }

        private string _updateTime;

        public string updateTime
        {
            get { return _updateTime; }
            set { _updateTime = value; }
        }

        private string _specification;

        public string specification
        {
            get { return _specification; }
            set { _specification = value; }
        }

        public int securityCheck { get; set; }

        private int _isDelete;

        public int isDelete
        {
            get { return _isDelete; }
            set { _isDelete = value; }
        }
    }
}
