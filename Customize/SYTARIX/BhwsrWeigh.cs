namespace Customize.SYTARIX
{
    /// <summary>
    /// The weights and times are strings, so format and units are fixed by the caller. stationId is
    /// an int here but a string in ElratroPictureData.
    /// </summary>
    public class BhwsrWeigh
    {
        public string stationName { get; set; }
        public string photoGoods { get; set; }
        public string clientTicketId { get; set; }
        public int stationId { get; set; }
        public string roughWeight { get; set; }
        public string roughTime { get; set; }
        public string photoFront { get; set; }
        public string ticketSn { get; set; }
        public string netWeight { get; set; }
        public string photoBehind { get; set; }
        public string tareWeight { get; set; }
        public string lorryNumber { get; set; }
        public string photoLorryNumber { get; set; }
        public string id { get; set; }
        public string addTime { get; set; }
    }
}
