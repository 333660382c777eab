namespace Customize.velvinex
{
    /// <summary>
    /// MES 到货回传的返回结果，code 为 200 表示成功
    /// </summary>
    public class MesResponse
    {
        public int code { get; set; }
        public string message { get; set; }
    }
}
