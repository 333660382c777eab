/*
 * Pulls reference lists from a remote HTTP service and stores them locally as preset records.
 * ReUpload starts ReUploadForThis on a background task, which syncs coal types, coal kinds, sale
 * info, sale purposes and contracts in that order. Each sync calls GetData, which uses Post to
 * send the configured access code to ApiDomain plus a fixed path, then parses the reply into a
 * DownloadResponse. Only replies with ok set and a non-null result are turned into
 * PresetInfoEntity lists by ToList and saved through the matching PresetInfoBLL. GetData and
 * ToList log their errors rather than throwing them.
 */
using HslCommunication.Enthernet;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Weighing;
using Weighing.Entity;

namespace Customize.MiveNex
{
    /// <summary>
    /// Reply envelope shared by every list endpoint. A freshly built instance has ok false and
    /// result null, and that is what callers get when the request or parsing fails, so they skip
    /// saving.
    /// </summary>
    public class DownloadResponse<T>
    {
        private bool _ok;

        public bool ok
        {
            get { return _ok; }
            set { _ok = value; }
        }

        private List<T> _result;

        public List<T> result
        {
            get { return _result; }
            set { _result = value; }
        }
    }

    [CustomizeKey("B4C61DAB-74B0-4FD6-A980-3BBE3377F100", "鄂尔多斯能源局物联")]
    public class EnergyDeptIoT_Download : Customizer
    {
        #region Singleton

        /// <summary>
        /// Created lazily by Instance using double-checked locking on _lock. The private
        /// constructor means code outside the class has to go through Instance.
        /// </summary>
        private static EnergyDeptIoT_Download _instance;

