/*
 * Records alarm events as weight_information_waring rows through the database access inherited
 * from DataDB, and fetches rows still waiting to be uploaded. Callers reach it through the lazily
 * created Instance singleton. Insert converts a WaringModel with AlarmToWeight, writes it, and
 * reports success as a boolean instead of throwing.
 */
using Weighing.BLL;
using Weighing.Entity;
using System;
using System.Collections.Generic;

namespace Weighing
{
    /// <summary>
    /// 称重信息表业务逻辑类
    /// </summary>
    public class WaringBll : DataDB<weight_information_waring>
    {
        private WaringBll() { }
        private static WaringBll _Instance = null;
        /// <summary>
        /// 同步加锁对象
        /// </summary>
        private static readonly object lockHelper = new object();

        /// <summary>
        /// 功能描述：单例对象
        /// </summary>
        public static WaringBll Instance
        {
            get
            {
                if (_Instance == null)
                {
                    // Double-checked locking: the outer test skips the lock once the instance
                    // exists, and the inner test stops two racing first callers from both
                    // constructing it.
                    lock (lockHelper)
                    {
                        if (_Instance == null)
                        {
                            _Instance = new WaringBll();
                        }
                    }
                }
                return _Instance;
            }
        }
        private weight_information_waring AlarmToWeight(WaringModel weighdata)
        {
            weight_information_waring entity = new weight_information_waring();
            // A new GUID is made on every call, so inserting the same WaringModel twice gives two
            // separate rows.
            entity.id = Guid.NewGuid().ToString();
            entity.serial_number = weighdata.Serial_number;
            entity.car_number = weighdata.CarNumber;
            entity.stationid = opt.stationid;
            entity.stationname = opt.StationName;
            entity.pound_type = PoundTypes.报警.ToString();
            entity.data_status = DataStatuses.Upon.ToString();
            // All four time columns share one timestamp string, so they match exactly for a single
            // alarm.
            var txt_time = DateTime.Now.ToString(DATAMESTYLE.YMDHMS);
            entity.first_weighing_time = txt_time;
            entity.gross_weight_time = txt_time;
            entity.update_time = txt_time;
            entity.weighing_time = txt_time;
            entity.gross_weight = weighdata.Weight;
            entity.gross_pound_number = weighdata.GateName;
            entity.weighing_type = WeighingTypes.过磅.ToString();
            entity.variety = weighdata.AlarmTypeName.GetDescription();
            // When the exception type is 无异常, specification is left unset.
            if (weighdata.ExceptionType != ExceptionTypeEnum.无异常)
                entity.specification = weighdata.ExceptionType.GetDescription();
            entity.remarks = weighdata.AlarmContent.ToString();
            entity.gross_weighman = UserLoginManager.UserName;
            entity.update_user = UserLoginManager.UserName;
            return entity;
        }

        /// <summary>
        /// 添加称重信息表信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns>添加成功数</returns>
        public bool Insert(WaringModel model)
        {
            int line = 0;
            try
            {
                var st = AlarmToWeight(model);
                line = db.Insert(st);
            }
            catch (Exception ex)
            {
                // Any failure while mapping or inserting is logged and swallowed; line stays 0, so
                // the method returns false.
                LogHelper.Error("添加称重信息遇到问题", ex);
            }
            return line > 0;
        }

        public List<weight_information_waring> GetUploadList()
        {
            // The function named by IsNull treats a null uploadstate as 'no', so rows that were
            // never marked and rows marked 'no' are both returned.
            return db.Fetch<weight_information_waring>(" where " + IsNull + "(uploadstate,'no') = 'no'");
        }
    }
}
