/*
 * Keeps inbound task rows keyed by pk_order_b and runs raw SQL on AGV_InTask through the db object
 * inherited from DataDB. Callers reach one shared object through Instance, where Save upserts an
 * entity, UpdateUsedMark flags rows and Delete removes rows, using QuoteKeys to build its key
 * list.
 */
using System;
using System.Linq.Expressions;
using Weighing.Entity;

namespace Weighing.BLL
{
    [Aop()]
    public class InTaskBLL : DataDB<InTaskEntity>
    {
        private InTaskBLL() { }
        private static InTaskBLL _inTaskBLL = null;
        private static readonly object lockHelper = new object();
        public static InTaskBLL Instance
        {
            get
            {
                // Checked again inside the lock so that two threads passing the first check create
                // only one object.
                if (_inTaskBLL == null)
                {
                    lock (lockHelper)
                    {
                        if (_inTaskBLL == null)
                            _inTaskBLL = new InTaskBLL();
                    }
                }
                return _inTaskBLL;
            }
        }


        public int Save(InTaskEntity model)
        {
            // An existing order line keeps its stored id and createDate; only a new one gets a
            // fresh GUID and the current time.
            var inTaskEntity = Get(t=>t.pk_order_b==model.pk_order_b);

            if (inTaskEntity != null)
            {
                model.createDate = inTaskEntity.createDate;
               return  db.Update(model,inTaskEntity.id);
            }
            else
            {
                model.id = Guid.NewGuid().ToString();
                model.createDate = DateTime.Now;
                return db.Insert(model);
            }

            
        }
        public int UpdateUsedMark(string orderCode)
        {

            // Sets used_mark to 'Y' on rows whose key is in AGV_InTask or in
            // AGV_OrderToDevice.base_pk_outDeliver but not in V_InTasks.
            return db.Execute($@"update AGV_InTask set used_mark = 'Y' where pk_order_b in (
select pk_order_b from AGV_InTask where pk_order_b not in( select pk_order_b from V_InTasks)
union
select b.base_pk_outDeliver from AGV_OrderToDevice b where b.base_pk_outDeliver not in( select pk_order_b from V_InTasks)
group by b.base_pk_outDeliver )", orderCode);
        }

        public int Delete(string keyValue)
        {
            string where = "";
            // Passing the literal "all" leaves the filter empty, so every row is deleted.
            if (keyValue != "all")
            {

                where = $" where  pk_order_b in ({QuoteKeys(keyValue)})";
            }
          
            return db.Execute($@"delete from agv_intask "+ where);
        }

        private static string QuoteKeys(string keyValue)
        {
            var keys = keyValue.Split(',');
            for (int i = 0; i < keys.Length; i++)
                keys[i] = "'" + keys[i].Trim().Trim('\'').Replace("'", "''") + "'";
            return string.Join(",", keys);
        }
    }
}
