using System;
using Weighing.Comm;

namespace Weighing.Entity
{
	/// <summary>
	/// 人脸特征值信息表
	/// </summary>
	[Table("FaceInfo")]
	[PrimaryKey("Id", AutoIncrement = false)]
	public class FaceInfoEntity : BaseEntity
	{
		#region Model
		/// <summary>
		/// id
		/// </summary>		
        public string id { get; set; }
		/// <summary>
		/// 数据状态
		/// </summary>		
        public bool data_status { get; set; }
		/// <summary>
		/// 姓名
		/// </summary>		
        public string person_name { get; set; }
		/// <summary>
		/// 身份证号码
		/// </summary>		
        public string person_id { get; set; }
		/// <summary>
		/// 车牌号码
		/// </summary>		
        public string car_number { get; set; }
		/// <summary>
		/// 人脸特征值数据
		/// </summary>		
        public string face_data { get; set; }
		/// <summary>
		/// 司机编码
		/// </summary>		
        public string driver_id { get; set; }
		/// <summary>
		/// 驾驶员电话
		/// </summary>		
        public string driver_phone { get; set; }
		/// <summary>
		/// 司机签名图片
		/// </summary>		
        public string driver_sign_img { get; set; }
		/// <summary>
		/// 创建人员
		/// </summary>		
        public string created_by { get; set; }
		/// <summary>
		/// 创建时间
		/// </summary>		
        public DateTime created_time { get; set; }
		/// <summary>
		/// 修改人员
		/// </summary>		
        public string updated_by { get; set; }
		/// <summary>
		/// 修改时间
		/// </summary>		
        public DateTime updated_time { get; set; }
		#endregion Model
	}
}
