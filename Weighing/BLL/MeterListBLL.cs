/*
 * Lazily created singleton for the meter-list table. Its first construction seeds a row with model
 * "Default" and fixed protocol field values when no row with that model exists yet.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Weighing.Entity;


namespace Weighing.BLL
{
    public class MeterListBLL : BaseDB<MeterListEntity>
    {
        private MeterListBLL()
        {
            Initial();
        }
        private static MeterListBLL _instance = null;
        private static readonly object lockHelper = new object();
        public static MeterListBLL Instance
        {
            get
            {
                // Double-checked locking: the outer test avoids locking once the instance exists,
                // and the inner test stops two racing threads from each constructing one, which
                // would run the seeding twice.
                if (_instance == null)
                {
                    lock (lockHelper)
                    {
                        if (_instance == null)
                        {
                            _instance = new MeterListBLL();
                        }
                    }
                }
                return _instance;
            }
        }
        private void Initial()
        {
            try
            {
                string MODEL = "Default";
                List<MeterListEntity> list = new List<MeterListEntity>();
                MeterListEntity titem = Get(x => x.Model == MODEL);
                // The seed row is queued only when the lookup finds nothing. Otherwise the list
                // stays empty and no insert is issued, so later starts add no duplicate.
                if (titem == null)
                {
                    titem = new MeterListEntity() { Id = 2, Model = MODEL, frame = "A5", @decimal = "FFZXX", start = "AA", end = "AA", dataorder = "A", LeftStart = "02,", LeftCount = "1,17", HexEnable = true, SerialNumber = MODEL, Protocol = "4501" };
                    list.Add(titem);
                }
                if (list.Count > 0)
                {
                    InsertByList(list);
                }
            }
            catch (Exception ex)
            {
                // A failed lookup or insert is only logged, so construction still completes and
                // the singleton is returned without the seed row.
                LogHelper.Error(ex.Message);
            }
        }
    }
}
