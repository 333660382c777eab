/*
 * After gross weighing, marks a vehicle's current valid plan as used through the shared instance.
 * It logs either the missing plan or the update, together with the weighman and serial number.
 */
using Weighing;
using Weighing.BLL;

namespace Customize.jaldaro
{
    /// <summary>
    /// 业务卡（二维码对应的车辆计划）使用登记
    /// </summary>
    public class QRCodeBLL
    {
        public static readonly QRCodeBLL Instance = new QRCodeBLL();

        private QRCodeBLL()
        {
        }

        /// <summary>
        /// 毛重保存后，把该车当前有效的计划标为已使用；返回更新的行数（无有效计划时为 0）。
        /// </summary>
        public int SetQRCodeUsed(string carNumber, string weighman, string serialNumber)
        {
            var plan = car_planBLL.Instance.GetValidCarPlanByPlate(carNumber);
            if (plan == null)
            {
                LogHelper.Customize($"扫码称重：{carNumber} 无有效业务卡，单号 {serialNumber}");
                return 0;
            }
            // The returned count comes directly from UpdateUsedState for that plan's id.
            var count = car_planBLL.Instance.UpdateUsedState(plan.id);
            LogHelper.Customize($"扫码称重：{carNumber} 业务卡 {plan.id} 已使用，司磅员 {weighman}，单号 {serialNumber}");
            return count;
        }
    }
}
