/*
 * Builds the WbData payload that the uploader posts from a stored weighing record, scaling the
 * weights by unit. ToWbData is an extension method that copies the identifiers, times, plate and
 * card number straight across, and reads memo9 to memo17 as the waste type, source area, street,
 * transport firm and plant fields. It never throws: any failure is logged and gives a null result.
 */
using System;
using Weighing;
using Weighing.Entity;
using Weighing.BLL;

namespace Customize.seltelio
{
    /// <summary>
    /// 静态类 Ext 提供了将 weight_informationEntity 对象转换为 WbData 的功能。
    /// </summary>
    public static class Ext
    {
        /// <summary>
        /// 验证并转环到WbData对象
        /// </summary>
        /// <param name="wi">称重数据实体对象</param>
        /// <returns>验证后，上传的数据内容</returns>
        public static WbData ToWbData(this weight_informationEntity wi)
        {
            // Stays null when wi is null or when any step below throws, so callers must handle a
            // null result.
            WbData wb = null;
            try
            {
                if (wi != null)
                {
                    // 设置重量单位系数
                    var unitFactor = (wi.unit1 == "kg") ? 0.001f : 1f;

                    // Each weight falls back from the first or second weighing value to gross or
                    // tare. If both are null, or net_weight is null, .Value throws and the catch
                    // runs. recordDate and recordTime both receive the raw weighing_time string.
                    wb = new WbData()
                    {
                        // 数据id,非空
                        recordID = wi.serial_number,
                        // 过磅日期
                        recordDate = wi.weighing_time,
                        // 过磅时间
                        recordTime = wi.weighing_time,
                        // 车牌号
                        vehicleNo = wi.car_number,
                        // 卡号
                        icNo = wi.card_id,

                        // 进厂重量
                        inplantWeight = (float)(wi.first_weight_value ?? wi.gross_weight).Value * unitFactor,
                        // 出厂重量
                        outplantWeight = (float)(wi.second_weight_value ?? wi.tare_weight).Value * unitFactor,
                        // 现场称重净重
                        garbageNetWeight = (float)wi.net_weight.Value * unitFactor,
                        // 进厂时间
                        inplantTime = wi.first_weighing_time,
                        // 出厂时间
                        outplantTime = wi.second_weighing_time,
                        // 垃圾类型代码
                        garbageType = wi.memo9,

                        // 垃圾源地区代码
                        sourceDistrictCode = wi.memo10,
                        // 垃圾源地区
                        sourceDistrict = wi.memo11,
                        // 垃圾源街道代码
                        sourceStreetCode = wi.memo12,
                        // 垃圾源街道
                        sourceStreet = wi.memo13,

                        // 运输企业代码
                        transportCompanyCode = wi.memo14,
                        // 运输企业
                        transportCompany = wi.memo15,
                        // 处理设施代码
                        plantCode = wi.memo16,
                        // 处理设施名称
                        plantName = wi.memo17
                    };
                }
            }
            catch (Exception ex)
            {
                // The entity is written out as JSON so the failing record can be checked in the
                // log.
                LogHelper.Customize($"转换WbData模型异常：{ex.Message}\n{wi?.ToJson()}");
            }
            return wb;
        }
    }
}
