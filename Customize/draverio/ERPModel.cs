using System.Collections.Generic;

namespace Customize.draverio
{
    /// <summary>
    /// Nested shapes for the ERP purchase receipt notice query; property names stay lowercase to
    /// match the service's field names.
    /// </summary>
    public class ERPModel
    {

        /// <summary>
        /// 采购入库通知单
        /// </summary>
        public class DeliveryNotice
        {
            /// <summary>
            /// 单据编号
            /// </summary>
            public string billno { get; set; }

            /// <summary>
            /// 发货日期
            /// </summary>
            public string bizdate { get; set; }

            /// <summary>
            /// 发运单号	
            /// </summary>
            public string fjd_yhdd_billno { get; set; }


            /// <summary>
            /// 下游单据类型
            /// </summary>
            public string billtype_name { get; set; }

            /// <summary>
            /// 运输方式	
            /// </summary>
            public string fjd_ysfs_name { get; set; }

            /// <summary>
            /// 创建人	
            /// </summary>
            public string creator_name { get; set; }

            /// <summary>
            /// 装货车牌(是)	
            /// </summary>
            public string fjd_fheadselfs0280 { get; set; }


            /// <summary>
            /// 供应商	(供应商名称)
            /// </summary>
            public string customer_name { get; set; }


            /// <summary>
            /// 单据体等
            /// </summary>
            public List<BillEntry> billentry { get; set; }
        }

        /// <summary>
        /// One detail line of a notice. The decimal fields hold 0 when the service leaves them out.
        /// </summary>
        public class BillEntry
        {
            /// <summary>
            /// 物料相关
            /// </summary>
            public Auxpty auxpty { get; set; }

            /// <summary>
            /// 入库总量(发货数量)	
            /// </summary>
            public decimal qty { get; set; }

            /// <summary>
            /// 预计过磅重量	
            /// </summary>
            public decimal fjd_fentryselfs0254 { get; set; }

            /// <summary>
            /// 含税单价
            /// </summary>
            public decimal priceandtax { get; set; }

            /// <summary>
            /// 含税金额
            /// </summary>
            public decimal amountandtax { get; set; }

            /// <summary>
            /// 商品明细码	
            /// </summary>
            public string fjd_item_combine_number { get; set; }


            /// <summary>
            /// 商品明细码名称
            /// </summary>
            public string fjd_item_combine_name { get; set; }


            /// <summary>
            /// 物料编码	
            /// </summary>
            public string material_number { get; set; }


            /// <summary>
            /// Material name, shown next to material_number.
            /// </summary>
            public string material_name { get; set; }


            /// <summary>
            /// 物料型号ID	
            /// </summary>
            public string material_masterid_modelnum { get; set; }


        }

        /// <summary>
        /// Special material attributes. The Chinese property names must match the keys sent by the
        /// service, so renaming them stops those values from being filled.
        /// </summary>
        public class Auxpty
        {

            /// <summary>
            /// 特殊物料属性ID
            /// </summary>
            public string id { get; set; }


            /// <summary>
            /// 包材颜色
            /// </summary>
            public AuxptyItem 包材颜色 { get; set; }


            /// <summary>
            /// 贸易方式
            /// </summary>
            public AuxptyItem 贸易方式 { get; set; }


            /// <summary>
            /// 配方
            /// </summary>
            public AuxptyItem 配方 { get; set; }
        }

        /// <summary>
        /// Code, name and ID of a single attribute value.
        /// </summary>
        public class AuxptyItem
        {
            /// <summary>
            /// 编码
            /// </summary>
            public string number { get; set; }


            /// <summary>
            /// 名称
            /// </summary>
            public string name { get; set; }


            /// <summary>
            /// ID
            /// </summary>
            public string id { get; set; }

        }


        /// <summary>
        /// 查询采购入库通知单请求
        /// </summary>
        public class DeliveryNoticeQueryRequest
        {
            /// <summary>
            /// data is created up front so callers can add bill numbers straight away without a
            /// null check. pageSize stays 0 unless it is set.
            /// </summary>
            public DeliveryNoticeQueryRequest()
            {
                data = new QueryData();
            }

            /// <summary>
            /// 查询条件
            /// </summary>
            public QueryData data { get; set; }

            /// <summary>
            /// 获取数量
            /// </summary>
            public int pageSize { get; set; }
        }


        /// <summary>
        /// 查询条件
        /// </summary>
        public class QueryData
        {

            /// <summary>
            /// Starts with an empty list, so a request with no bill numbers added is sent with an
            /// empty list rather than null.
            /// </summary>
            public QueryData()
            {
                billno = new List<string>();
            }


            /// <summary>
            /// 查询单号集合
            /// </summary>
            public List<string> billno { get; set; }

        }


        /// <summary>
        /// 查询采购入库通知单响应
        /// </summary>
        public class DeliveryNoticeQueryResponse
        {
            /// <summary>
            /// 查询结果集
            /// </summary>
            public ResponseData data { get; set; }

            /// <summary>
            /// 错误代码
            /// </summary>
            public string errorCode { get; set; }

            /// <summary>
            /// 消息
            /// </summary>
            public string message { get; set; }

            /// <summary>
            /// 是否成功
            /// </summary>
            public bool status { get; set; }


            /// <summary>
            /// Both checks are needed: status true with errorCode "1" is a failure, and so is a
            /// null errorCode. Only the exact string "0" counts as success.
            /// </summary>
            public bool IsSuccess { get => status && errorCode == "0"; }
        }

        /// <summary>
        /// Paging details of the result. rows can be null or empty even when the call succeeds, so
        /// check it before reading.
        /// </summary>
        public class ResponseData
        {
            //筛选条件- 单号
            public string filter { get; set; }

            /// <summary>
            /// True when no further page is left to fetch.
            /// </summary>
            public bool lastPage { get; set; }

            public int pageNo { get; set; }

            public int pageSize { get; set; }

            /// <summary>
            /// Total number of matches over all pages, not the count in rows.
            /// </summary>
            public int totalCount { get; set; }

            /// <summary>
            /// 采购入库通知单实体
            /// </summary>
            public List<DeliveryNotice> rows { get; set; }
        }
    }
}
