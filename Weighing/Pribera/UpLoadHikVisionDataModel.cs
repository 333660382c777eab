/*
 * Holds one vehicle-recognition event as plain get/set properties over private fields, with no
 * validation or conversion. Times, address and port are kept as strings, the channel as an int,
 * and the recognised vehicles as a list of VehicleRcogResult.
 */
using System;
using System.Collections.Generic;

namespace Weighing.Pribera
{
    public class UpLoadHikVisionDataModel
    {
        private String _dataType;
        private String _recvTime;
        private String _sendTime;
        private String _dateTime;
        private String _ipAddress;
        private String _portNo;
        private int _channelID;
        private String _eventType;
        private String _eventDescription;
        /// <summary>
        /// Stays null until it is assigned; the constructor does not create the list, so readers
        /// must check for null.
        /// </summary>
        private List<VehicleRcogResult> _vehicleRcogResult;

        /// <summary>
        /// All fields keep their defaults: the strings and the list are null and channelID is 0.
        /// </summary>
        public UpLoadHikVisionDataModel()
        {
        }

        /// <summary>
        /// 数据类型，VIID格式肯定是xml.
        /// </summary>
        public String dataType
        {
            // The value is stored as given; nothing checks that it is xml.
            get { return _dataType; }
            set { _dataType = value; }
        }

        /// <summary>
        /// 收到时间.
        /// </summary>
        public String recvTime
        {
            get { return _recvTime; }
            set { _recvTime = value; }
        }

        /// <summary>
        /// 发送时间.
        /// </summary>
        public String sendTime
        {
            get { return _sendTime; }
            set { _sendTime = value; }
        }

        /// <summary>
        /// 设备抓拍时间.
        /// </summary>
        public String dateTime
        {
            get { return _dateTime; }
            set { _dateTime = value; }
        }

        /// <summary>
        /// 设备地址.     
        /// 描述:只有是IPC设备才有.
        /// </summary>
        public String ipAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; }
        }

        /// <summary>
        /// 设备端口.
        /// </summary>
        public String portNo
        {
            get { return _portNo; }
            set { _portNo = value; }
        }

        /// <summary>
        /// 触发该事件通道号(从1开始).
        /// </summary>
        public int channelID
        {
            // An unset instance reports 0, which lies outside the 1-based numbering and so can
            // mark a missing channel.
            get { return _channelID; }
            set { _channelID = value; }
        }

        /// <summary>
        /// 事件类型.
        /// </summary>
        public String eventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }

        /// <summary>
        /// 事件描述.
        /// </summary>
        public String eventDescription
        {
            get { return _eventDescription; }
            set { _eventDescription = value; }
        }

        /// <summary>
        /// 车辆识别结果信息.
        /// 基于AI的硬盘录像机 识别上传目标车辆信息。
        /// </summary>
        public List<VehicleRcogResult> vehicleRcogResult
        {
            get { return _vehicleRcogResult; }
            set { _vehicleRcogResult = value; }
        }
    }
}
