/*
 * Sends finished weighings to an ERP over HTTP. ReUpload is the batch entry point: it periodically
 * resets failed records, loads pending serial numbers, makes sure the shared Token holds a valid
 * code, and dispatches each record, "SG" to UploadWeighInfo and "ZC" to ReWeigh. Both senders look
 * up the bound order, post JSON with the token in a Logintoken header, and record the result
 * through UpdateZCStatus: 1 accepted, 3 rejected or invalid, 2 unparsed reply. FormSetting edits
 * the settings on the same singleton.
 */
using Customize.veldaria;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Forms;
using Weighing;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;

namespace Customize.veldaria
{
    /// <summary>
    /// veldaria
    /// </summary>
    [CustomizeKey("0C741A99-17D6-4F39-9529-F30A3D7DBDD5", "veldaria")]
    public class GalroLor : Customizer
    {
        /// <summary>
        /// The constructor is private, so the token and the settings live on Instance and every
        /// caller shares one token.
        /// </summary>
        private GalroLor() { }
        public static readonly GalroLor Instance = new GalroLor();

        [Option("DRANEZAApiDomain")]
        public string ApiDomain { get; set; } = "https://erp.customer.example";
        [Option("DRANEZAApiClientId")]
        public string ApiClientId { get; set; } = "YOUR_CLIENT_ID";
        /// <summary>
        /// The path ends in a query parameter, so GetOrUpdateToken appends ApiClientId directly,
        /// building the address as domain + path + client id.
        /// </summary>
        [Option("DRANEZAApiGetToken")]
        public string ApiGetToken { get => "/api/owinConnect/executeToken?errpId="; }
        public string ApiUploadWeighInfo { get => "/api/owinConnect/execute"; }
        public string ApiReWeigh { get => "/api/owinConnect/updateDate"; }

        /// <summary>
        /// Shared by both senders; UploadWeighInfo blanks it on an empty reply, which forces a new
        /// fetch on the next ReUpload.
        /// </summary>
        readonly Token TokenInstance = new Token();
        weight_informationBLL WiBLL = weight_informationBLL.Instance;
        OrderInfoViewBLL ViewBLL = OrderInfoViewBLL.Instance;


