/*
 * Holds one photo and its name for a ticket serial and station, with a completed flag; stationId
 * is a string here.
 */
namespace Customize.SYTARIX
{
    public class ElratroPictureData
    {
        public bool completed { get; set; }
        public string photo { get; set; }
        public string photoName { get; set; }
        public string ticketSn { get; set; }
        public string stationId { get; set; }
    }
}
