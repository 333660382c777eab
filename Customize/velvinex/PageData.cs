/*
 * Holds one page of AppointmentRecord results together with its paging counters. Each lowercase
 * property simply gets and sets its private field with no checks, so the counts and the array
 * length are not kept in step.
 */
namespace Customize.velvinex
{
    public class PageData
    {
        private int _Total;
        private int _PageNo;
        private int _PageSize;
        private int _TotalPage;
        private AppointmentRecord[] _List;

        public PageData()
        {
        }

        public int total
        {
            get { return _Total; }
            set { _Total = value; }
        }

        public int pageNo
        {
            get { return _PageNo; }
            set { _PageNo = value; }
        }

        public int pageSize
        {
            get { return _PageSize; }
            set { _PageSize = value; }
        }

        public int totalPage
        {
            get { return _TotalPage; }
            set { _TotalPage = value; }
        }

        /// <summary>
        /// Can be null until it is set; nothing here checks its length against pageSize or total.
        /// </summary>
        public AppointmentRecord[] list
        {
            get { return _List; }
            set { _List = value; }
        }
    }
}
