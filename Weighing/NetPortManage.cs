/*
 * Reads every row of the NetPort table through NetPortBLL and turns each into a NetPortModel,
 * returning them in table order; the class keeps no state, so the static method needs no instance.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Weighing.BLL;

namespace Weighing
{
    public class NetPortManage
    {
        public NetPortManage()
        {

        }

        /// <summary>
        /// 获取网口IP地址配置清单
        /// </summary>
        public static List<NetPortModel> GetNetPortList()
        {
            NetPortModel netPort;
            var sql = "select * from NetPort";
            var dt = NetPortBLL.Instance.GetDataTable(sql);
            var lst = new List<NetPortModel>();
            foreach (DataRow dr in dt.Rows)
            {
                netPort = new NetPortModel();
                netPort.Ip = dr.Field<string>("Ip");
                netPort.Enble = dr.Field<bool>("Enable");
                // InOut is read as text through the indexer and converted with the ToInt32
                // extension, not with Field<int>, which would need the column to hold exactly an
                // int.
                netPort.InOut = (dr["InOut"]?.ToString()).ToInt32();
                lst.Add(netPort);
            }
            return lst;
        }
    }


}
