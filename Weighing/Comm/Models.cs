using System;
using System.Collections.Generic;

namespace Weighing.Entity
{
    /// <summary>The current job a plug-in received for the truck on the scale (IMain.Job).</summary>
    public class JobModel
    {
        /// <summary>Id of the job; equals the id of the local ticket it replaces.</summary>
        public string JobId { get; set; }

        /// <summary>Job state as the dispatch system sends it, e.g. PLAN_BILL_INSERT or PLAN_BILL_USED.</summary>
        public string State { get; set; }
    }

    /// <summary>One file of a multipart upload (alarm pictures and clips).</summary>
    public class AlarmFileModel
    {
        /// <summary>Form field name.</summary>
        public string Name { get; set; }
        public string FileName { get; set; }
        public string ContentType { get; set; }
        public byte[] FileBytes { get; set; }
    }

    /// <summary>A reading and the parameters of a weighbridge indicator, as texts.</summary>
    public class WeighBridge
    {
        public string RtcClock { get; set; }
        public string Status { get; set; }
        public string GrossWeight { get; set; }
        public string TareWeight { get; set; }
        public string NetWeight { get; set; }
        public string DecimalPlace { get; set; }
        public string SensorNumber { get; set; }
        public string SensorStatus { get; set; }
        public string WeightRecord { get; set; }
        public string LockStatus { get; set; }
        public string Unit { get; set; }
        public string SealStatus { get; set; }
        public string OverloadStatus { get; set; }
        public string SteadyStatus { get; set; }
        public string ZeroStatus { get; set; }
        public string PowerZeroStatus { get; set; }
        public string ShutdownStatus { get; set; }
        public string WifiStatus { get; set; }
        public string AutoPrint { get; set; }
        public string PrintType { get; set; }
        public string ZeroLimit { get; set; }
        public string Number { get; set; }
        public string MinPrint { get; set; }
        public string Spacing { get; set; }
        public string PrintFormat { get; set; }
        public string CarNumber { get; set; }
        public string Cargo { get; set; }
        public string Remark { get; set; }
        public string FirstStorage { get; set; }
        public string PH { get; set; }
        public string PG { get; set; }
        public string PE { get; set; }
        public string PA { get; set; }
        public string PB { get; set; }
        public string PF { get; set; }
        public string PrintRecord { get; set; }
        public string LineNumber { get; set; }
        public string MicroMode { get; set; }
        public string Title { get; set; }
        public string Address { get; set; }
        public string BaudRate { get; set; }
        public string ReadMode { get; set; }
        public string CheckMode { get; set; }
        public string IPAddress { get; set; }
        public string Gateway { get; set; }
        public string NetMask { get; set; }
        public string CompleteRecord { get; set; }
        public string IncompleteRecord { get; set; }
        public string Division { get; set; }
        public string Weight_Unit { get; set; }
        public string FilterMode { get; set; }
        public string TradeMode { get; set; }
        public string Zero_NetWeight { get; set; }
        public string Zero_Trace { get; set; }
        public string Zero_Manual { get; set; }
        public string Zero_Power { get; set; }
        public string MaxWeight { get; set; }
        public string EmptyCode { get; set; }
        public string SecondCode { get; set; }
        public string Slop0 { get; set; }
        public string Slop1 { get; set; }
        public string Weight { get; set; }
        public string Zero { get; set; }
    }
}

namespace Weighing.Comm
{
    /// <summary>Event data carrying one object (an MQTT message, a connection state).</summary>
    public class MessageArgs : EventArgs
    {
        public MessageArgs(object obj)
        {
            Object = obj;
        }

        public object Object { get; }
    }
}

namespace Weighing
{
    /// <summary>The signed-in user and the licence of this session.</summary>
    public static class UserLoginManager
    {
        public static string UserId { get; set; }
        public static string UserName { get; set; }

        /// <summary>The dongle read at start; null without a dongle.</summary>
        public static DogInfo CurrentDogInfo { get; set; }

        /// <summary>
        /// Class names of the buttons the weighing roles get in this edition; empty until the
        /// edition's data is loaded (no dongle: none).
        /// </summary>
        public static List<string> ManageButtonString { get; set; } = new List<string>();
    }
}
