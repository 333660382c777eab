namespace Customize.Gddc
{
    /// <summary>
    /// Server reply. Only code is checked; a value of 200 counts as success. The success flag,
    /// message and data are parsed but not used for the upload state.
    /// </summary>
    public class Response
    {
        /// <summary>
        /// 状态（true or false）
        /// </summary>
        private bool success1;

        /// <summary>
        /// 响应码
        /// </summary>
        private int code1;

        /// <summary>
        /// 提示信息
        /// </summary>
        private string message1;

        /// <summary>
        /// 返回的数据信息
        /// </summary>
        private object data1;

        /// <summary>
        /// 状态（true or false）
        /// </summary>
        public bool success { get => success1; set => success1 = value; }

        /// <summary>
        /// 响应码
        /// </summary>
        public int code { get => code1; set => code1 = value; }

        /// <summary>
        /// 提示信息
        /// </summary>
        public string message { get => message1; set => message1 = value; }

        /// <summary>
        /// 返回的数据信息
        /// </summary>
        public object data { get => data1; set => data1 = value; }
    }
}
