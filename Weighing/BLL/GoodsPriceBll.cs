/*
 * Keeps goods records and their tier prices in step through one shared instance. GetByName reads a
 * goods row from the preset view and attaches a map of tier prices. SaveGoodsByDict splits one
 * form dictionary: non-tier keys go to the goods table first, then the full dictionary goes to
 * InsertGoodsPrice, which finds the goods by name and so needs that row to exist.
 * DeleteGoodsAndPrices removes the goods row before its price rows.
 */
using System.Collections.Generic;
using System.Linq;
using Weighing.Entity;

namespace Weighing.BLL
{
    /// <summary>
    /// Get, Update and Delete from the DataDB base act on price rows, while goods rows go through
    /// presetInfoBLL or db directly.
    /// </summary>
    public class GoodsPriceBLL : DataDB<GoodsPriceEntity>
    {
        private PresetInfoBLL presetInfoBLL = new PresetInfoBLL(PresetType.AllGoods);
        private GoodsPriceBLL()
        {
        }

        #region 单例模式

        /// <summary>
        /// 单例定义
        /// </summary>
        private static GoodsPriceBLL _singleton = null;
        /// <summary>
        /// object
        /// </summary>
        private static readonly object Examine = new object(); //Examine 检验 考试

        /// <summary>
        /// 获取单例对象
        /// </summary>
        /// <returns></returns>
        public static GoodsPriceBLL Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists; the inner check under
                // the lock stops two threads that both saw null from each creating an instance.
                if (_singleton == null)
                {
                    lock (Examine)
                    {
                        if (_singleton == null)
                        {
                            _singleton = new GoodsPriceBLL();
                        }
                    }
                }
                return _singleton;
            }
        }
        #endregion

        public GoodsPriceModel GetByName(string name)
        {
            // An empty name returns null before any query runs.
            if (name.IsEmpty()) return null;
            var model = db.FirstOrDefault<GoodsPriceModel>(S.预设物料视图, name);
            // Levels 1 to 8 all get the row's own Price, so a price of 12.5 gives eight entries of
            // 12.5.
            if (model != null) model.PriceLevels = GetPriceForAllLevel(model.Id, model.Price);
            return model;
        }

        public int DeleteGoodsAndPrices(int goodsId)
        {
            // Price rows are removed only when the goods delete hit at least one row. The returned
            // count is then the number of price rows deleted, so goods with no price rows yield 0.
            int i = presetInfoBLL.Delete(goodsId);
            if (i > 0) i = Delete((p) => p.GoodsId == goodsId);
            return i;
        }

        /// <summary>
        /// 将修改或新增的物料信息保存到数据库中
        /// </summary>
        /// <param name="dicts"></param>
        /// <param name="id"></param>
        /// <returns>数据库操作影响的行数，如果存储成功，返回大于0的数</returns>
        public int SaveGoodsByDict(Dictionary<string, object> dicts, int id)
        {
            int result = 0;
            if (presetInfoBLL.GetModel(S.ID, id) == null)//数据库中没有该物料信息，执行插入操作
            {
                // Tier keys are kept out of the goods insert and reach the price table through
                // InsertGoodsPrice with the full dictionary.
                Dictionary<string, object> dict = dicts.Where(p => !p.Key.Contains(S.等级)).ToDictionary(p => p.Key, p => p.Value);
                result = db.Insert(dict, S.预设物料表, S.ID);
                // A failed goods insert skips the price write and returns the insert's own result.
                if (result > 0) result = InsertGoodsPrice(dicts);
            }
            else//数据库中有该物料信息，执行修改操作
            {
                // On update the tier keys are dropped from the goods columns, since tier prices
                // go into the price table through InsertGoodsPrice with the full dictionary.
                Dictionary<string, object> dict = dicts.Where(p => !p.Key.Contains(S.等级)).ToDictionary(p => p.Key, p => p.Value);
                result = new PresetInfoBLL(PresetType.AllGoods).Update(dict, p => p.ID == id, string.Empty);
                if (result > 0) result = InsertGoodsPrice(dicts);
            }
            return result;
        }

        /// <summary>
        /// 插入物料的价格表
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private int InsertGoodsPrice(Dictionary<string, object> b)
        {
            int result = 0;

            // A missing unit-price key throws KeyNotFoundException from the dictionary indexer.
            // The value is converted with 0 passed as the fallback.
            decimal defaultPrice = Utils.ObjToDecimal(b[S.单价], 0);
            // Goods are looked up by name, which is why the goods row must be written first. No
            // match returns 0 and writes no prices.
            var goods = presetInfoBLL.GetModel(S.名称, b[S.名称]);
            if (goods == null) return result;
            Dictionary<string, object> dicts = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> item in b)
            {
                if (item.Key.Contains(S.等级))
                {
                    // Each tier passes the unit price as its fallback, so with a unit price of 10
                    // a tier value that falls back is stored as 10.
                    decimal price = Utils.ObjToDecimal(item.Value, defaultPrice);
                    dicts.Add(item.Key, price);
                }
            }
            // Each goods item has one price row: an existing row is updated in place, otherwise
            // GoodsId is added and a new row is inserted.
            if (Get(p => p.GoodsId == goods.ID) != null)
            {
                result = Update(dicts, p => p.GoodsId == goods.ID, string.Empty);
            }
            else
            {
                dicts.Add(S.GoodsId, goods.ID);
                result = db.Insert(dicts, S.物料价格表, S.GoodsId);
            }
            return result;
        }

        private Dictionary<int, decimal> GetPriceForAllLevel(int id, decimal defaultPrice)
        {
            var dict = new Dictionary<int, decimal>();
            for (int i = 1; i <= 8; i++)
            {
                dict.Add(i, defaultPrice);
            }
            return dict;
        }
    }
}
