/*
 * Tracks the paper count: one shared instance loads paper settings from SysOptions when created,
 * writes them back on request, and raises count-change and low-paper events whenever the current
 * paper count is set. Callers either edit the PaperSettings object and then call UpdateSetting to
 * persist it, or assign CurrentPaperCnt, which saves at once and fires the events. Both events are
 * raised on thread-pool tasks, so handlers run off the caller's thread and must marshal to a UI
 * thread themselves.
 */
using System;
using System.Threading.Tasks;
using Weighing.Entity;
namespace Weighing.BLL
{
    public class ChangePaperBLL
    {
        /// <summary>
        /// Shared options object; the paper settings are copied from it, written back to it, and
        /// persisted through OptionsHelper.Save.
        /// </summary>
        private readonly SysOptions _sysOptions = SysOptions.Instance;
        /// <summary>
        /// Runs once, from the static field initializer; instance field initializers, including
        /// _paperStting, have already run, so InitPaperSettings can fill it.
        /// </summary>
        private ChangePaperBLL() {
            InitPaperSettings();
        }
        private static ChangePaperBLL _instance = new ChangePaperBLL();

        public event EventHandler<PaperCountChangeEventArgs> PaperCountChange;


        public event EventHandler<PaperAlarmEventArgs> PaperAlarm;

        /// <summary>
        /// Working copy of the paper settings, exposed through PaperSettings and written to
        /// SysOptions only by UpdateSetting or the CurrentPaperCnt setter.
        /// </summary>
        PaperSettings _paperStting = new PaperSettings();




        public static ChangePaperBLL Instance
        {
            get
            {
                return _instance;
            }
        }

        public PaperSettings PaperSettings
        {
            get { return _paperStting; }
        }
        private void InitPaperSettings() {
            _paperStting.EnabledNotification = _sysOptions.EnablePaperNotification;
            _paperStting.PaperLength= _sysOptions.PN_PaperLength;
            _paperStting.ReceiptLength = _sysOptions.PN_ReceiptLength;
            _paperStting.NotifyPaperCnt = _sysOptions.PN_NotifyRemainderNum;
            _paperStting.TotalPaperCnt = _sysOptions.PN_TotalPaperCnt;
            _paperStting.CurrentPaperCnt = _sysOptions.PN_CurrentPaperCnt;

        }
        /// <summary>
        /// Copies all six settings back into SysOptions and saves; raises no events, even if
        /// CurrentPaperCnt was changed through PaperSettings.
        /// </summary>
        public void UpdateSetting() {
            _sysOptions.EnablePaperNotification = _paperStting.EnabledNotification;
            _sysOptions.PN_PaperLength = _paperStting.PaperLength;
            _sysOptions.PN_ReceiptLength = _paperStting.ReceiptLength;
            _sysOptions.PN_NotifyRemainderNum = _paperStting.NotifyPaperCnt;
            _sysOptions.PN_TotalPaperCnt = _paperStting.TotalPaperCnt;
            _sysOptions.PN_CurrentPaperCnt = _paperStting.CurrentPaperCnt;

            OptionsHelper.Save(_sysOptions);
        }


        /// <summary>
        /// 当前纸张数量
        /// </summary>
        public int CurrentPaperCnt 
        { 
            get=>_paperStting.CurrentPaperCnt;
            set
            {
                // Assigning the same value does nothing: no save and no events.
                if (value == _paperStting.CurrentPaperCnt)
                    return;
                // RemainPaperCnt is read before and after the assignment so the alarm can tell
                // whether this change crossed the threshold.
                int lastNum = _paperStting.RemainPaperCnt;
                _paperStting.CurrentPaperCnt = value;
                // Kept in step with SysOptions and saved on every change, so each count change
                // costs one save.
                _sysOptions.PN_CurrentPaperCnt = value;
                OptionsHelper.Save(_sysOptions);
                int currNum = _paperStting.RemainPaperCnt;
                // The event carries the remaining count, not the value just assigned.
                RaisePaperNumberChangeEvent(new PaperCountChangeEventArgs(currNum));
                if (currNum <= _paperStting.NotifyPaperCnt)
                {
                    // True only when the remaining count crossed from above NotifyPaperCnt to at
                    // or below it. With NotifyPaperCnt 10, going from 11 to 10 raises the alarm
                    // with isFirst true, and then going from 10 to 9 raises it again with isFirst
                    // false.
                    bool isFirst = lastNum > _paperStting.NotifyPaperCnt;
                    RaisePaperAlarmEvent(new PaperAlarmEventArgs(currNum, isFirst));
                } 

            }
        }


        public void RaisePaperNumberChangeEvent(PaperCountChangeEventArgs e)
        {
            try
            {
                // Handlers run on a thread-pool task, so the setter returns without waiting for
                // them.
                Task.Run(() =>
                {
                    this.PaperCountChange?.Invoke(this, e);
                });
            }
            catch (Exception exp)
            {
                LogHelper.Trace(exp.Message);
            }
        }

        public void RaisePaperAlarmEvent(PaperAlarmEventArgs e)
        {
            try
            {
                // As with the count event, alarm handlers run on a thread-pool task.
                Task.Run(() =>
                {
                    this.PaperAlarm?.Invoke(this, e);
                });

            }
            catch (Exception exp)
            {
                LogHelper.Trace(exp.Message);
            }
        }


        /// <summary>
        /// 纸张数变化
        /// </summary>
        public class PaperCountChangeEventArgs : EventArgs
        {
            private int _currentplate;

            public PaperCountChangeEventArgs(int currentPaper)
            {
                CurrentPaper = currentPaper;
            }
            /// <summary>
            /// As raised by the CurrentPaperCnt setter, this holds the remaining paper count.
            /// </summary>
            public int CurrentPaper
            {
                get { return _currentplate; }
                set { _currentplate = value; }
            }
            
        }

        /// <summary>
        /// 纸张报警事件
        /// </summary>
       public class PaperAlarmEventArgs : EventArgs
        {
            private int remainPapers;
            private bool isFirst;
            /// <summary>
            /// As raised by the CurrentPaperCnt setter, remainPaper is at or below the threshold
            /// and isFirst marks the first alarm after crossing it.
            /// </summary>
            public PaperAlarmEventArgs(int remainPaper,bool isFirst)
            {
                RemainPapers = remainPaper;
                this.IsFirtAlarm = isFirst;
            }

            public int RemainPapers
            {
                get { return remainPapers; }
                set { remainPapers = value; }
            }
            public bool IsFirtAlarm
            {
                get { return isFirst; }
                set { isFirst = value; }
            }

        }

       
    }
}
