namespace Weighing.BLL
{
    /// <summary>
    /// Configuration import and export. Import takes JSON text and returns an int.
    /// </summary>
    public interface IConfigIO
    {
        /// <summary>
        /// 导入
        /// </summary>
        int Import(string json);
        /// <summary>
        /// 导出
        /// </summary>
        string Export();
    }
}
