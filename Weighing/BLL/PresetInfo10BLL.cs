/*
 * Keeps one PresetInfo10Entity row per vehicle plate, found through Field2, and upserts into it.
 * SaveCarSize writes length, width and height into Field13 to Field15, and SaveWeight writes gross
 * and tare into Field8 and Field9. Both look the plate up first, then insert a new row or update
 * the existing one by ID. They return the result of that call, or 0 when the input is rejected.
 */
using System;
using System.Collections.Generic;
using Weighing.Entity;

namespace Weighing.BLL
{
    public class PresetInfo10BLL : DataDB<PresetInfo10Entity>
    {
        private PresetInfo10BLL() { }
        public static readonly PresetInfo10BLL Instance = new PresetInfo10BLL();
        public int SaveCarSize(string plate, float length, float width, float height)
        {
            var result = 0;
            if (!string.IsNullOrWhiteSpace(plate))
            {
                var c10 = GetByCar(plate);
                // Local time as text: a new row gets it in both Field20 and Field21, while an
                // existing row gets it only in Field21.
                var nowStr = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                if (c10 == null)
                {
                    // Dimensions are written with float.ToString under the current culture, so 4.5
                    // may be stored as "4,5" where the culture uses a decimal comma.
                    c10 = new PresetInfo10Entity()
                    {
                        Field2 = plate,
                        Field13 = length.ToString(),
                        Field14 = width.ToString(),
                        Field15 = height.ToString(),
                        Field20 = nowStr,
                        Field21 = nowStr,
                        Field22 = "",
                    };
                    result = InsertByList(new List<PresetInfo10Entity> { c10 });
                }
                else
                {
                    c10.Field13 = length.ToString();
                    c10.Field14 = width.ToString();
                    c10.Field15 = height.ToString();
                    c10.Field21 = nowStr;
                    c10.Field22 = "";
                    result = db.Update(c10, c10.ID);
                }
            }
            return result;
        }

        public PresetInfo10Entity GetByCar(string plate)
        {
            return Get(e => e.Field2 == plate);
        }
        /// <summary>
        /// 保存称重信息
        /// </summary>
        /// <param name="carNum">车号</param>
        /// <param name="gross">毛重</param>
        /// <param name="tare">皮重</param>
        /// <returns>1成功，0失败</returns>
        public int SaveWeight(string carNum, decimal gross, decimal tare)
        {
            var result = 0;


            // Only a positive tare is saved and gross is not checked; a tare of 0 returns 0
            // without touching the database.
            if (!string.IsNullOrWhiteSpace(carNum) && tare > 0)
            {
                var isNew = false;
                var car = GetByCar(carNum);
                if (car == null)
                {
                    isNew = true;
                    car = new PresetInfo10Entity();
                }

                car.Field2 = carNum;
                car.Field8 = gross.ToString();
                car.Field9 = tare.ToString();
                // Unlike SaveCarSize, this overwrites Field20 on existing rows as well.
                car.Field20 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                // isNew records whether GetByCar found nothing, since car is no longer null at
                // this point.
                if (isNew)
                {
                    result = InsertByList(new List<PresetInfo10Entity> { car });
                }else
                {
                    result = db.Update(car, car.ID);
                }

            }
            return result;
        }
    }

}
