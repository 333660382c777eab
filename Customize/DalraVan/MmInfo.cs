namespace Customize.DalraVan
{
    /// <summary>
    /// 物料信息（新增物料请求 AddMmRequest.data 的项）; its fields were lost with the DalraVan class.
    /// </summary>
    public class MmInfo
    {
    }
}