        public static EnergyDeptIoT_Download Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                        {
                            _instance = new EnergyDeptIoT_Download();
                        }
                    }
                }
                return _instance;
            }
        }
        private EnergyDeptIoT_Download() { }

        public static readonly Object _lock = new object();

        #endregion

        private readonly Weighing.BLL.weight_informationBLL bll = Weighing.BLL.weight_informationBLL.Instance;

        /// <summary>
        /// Each PresetInfoBLL below is bound to its own preset type, so every downloaded list is
        /// stored under a separate type. ContractProductBLL holds the products nested inside
        /// contracts, which have no endpoint of their own.
        /// </summary>
        private Weighing.BLL.PresetInfoBLL CoalTypeBLL = new Weighing.BLL.PresetInfoBLL(PresetType.DisplayInput10);

        private Weighing.BLL.PresetInfoBLL CoalKindBLL = new Weighing.BLL.PresetInfoBLL(PresetType.DisplayInput11);

        private Weighing.BLL.PresetInfoBLL SaleInfoBLL = new Weighing.BLL.PresetInfoBLL(PresetType.DisplayInput12);

        private Weighing.BLL.PresetInfoBLL SalePurposeBLL = new Weighing.BLL.PresetInfoBLL(PresetType.DisplayInput13);

        private Weighing.BLL.PresetInfoBLL ContractBLL = new Weighing.BLL.PresetInfoBLL(PresetType.DisplayInput14);

        private Weighing.BLL.PresetInfoBLL ContractProductBLL = new Weighing.BLL.PresetInfoBLL(PresetType.DisplayInput15);


        /// <summary>
        /// Sent as AccessCode in every request body. Post sends nothing when either this value or
        /// ApiDomain is blank.
        /// </summary>
        private string _ApiSecrect = "YOUR_API_SECRET";
        [Option("EEDSIoTSecrect")]
        public string ApiSecrect
        {
            get { return _ApiSecrect; }
            set { _ApiSecrect = value; }
        }

        private string _ApiDomain = "https://api.energy-iot.example";
        [Option("EEDSIoTDomain")]
        public string ApiDomain
        {
            get { return _ApiDomain; }
            set { _ApiDomain = value; }
        }

        /// <summary>
        /// Each path begins with a slash and is appended to ApiDomain after the domain's own
        /// slashes are trimmed.
        /// </summary>
        private static readonly string _ApiGetSaleInfo = "/customised/api/sale_info/getSaleInfo";
        public static string ApiGetSaleInfo => _ApiGetSaleInfo;

        private static readonly string _ApiGetCoalType = "/customised/api/coal_type/getCoalType";
        public static string ApiGetCoalType => _ApiGetCoalType;
        private readonly string _ApiGetCoalKind = "/customised/api/coal_kind/getCoalKind";
        public string ApiGetCoalKind => _ApiGetCoalKind;
        private readonly string _ApiGetSalePurpose = "/customised/api/sale_purpose/getSalePurpose";
        public string ApiGetSalePurpose => _ApiGetSalePurpose;
        private readonly string _ApiGetContract = "/customised/api/contract/getContract";
        public string ApiGetContract => _ApiGetContract;

        /// <summary>
        /// Returns an empty string without making a request when the domain or secret is blank.
        /// Otherwise it trims the domain's trailing slashes so that a domain ending in '/' still
        /// gives a single slash before the path. It then posts the JSON body and logs the URL
        /// together with the raw reply.
        /// </summary>
        public string Post(string doc_url)
        {
            string result = string.Empty;

            if (!string.IsNullOrWhiteSpace(this.ApiDomain) && !string.IsNullOrWhiteSpace(this.ApiSecrect))
            {
                string request_url = this.ApiDomain.Trim('/') + doc_url;

                WbData param = new WbData
                {
                    AccessCode = this.ApiSecrect
                };

                string data = Json.ToJson(param, true);

                result = HttpHelper.PostText(request_url, data);

                Weighing.LogHelper.Customize("请求地址：" + request_url + "，返回结果：" + result);
            }

            return result;
        }

        /// <summary>
        /// Returns the default response (ok false, result null) when Post throws or the reply
        /// cannot be parsed, and logs the exception message with the path. An empty string from
        /// Post still passes the null check and goes to the parser.
        /// </summary>
        public DownloadResponse<T> GetData<T>(string doc_url)
        {
            DownloadResponse<T> response = new DownloadResponse<T>();
            try
            {
                var res_str = this.Post(doc_url);
                if (res_str != null)
                {
                    response = Json.ToObject<DownloadResponse<T>>(res_str);
                }
            }
            catch (Exception ex)
            {
                Weighing.LogHelper.Error("URL请求：" + doc_url + "；错误信息：" + ex.Message);
            }

            return response;
        }
        /// <summary>
        /// Codes become Field1 and names become Field2. SaveList is keyed on Field1, so the code
        /// identifies each record.
        /// </summary>
        public void GetCoalType()
        {
            var res = GetData<Coal_Type>(ApiGetCoalType);
            if (res.ok && res.result != null)
            {
                //原煤煤种信息
                List<PresetInfoEntity> list = ToList(res.result, item => new PresetInfoEntity
                {
                    Field1 = item.Code,
                    Field2 = item.Name
                });

                CoalTypeBLL.SaveList(list, "Field1", true);

                Weighing.LogHelper.Customize($"{ApiGetCoalType}数据同步成功");
            }
        }


        /// <summary>
        /// Same mapping and key as GetCoalType, written to the coal kind presets.
        /// </summary>
        public void GetCoalKind()
        {
            var res = GetData<Coal_Kind>(ApiGetCoalKind);
            if (res.ok && res.result != null)
            {
                //煤种信息
                List<PresetInfoEntity> list = ToList(res.result, item => new PresetInfoEntity
                {
                    Field1 = item.Code,
                    Field2 = item.Name
                });

                CoalKindBLL.SaveList(list, "Field1", true);

                Weighing.LogHelper.Customize($"{ApiGetCoalKind}数据同步成功");
            }
        }

        /// <summary>
        /// Same Code/Name mapping keyed on Field1, written to the sale info presets.
        /// </summary>
        public void GetSaleInfo()
        {
            var res = GetData<Sale_Info>(ApiGetSaleInfo);
            if (res.ok && res.result != null)
            {
                List<PresetInfoEntity> list = ToList(res.result, item => new PresetInfoEntity
                {
                    Field1 = item.Code,
                    Field2 = item.Name
                });

                SaleInfoBLL.SaveList(list, "Field1", true);

                Weighing.LogHelper.Customize($"{ApiGetSaleInfo}数据同步成功");
            }
        }

        /// <summary>
        /// Same Code/Name mapping keyed on Field1, written to the sale purpose presets.
        /// </summary>
        public void GetSalePurpose()
        {
            var res = GetData<Sale_Purpose>(ApiGetSalePurpose);
            if (res.ok && res.result != null)
            {
                List<PresetInfoEntity> list = ToList(res.result, item => new PresetInfoEntity
                {
                    Field1 = item.Code,
                    Field2 = item.Name
                });

                SalePurposeBLL.SaveList(list, "Field1", true);

                Weighing.LogHelper.Customize($"{ApiGetSalePurpose}数据同步成功");
            }
        }


        /// <summary>
        /// Unlike the other lists, contracts put Name in Field1 and Code in Field2. Each contract
        /// is saved on its own, keyed by Field16 (its ID), before its products are saved.
        /// </summary>
        public void GetContract()
        {
            var res = GetData<Contract>(ApiGetContract);
            if (res.ok && res.result != null)
            {
                foreach (var contract in res.result)
                {
                    PresetInfoEntity entity = new PresetInfoEntity()
                    {
                        Field1 = contract.Name,
                        Field2 = contract.Code,
                        Field3 = contract.CustomerName,
                        Field4 = contract.StartTime,
                        Field5 = contract.EndTime,
                        Field6 = contract.Tonnage,
                        Field7 = contract.PlanTonnage,
                        Field8 = contract.OrganizationID,
                        Field9 = contract.ContractType,
                        Field10 = contract.TransportWay,
                        Field11 = contract.Disvision,
                        Field12 = contract.DeliveryWay,
                        Field13 = contract.Status,
                        Field14 = contract.CustomerList,
                        Field15 = contract.ProductList,
                        Field16 = contract.ID,
                    };

                    ContractBLL.Save(entity, "Field16", contract.ID ,true);

                    // If Product is null, the foreach in ToList throws. ToList catches and logs
                    // the error, so an empty list is passed to SaveList for that contract.
                    var products = contract.Product;
                    List<PresetInfoEntity> list = ToList(products, item => new PresetInfoEntity
                    {
                        Field1 = item.InquiryNo,
                        Field2 = item.Code,
                        Field3 = item.Name,
                        Field4 = item.Type,
                        Field5 = item.ID, 
                    });

                    // Products are keyed on Field5, which holds their own ID rather than the
                    // contract's, so the same product ID under two contracts resolves to one key.
                    ContractProductBLL.SaveList(list, "Field5", true);
                }

             

                Weighing.LogHelper.Customize($"{ApiGetContract}数据同步成功");
            }
        }

        /// <summary>
        /// Returns at once. The downloads run on a thread-pool task, and any exception they throw
        /// stays on that task.
        /// </summary>
        public override void ReUpload()
        {
            Task.Run(ReUploadForThis);

        }

        /// <summary>
        /// Runs the five syncs one after another on the calling thread, with contracts last.
        /// </summary>
        public void ReUploadForThis()
        {
            GetCoalType();
            GetCoalKind();
            GetSaleInfo();
            GetSalePurpose();
            GetContract();
        }

        /// <summary>
        /// 复杂对象列表转成简单对象列表
        /// </summary>
        /// <typeparam name="TSource">转换数据列表类型</typeparam>
        /// <param name="source">转换数据列表</param>
        /// <param name="converter">转换委托</param>
        /// <returns></returns>
        public List<PresetInfoEntity> ToList<TSource>(List<TSource> source, Func<TSource, PresetInfoEntity> converter)
        {
            // Null items are skipped. If the converter throws part way through, the exception is
            // logged along with the source as JSON, and the entities converted so far are still
            // returned. For example, with no nulls, a failure on the third of five items returns
            // two entities.
            List<PresetInfoEntity> list = new List<PresetInfoEntity>();
            try
            {
                foreach (var item in source)
                {
                    if (item != null)
                    {
                        PresetInfoEntity entity = converter(item);
                        list.Add(entity);
                    }
                }
            }
            catch (Exception ex)
            {
                Weighing.LogHelper.Customize("转换失败" + ex.Message + "，数据：" + (source == null ? "null" : Weighing.Json.ToJson(source, true)));
            }


            return list;
        }

    }
}
