using System;
using System.Collections.Generic;
using Weighing.Entity;

namespace Weighing.BLL
{
    /// <summary>
    /// 本地车辆档案（CarFile）
    /// </summary>
    public class CarFileBLL : DataDB<CarFileModel>
    {
        private CarFileBLL()
        {
        }

        /// <summary>
        /// Lazy creates the single instance on first use, and only once even when threads race.
        /// </summary>
        private static readonly Lazy<CarFileBLL> _instance = new Lazy<CarFileBLL>(() => new CarFileBLL());

        public static CarFileBLL Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// 按卡号取车辆档案，没有返回 null
        /// </summary>
        public CarFileModel GetCarFileByCardId(string cardId)
        {
            // A blank card number is never queried, so rows with an empty CardId are not returned.
            if (string.IsNullOrWhiteSpace(cardId)) return null;
            return Get(x => x.CardId == cardId);
        }
    }

    /// <summary>
    /// 车辆皮重档案（TareFile）：每车一行
    /// </summary>
    public class TareFileBLL : DataDB<TareFileEntity>
    {
        private TareFileBLL()
        {
        }

        private static readonly Lazy<TareFileBLL> _instance = new Lazy<TareFileBLL>(() => new TareFileBLL());

        public static TareFileBLL Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// 车辆的皮重档案，没有返回 null
        /// </summary>
        public TareFileEntity GetTare(string carNumber)
        {
            if (string.IsNullOrWhiteSpace(carNumber)) return null;
            return Get(x => x.CarNumber == carNumber);
        }

        /// <summary>
        /// 皮重大于 0 的皮重档案，没有返回 null
        /// </summary>
        public TareFileEntity GetValidTare(string carNumber)
        {
            var model = GetTare(carNumber);
            // A tare of zero or less counts as no tare.
            return model != null && model.Tare > 0 ? model : null;
        }

        /// <summary>
        /// 新增或修改车辆皮重；新车的平台车辆ID记为 "-1"，待从平台补全
        /// </summary>
        public bool SaveTare(string carNumber, decimal tare)
        {
            if (string.IsNullOrWhiteSpace(carNumber)) return false;
            // A new car gets "-1" as its vehicle id until UpdateVehicleId writes the platform's
            // id.
            var model = GetTare(carNumber) ?? new TareFileEntity { CarNumber = carNumber, vehicleid = "-1" };
            model.Tare = tare;
            model.UpdateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // A new entity has ID 0, so no key is passed for it. True means Save reported at least
            // one row.
            return Save(model, model.ID > 0 ? (object)model.ID : null) > 0;
        }

        /// <summary>
        /// 写入车辆的平台车辆ID
        /// </summary>
        public int UpdateVehicleId(string carNumber, string vehicleId)
        {
            // Only the vehicleid column changes, on the rows whose CarNumber equals carNumber.
            return Update(new Dictionary<string, object> { { "vehicleid", vehicleId } }, x => x.CarNumber == carNumber);
        }
    }
}
