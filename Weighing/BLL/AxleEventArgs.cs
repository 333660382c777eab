/*
 * Event data holding an axle number and an integer direction status; both start at 0, and the
 * setters accept any int without checking.
 */
using System;

namespace Weighing.BLL
{
    public class AxleEventArgs: EventArgs
    {
        public AxleEventArgs()
        {
            
        }
        //1轴、2轴、3轴、4轴、5轴、6轴
        private int _AxleNum;
        public int AxleNum
        {
            get { return _AxleNum; }
            set { _AxleNum = value; }
        }
        //0:正常，1:异常
        private int _Direction;

        public int Direction 
        {
            get { return _Direction; }
            set { _Direction = value; } 
        }
    }
}
