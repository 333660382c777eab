using Weighing.Entity;

namespace Weighing
{
    /// <summary>
    /// 备注字段 memo1..memo40 shared by the car-plan models (CarPlanModel) and, through the explicit
    /// conversion, a weighing record's memo columns (uploads read axle count, plate colour and
    /// limits from them).
    /// </summary>
    public class MemoModel
    {
        public string memo1 { get; set; }
        public string memo2 { get; set; }
        public string memo3 { get; set; }
        public string memo4 { get; set; }
        public string memo5 { get; set; }
        public string memo6 { get; set; }
        public string memo7 { get; set; }
        public string memo8 { get; set; }
        public string memo9 { get; set; }
        public string memo10 { get; set; }
        public string memo11 { get; set; }
        public string memo12 { get; set; }
        public string memo13 { get; set; }
        public string memo14 { get; set; }
        public string memo15 { get; set; }
        public string memo16 { get; set; }
        public string memo17 { get; set; }
        public string memo18 { get; set; }
        public string memo19 { get; set; }
        public string memo20 { get; set; }
        public string memo21 { get; set; }
        public string memo22 { get; set; }
        public string memo23 { get; set; }
        public string memo24 { get; set; }
        public string memo25 { get; set; }
        public string memo26 { get; set; }
        public string memo27 { get; set; }
        public string memo28 { get; set; }
        public string memo29 { get; set; }
        public string memo30 { get; set; }
        public string memo31 { get; set; }
        public string memo32 { get; set; }
        public string memo33 { get; set; }
        public string memo34 { get; set; }
        public string memo35 { get; set; }
        public string memo36 { get; set; }
        public string memo37 { get; set; }
        public string memo38 { get; set; }
        public string memo39 { get; set; }
        public string memo40 { get; set; }

        /// <summary>
        /// 称重记录的备注字段
        /// </summary>
        public static explicit operator MemoModel(weight_informationEntity e)
        {
            if (e == null)
            {
                return null;
            }
            return new MemoModel
            {
                memo1 = e.memo1,
                memo2 = e.memo2,
                memo3 = e.memo3,
                memo4 = e.memo4,
                memo5 = e.memo5,
                memo6 = e.memo6,
                memo7 = e.memo7,
                memo8 = e.memo8,
                memo9 = e.memo9,
                memo10 = e.memo10,
                memo11 = e.memo11,
                memo12 = e.memo12,
                memo13 = e.memo13,
                memo14 = e.memo14,
                memo15 = e.memo15,
                memo16 = e.memo16,
                memo17 = e.memo17,
                memo18 = e.memo18,
                memo19 = e.memo19,
                memo20 = e.memo20,
                memo21 = e.memo21,
                memo22 = e.memo22,
                memo23 = e.memo23,
                memo24 = e.memo24,
                memo25 = e.memo25,
                memo26 = e.memo26,
                memo27 = e.memo27,
                memo28 = e.memo28,
                memo29 = e.memo29,
                memo30 = e.memo30,
                memo31 = e.memo31,
                memo32 = e.memo32,
                memo33 = e.memo33,
                memo34 = e.memo34,
                memo35 = e.memo35,
                memo36 = e.memo36,
                memo37 = e.memo37,
                memo38 = e.memo38,
                memo39 = e.memo39,
                memo40 = e.memo40
            };
        }
    }
}
