namespace Customize.德高;

/// <summary>
/// 接口返回的获取订单消息对象
/// </summary>
public class OrderResult : Result
{
    /// <summary>
    /// 返回的对象
    /// </summary>
    public DGOrder? Data { get; set; }
}

#if DGORDER_ORDER_NUM // second DGOrder (order_num, image_1..15) of another API version; DGOrder.cs is the one used
/// <summary>
/// 接口返回的订单信息
/// </summary>
public class DGOrder
{
    /// <summary>
    /// 订单编号
    /// </summary>
    public string? order_num
    {
        // Property names are lowercase with underscores so they match the service's field names as
        // written.
        get; set;
    }
    public string? appointed_weight
    {
        get; set;
    }
    public string? remark
    {
        get; set;
    }
    /// <summary>
    /// 车牌号
    /// </summary>
    public string? vehicle_license_plate
    {
        get; set;
    }
    /// <summary>
    /// 路径图的地址，至第15张
    /// </summary>
    public string? image_1
    {
        // Fifteen separate image fields, image_1 to image_15, follow the response layout. Their
        // names include an underscore, unlike the image1 to image15 grid columns.
        get; set;
    }
    public string? image_2
    {
        get; set;
    }
    public string? image_3
    {
        get; set;
    }
    public string? image_4
    {
        get; set;
    }
    public string? image_5
    {
        get; set;
    }
    public string? image_6
    {
        get; set;
    }
    public string? image_7
    {
        get;
        set;
    }
    public string? image_8
    {
        get;
        set;
    }
    public string? image_9
    {
        get; set;
    }
    public string? image_10
    {
        get;
        set;
    }
    public string? image_11
    {
        get;
        set;
    }
    public string? image_12
    {
        get;
        set;
    }
    public string? image_13
    {
        get;
        set;
    }
    public string? image_14
    {
        get;
        set;
    }
    public string? image_15
    {
        get;
        set;
    }
    /// <summary>
    /// 设备编号
    /// </summary>
    public string? device_num
    {
        // The device number returned with each order.
        get;
        set;
    }
}
#endif
