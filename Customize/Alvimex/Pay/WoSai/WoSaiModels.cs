namespace Alvimex.Pay.WoSai
{
    /// <summary>Terminal activation: the activation code and the device and client it is for.</summary>
    public class ActivateRequest
    {
        public string code { get; set; }
        public string device_id { get; set; }
        public string client_sn { get; set; }
        public string client_name { get; set; }
    }

    /// <summary>What a payment link is made of (CreatePaymentCode).</summary>
    public class PayRequest
    {
        public string terminal_sn { get; set; }
        public string terminal_key { get; set; }
        public string client_sn { get; set; }
        public string total_amount { get; set; }
        public string subject { get; set; }
        public string _operator { get; set; }
        public string notify_url { get; set; }
    }

    /// <summary>The payment answer (Pay); no member of it is read.</summary>
    public class PayResponse
    {
    }
}
