/*
 * Message types for the heartbeat: HeartBeatData carries the gate code and a send time, and
 * HeartBeat carries that data, serialized and Base64-encoded, as its only field.
 */
using System;

namespace Customize.Gddc
{
    public class HeartBeat
    {
        private string data1;

        public string data { get => data1; set => data1 = value; }
    }

    /// <summary>
    /// hearTime is set when the object is constructed, so each heartbeat needs a new instance to
    /// carry the current time.
    /// </summary>
    public class HeartBeatData
    {
        /// <summary>
        ///  站点编码
        /// </summary>
        private string gateCode1;

        /// <summary>
        ///  心跳时间
        /// </summary>
        private string hearTime1 = DateTime.Now.ToString((1558611200).py());

        /// <summary>
        ///  站点编码
        /// </summary>
        public string gateCode { get => gateCode1; set => gateCode1 = value; }

        /// <summary>
        ///  心跳时间
        /// </summary>
        public string hearTime { get => hearTime1; set => hearTime1 = value; }
    }
}
