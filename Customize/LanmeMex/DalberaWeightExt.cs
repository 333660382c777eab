/*
 * Turns a weighing record into the DalberaWeight upload body. The upload states are defined as
 * weigh.UploadStatusType.
 */
using Weighing;
using Weighing.Entity;

namespace Customize.LanmeMex
{
    /// <summary>
    /// 磅单上传状态（weight_information.uploadZcState）：等待上传的由 ReUpload 再取。
    /// </summary>
    public static class weigh
    {
        /// <summary>
        /// The numeric values are what the upload state column holds, so renumbering them would
        /// change the meaning of stored records.
        /// </summary>
        public enum UploadStatusType
        {
            等待上传 = 0,
            上传成功 = 1,
            上传失败 = 2,
            禁止上传 = 3,
        }
    }

    public static class DalberaWeightExt
    {
        /// <summary>
        /// 称重记录转为磅单上传体：送货单条码取记录的订单号，地磅组织取 DalberaStorageId 设置。
        /// </summary>
        public static DalberaWeight ToDalberaWeight(this weight_informationEntity wi)
        {
            // Null weights become 0 and null text fields become empty strings. car_number,
            // order_serial, serial_number and data_status are copied unchanged.
            return new DalberaWeight
            {
                invOrgId = LanmeMex.Instance.StorageId.ToInt32(),
                deliveryBarcode = wi.order_serial,
                fbillNumber = wi.serial_number,
                netWeight = wi.net_weight ?? 0m,
                truckNum = wi.car_number,
                grossWeight = wi.gross_weight ?? 0m,
                tare = wi.tare_weight ?? 0m,
                grossWeightTime = wi.gross_weight_time ?? string.Empty,
                tareTime = wi.tare_weight_time ?? string.Empty,
                weighstatus = wi.data_status,
                mitemCode = wi.produce_productid ?? string.Empty,
                mitemDesc = wi.specification ?? string.Empty,
                forwardingUnit = wi.consigner ?? string.Empty,
                receivingUnit = wi.consignee ?? string.Empty,
                nameOfGoods = wi.product_name ?? string.Empty
            };
        }
    }
}
