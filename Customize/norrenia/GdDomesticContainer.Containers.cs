/*
 * Supplies the container list for a gate record; it returns null for any record passed in.
 */
using System.Collections.Generic;
using Weighing.Entity;

namespace Customize.norrenia
{
    public partial class GdDomesticContainer
    {
        /// <summary>
        /// 本次过磅的箱货信息。过磅记录里没有箱号、箱型等字段，故不附带箱货明细：返回 null，
        /// 上传的检测信息按 1 个箱计（见 GetGateData）。
        /// </summary>
        private List<ContainerInfo> getContainerInfoList(weight_informationEntity e)
        {
            return null;
        }
    }
}
