/*
 * WCF contract for importing weighbridge bills into NC, with synchronous and Task-based forms of
 * one operation.
 */
using System.ServiceModel;
using System.Threading.Tasks;

namespace Customize.elronex
{
    /// <summary>
    /// NC 过磅单导入服务契约（WSDL 未随源码提供，按生成的 ImportPONCDataPortTypeClient 代理写出）。
    /// </summary>
    [ServiceContract(Namespace = "http://webservice.itf.bs.nc/ImportPONCData", ConfigurationName = "ImportPONCDataPortType")]
    public interface ImportPONCDataPortType
    {
        /// <summary>
        /// Both forms share one SOAP action, so WCF treats them as a single operation; ReplyAction
        /// "*" accepts any reply action.
        /// </summary>
        [OperationContract(Action = "urn:insertWbriDgeWeighBill", ReplyAction = "*")]
        insertWbriDgeWeighBillResponse insertWbriDgeWeighBill(insertWbriDgeWeighBillRequest request);

        [OperationContract(Action = "urn:insertWbriDgeWeighBill", ReplyAction = "*")]
        Task<insertWbriDgeWeighBillResponse> insertWbriDgeWeighBillAsync(insertWbriDgeWeighBillRequest request);
    }
}
