/*
 * Holds one page of WeightInfo results with its page number and total count. pageNum starts at 1,
 * total at 0, and list stays null until assigned.
 */
using System.Collections.Generic;

namespace Weighing.BLL
{
    public class PageInfo
    {
        #region 构造函数
        public PageInfo()
        {
        }
        #endregion

        #region 属性成员

        private int _pageNum = 1;
        private int _total;
        private List<WeightInfo> _list;

  
        public int pageNum
        {
            get { return _pageNum; }
            set { _pageNum = value; }
        }

        public int total
        {
            get { return _total; }
            set { _total = value; }
        }

        public List<WeightInfo> list
        {
            get { return _list; }
            set { _list = value; }
        }

     

        #endregion

    }
}