        public override void ReUpload()
        {
            this.ReupLoadAgain();
            IEnumerable<string> sns = WiBLL.GetZcUploadSerialNumbers(100, false, false);

            //获取token
            GetOrUpdateToken();
            // Without a valid token nothing is sent in this round; the records keep their status
            // for a later call.
            if (!TokenInstance.IsValid)
            {
                LogHelper.Customize($"允许上传，但token获取失败");
                return;
            }
            foreach (string sn in sns)
            {
                try
                {
                    var wi = WiBLL.GetModelByNo(sn);
                    // Records in any other status are skipped, and each record has its own try
                    // block, so one failure does not stop the rest.
                    if (wi.data_status == "SG")
                    {
                        UploadWeighInfo(wi);
                    }
                    else if (wi.data_status == "ZC")
                    {
                        ReWeigh(wi);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error($"veldaria-重传异常;{ex.Message}");
                }
            }
        }

        /// <summary>
        /// 每10分钟重置一次上传失败的记录，以便重新上传
        /// </summary>
        private void ReupLoadAgain()
        {
            // Example: if the last reset happened at time t, calls before t + 10 min do nothing,
            // and the first call after that resets the failed records and moves the mark to now.
            if (DateTime.Now > this.LastReUploadTime.AddMinutes(10))
            {
                this.LastReUploadTime =  DateTime.Now;
                int i = WiBLL.ResetErrorZcUploadState();
                LogHelper.Customize($"veldaria-自动处理重传失败的记录，共{i}条");
            }
        }

        /// <summary>
        /// Fetches only when the current token is invalid and otherwise returns it unchanged; on
        /// any failure it logs and returns the same instance, still invalid, so callers must check
        /// IsValid.
        /// </summary>
        internal Token GetOrUpdateToken()
        {
            if (!TokenInstance.IsValid)
            {
                LogHelper.Customize($"token已过期，重新获取");
                if (!string.IsNullOrWhiteSpace(ApiDomain)
                    && !string.IsNullOrWhiteSpace(ApiGetToken)
                    && !string.IsNullOrWhiteSpace(ApiClientId))
                {
                    string url = ApiDomain + ApiGetToken + ApiClientId;
                    string res = HttpHelper.Get(url);
                    // The code is the reply's data as text; a missing reply, missing data or blank
                    // text all count as failure.
                    string code = Json.ToObject<ErpResponse>(res)?.data?.ToString();
                    if (!string.IsNullOrWhiteSpace(code))
                    {
                        // Assigning Code restarts the one-hour expiry.
                        TokenInstance.Code = code;
                        LogHelper.Customize($"token更新成功，有效期至{TokenInstance.ExpireTime}");
                    }
                    else
                    {
                        LogHelper.Customize($"创建主机-获取token失败：url={url};响应：{res}");
                    }
                }
                else
                {
                    LogHelper.Customize($"自定义方法-获取token的地址、端口、或登录token未配置");
                }

            }
            return TokenInstance;
        }

        public void UploadWeighInfo(weight_informationEntity wi)
        {
            try
            {
                // Any record not in status "SG" is ignored, and its status is not changed.
                if (wi != null && wi.data_status == "SG")
                {
                    // 数据已传输
                    if (wi?.is_upload == true)
                    {
                        // A record already flagged as uploaded is only marked 1 and is not sent
                        // again.
                        WiBLL.UpdateZCStatus(wi.serial_number, 1);
                        LogHelper.Customize($"{wi.serial_number}-传输状态（is_upload）之前已标记为传输，跳过处理");
                        return;
                    }

                    // 验证基础数据
                    LogHelper.Customize($"接口请求-{wi?.serial_number}， 开始验证数据...");
                    // Gross weight is not checked here; if it is null, its .Value below throws,
                    // and the catch logs the error without changing the status.
                    if (wi.tare_weight == null || wi.net_weight == null)
                    {
                        WiBLL.UpdateZCStatus(wi.serial_number, 3);
                        LogHelper.Customize($"接口请求， 数据验证失败：皮重或净重为空：{Json.ToJson(wi)}");
                        return;
                    }

                    // 获取本地订单基础信息
                    string orderId = wi?.order_serial;
                    if (string.IsNullOrWhiteSpace(orderId))
                    {
                        LogHelper.Customize($"接口请求-{wi.serial_number}，未绑定业务订单，OrderId={orderId}，数据验证失败： {Weighing.Json.ToJson(wi)}");
                        WiBLL.UpdateZCStatus(wi.serial_number, 3);
                        return;
                    }
                    // The order may not be found; the plan number and the OIDs are then sent as
                    // null.
                    var order = ViewBLL.GetOrderById(orderId);
                    LogHelper.Customize($"接口请求，订单数据:{order?.ToJson()}");

                    // 构建上传实体
                    var weighRecord = new WeighRecord()
                    {
                        WeighInCode = wi.serial_number,
                        SYS_Create = wi.first_weighing_time,
                        TruckNum = wi.car_number,
                        GrossNum = wi.gross_weight.Value,
                        GrossDt = wi.gross_weight_time,
                        TareNum = wi.tare_weight.Value,
                        TareDt = wi.tare_weight_time,
                        Netweight = wi.net_weight.Value,
                        DeductNum = wi?.deduction_weight ?? 0,
                        Plannumber = order?.plan_number,
                        InventoryOID = order?.variety_oid,
                        PurchasePlanOID = order?.order_oid
                    };

                    //执行上传
                    string param = Weighing.Json.ToJson(weighRecord);

                    Dictionary<string, string> headers = new Dictionary<string, string>() { { "Logintoken", TokenInstance.Code } };
                    string url = ApiDomain + ApiUploadWeighInfo;
                    string res = HttpHelper.PostText(url, param, "application/json", headers);
                    // A blank reply clears the token so the next GetOrUpdateToken call fetches a
                    // fresh one.
                    if (string.IsNullOrWhiteSpace(res))
                    {
                        TokenInstance.Code = string.Empty;
                    }
                    ErpResponse response = Weighing.Json.ToObject<ErpResponse>(res);
                    LogHelper.Customize($"接口请求，上传数据：{param};响应：{res}");

                    // Status mapping: a code of 1 gives status 1 plus the is_upload flag, any
                    // other code gives 3, and a reply that could not be parsed gives 2.
                    if (response != null)
                    {
                        if (response?.code == 1)
                        {
                            WiBLL.UpdateZCStatus(wi.serial_number, 1);
                            WiBLL.UpdateIsUploadFlag(wi.serial_number);
                            LogHelper.Customize($"接口请求-{wi.serial_number}，上传完成");
                        }
                        else
                        {
                            WiBLL.UpdateZCStatus(wi.serial_number, 3);
                            LogHelper.Customize($"接口请求-{wi.serial_number}，保存失败：{response?.message}");
                        }
                    }
                    else
                    {
                        WiBLL.UpdateZCStatus(wi.serial_number, 2);
                        LogHelper.Customize($"接口请求-{wi.serial_number}，保存失败：{response?.message}");
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Error($"上传异常;{e.Message}");
            }
        }

        /// <summary>
        /// Sends a reweighed record to the reweigh endpoint and names its serial number and the
        /// order's plan number in the query; if no order is found, errplan is empty.
        /// </summary>
        public void ReWeigh(weight_informationEntity wi)
        {
            try
            {
                if (wi != null && wi.data_status == "ZC")
                {
                    // 获取本地订单基础信息
                    string orderId = wi?.order_serial;
                    if (string.IsNullOrWhiteSpace(orderId))
                    {
                        WiBLL.UpdateZCStatus(wi.serial_number, 3);
                        LogHelper.Customize($"接口请求-{wi.serial_number}，未绑定业务订单，OrderId={orderId}，数据验证失败： {Weighing.Json.ToJson(wi)}");
                        return;
                    }
                    var order = ViewBLL.GetOrderById(orderId);
                    string planNo = order?.plan_number;
                    LogHelper.Customize($"接口请求，订单数据:{order?.ToJson()}");
                    string url = ApiDomain + ApiReWeigh + $"?updateNum={wi.serial_number}&errplan={planNo}";
                    // The whole weighing entity is posted as JSON, not a WeighRecord.
                    string param = Weighing.Json.ToJson(wi);
                    var headers = new Dictionary<string, string>() { { "Logintoken", TokenInstance.Code } };
                    string res = HttpHelper.PostText(url, param, "application/json", headers);

                    LogHelper.Customize($"重称数据上传-{wi.serial_number}&errplan={planNo};响应：{res}");

                    ErpResponse response = Weighing.Json.ToObject<ErpResponse>(res);
                    // Uses the same status mapping as UploadWeighInfo, but is_upload is not set,
                    // and a blank reply leaves the token in place.
                    if (response != null)
                    {
                        if (response?.code == 1)
                        {
                            WiBLL.UpdateZCStatus(wi.serial_number, 1);
                            LogHelper.Customize($"重称数据-{wi.serial_number}，上传完成");
                        }
                        else
                        {
                            WiBLL.UpdateZCStatus(wi.serial_number, 3);
                            LogHelper.Customize($"重称数据-{wi.serial_number}，保存失败：{res}");
                        }
                    }
                    else
                    {
                        WiBLL.UpdateZCStatus(wi.serial_number, 2);
                        LogHelper.Customize($"重称数据-{wi.serial_number}，保存失败：{res}");
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Customize($"重称上传异常;{e.Message}");
            }
        }
    }

    /// <summary>
    /// 订单表
    /// </summary>
    [TableAttribute("view_order_info")]
    public class OrderInfoEntity : BaseEntity
    {
        /// <summary>
        /// Rows come from view_order_info; order_id is the key that GetOrderById matches against
        /// the weighing record's order_serial.
        /// </summary>
        public OrderInfoEntity() { }

        /// <summary>
        /// 主键Oid
        /// </summary>
        public string order_id { get; set; }
        /// <summary>
        /// 订单
        /// </summary>
        public string order_oid { get; set; }
        /// <summary>
        /// 计划单号
        /// </summary>
        public string plan_number { get; set; }
        /// <summary>
        /// 物料
        /// </summary>
        public string variety {  get; set; }
        /// <summary>
        /// 物料oid
        /// </summary>
        public string variety_oid { get; set; }
        /// <summary>
        /// 收货单位
        /// </summary>
        public string consignee { get; set; }
        /// <summary>
        /// 发货单位
        /// </summary>
        public string consigner { get; set; }
    }

    /// <summary>
    /// Singleton reader for the order view; GetOrderById matches order_id exactly and returns
    /// whatever Get finds.
    /// </summary>
    public class OrderInfoViewBLL : ThirdPartyDB<OrderInfoEntity>
    {
        private OrderInfoViewBLL() { }

        public static readonly OrderInfoViewBLL Instance = new OrderInfoViewBLL();

        public OrderInfoEntity GetOrderById(string orderId)
        {
            return Get(p=>p.order_id== orderId);
        }
    }
}



namespace Customize.veldaria
{
    /// <summary>
    /// 接口及重传设置界面
    /// </summary>
    public class FormSetting : Form
    {
        /// <summary>
        /// The form edits the shared GalroLor.Instance directly, not a copy.
        /// </summary>
        GalroLor SettingInstance = GalroLor.Instance;

        public FormSetting()
        {
            InitializeComponent();
        }
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.txtApi = new TextBox();
            this.btnSave = new Button();
            this.label2 = new Label();
            this.txtCid = new TextBox();
            this.chkIsOpen = new CheckBox();

            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(39, 81);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "ERP接口地址：";

            this.txtApi.Location = new System.Drawing.Point(136, 77);
            this.txtApi.Name = "txtApi";
            this.txtApi.Size = new System.Drawing.Size(276, 21);
            this.txtApi.TabIndex = 1;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(272, 196);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(94, 34);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "保存并关闭";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += this.btnSave_Click;

            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(39, 121);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "ClientId:";

            this.txtCid.Location = new System.Drawing.Point(136, 117);
            this.txtCid.Name = "txtCid";
            this.txtCid.Size = new System.Drawing.Size(276, 21);
            this.txtCid.TabIndex = 5;

            this.chkIsOpen.AutoSize = true;
            this.chkIsOpen.Location = new System.Drawing.Point(41, 31);
            this.chkIsOpen.Name = "chkIsOpen";
            this.chkIsOpen.Size = new System.Drawing.Size(72, 16);
            this.chkIsOpen.TabIndex = 8;
            this.chkIsOpen.Text = "重传开关";
            this.chkIsOpen.UseVisualStyleBackColor = true;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(448, 288);
            this.Controls.Add(this.chkIsOpen);
            this.Controls.Add(this.txtCid);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtApi);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "设置";
            this.Load += this.FormSetting_Load;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Fills the controls from the current settings each time the form loads.
        /// </summary>
        private void FormSetting_Load(object sender, EventArgs e)
        {
            this.chkIsOpen.Checked = SettingInstance.ReuploadEnable;
            this.txtApi.Text = SettingInstance.ApiDomain;
            this.txtCid.Text = SettingInstance.ApiClientId;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The values are assigned to the singleton before saving, so they take effect in
            // memory even when Save returns 0; ApiDomain is trimmed, which matters because the
            // URLs are built by concatenation, while the client id is kept as typed.
            SettingInstance.ReuploadEnable = this.chkIsOpen.Checked;
            SettingInstance.ApiDomain = this.txtApi.Text.Trim();
            SettingInstance.ApiClientId = this.txtCid.Text;
            // A result above zero counts as saved and closes the form; otherwise the user is asked
            // to retry, and the entered values stay in the boxes.
            if (OptionsHelper.Save(SettingInstance) > 0)
            {
                Close();
            }
            else
            {
                MessageBox.Show("保存失败，请重试");
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.IContainer components;
        private Label label1;
        private TextBox txtApi;
        private Button btnSave;
        private Label label2;
        private TextBox txtCid;
        private CheckBox chkIsOpen;
    }

}
