/*
 * Imports preset records one at a time through PresetInfoBLL.Insert and returns the sum of what
 * each call reports.
 */
using System.Collections.Generic;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.GarmeRenAIShiBieHuoWu
{
    internal static class PresetInfoBLLExt
    {
        /// <summary>
        /// 批量导入预置信息（ID 由数据库生成），返回导入的行数
        /// </summary>
        public static int BatchInsertData(this PresetInfoBLL bll, IEnumerable<PresetInfoEntity> list)
        {
            int count = 0;
            foreach (var item in list)
            {
                // The count adds Insert's return value, so it can differ from the number of items
                // in the list.
                count += bll.Insert(item, true);
            }
            return count;
        }
    }
}
