/*
 * Holds one network-port entry, an IP address, an on/off flag and an integer InOut value, as
 * NetPortManage fills it from each NetPort row.
 */
namespace Weighing
{
    public class NetPortModel
    {
        private string _Ip;
        public string Ip
        {
            get { return _Ip; }
            set { _Ip = value; }
        }
        private bool _Enble;
        public bool Enble
        {
            get { return _Enble; }
            set { _Enble = value; }
        }
        private int _InOut;
        public int InOut
        {
            get { return _InOut; }
            set { _InOut = value; }
        }

    }
}
