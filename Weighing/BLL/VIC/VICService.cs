/*
 * Validates framed byte packets from a vehicle information device and routes each one by its
 * command byte. Vehicle data is raised as a Vehicle, an arrival as a plain event, and every frame
 * that passes the checks is also raised as a hex string. A factory returns an instance chosen by
 * name, and this singleton is the default.
 */
using Newtonsoft.Json;
using System;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Weighing.Entity;

namespace Weighing.BLL.VIC
{
    public class VICService : AbstractVICService
    {
        private VICService()
        {
        }

        public static readonly VICService Instance = new VICService();

        public override event EventHandler<string> OnReceiveDeviceMsg;
        public override event EventHandler<Vehicle> OnReceiveVehicleInfo;
        public override event EventHandler<string> OriginalVehicleInfoReceive;
        public override event EventHandler OnVehicleArrive;

        protected override void ReceiveVICInfo(byte[] buffer)
        {
            // Byte 3 holds the frame length, and bytes past it are ignored. For example, a length
            // of 20 means the trailer is read at index 19. A rejected frame is logged, and the
            // thread pauses for a second before returning.
            int bufLength = buffer[3];
            if (bufLength < 4)
            {
                LogHelper.Trace("车辆信息长度小于4  dataLength" + bufLength);
                Thread.Sleep(1000);
                return;
            }
            if (buffer[0] != 0xff)  //包头校验
            {
                LogHelper.Trace("车辆信息包头校验出错 recvdata" + JsonConvert.SerializeObject(buffer));
                Thread.Sleep(1000);
                return;
            }
            if (buffer[bufLength - 1] != 0xee)  //包尾校验
            {
                LogHelper.Trace("车辆信息包尾校验出错 recvdata" + JsonConvert.SerializeObject(buffer));
                Thread.Sleep(1000);
                return;
            }

            // The buffer is trimmed to the declared length, so handlers and the hex message only
            // see this frame.
            byte[] data = buffer.Take(bufLength).ToArray();

            // Byte 2 is the command. An unknown command is logged, but the raw message event below
            // still fires for it.
            int code = data[2];
            switch (code)
            {
                case 0x01:
                    UnpackVICInfo(data);
                    break;

                case 0x02:
                    OnVehicleArrived(data);
                    break;

                case 0x05:
                    HeartBeat(data);
                    break;

                default:
                    LogHelper.Trace("数据包命令无效:" + BitConverter.ToString(data));
                    break;
            }

            if (OnReceiveDeviceMsg != null)
            {
                // The hex text is space-separated, for example "FF 00 01 14".
                string msg = (BitConverter.ToString(data)).Replace('-', ' ');
                OnReceiveDeviceMsg?.Invoke(this, msg);
            }
        }

        protected override void UnpackVICInfo(byte[] data)
        {
            if (OnReceiveVehicleInfo != null)
            {
                // Fields are read at fixed offsets 4 to 15, so a 0x01 frame must be at least 16
                // bytes long.
                VICVehicle vehicle = new VICVehicle();
                vehicle.SerialNum = data[4];
                // Length, width and height are big-endian 16-bit values. For example, bytes 0x01
                // and 0x2C give 300.
                vehicle.Length = ((((data[5]) & 0xff) << 8) | (data[6]));
                vehicle.Width = ((((data[7]) & 0xff) << 8) | (data[8]));
                vehicle.Height = ((((data[9]) & 0xff) << 8) | (data[10]));
                vehicle.Model = data[11];
                vehicle.Direction = data[12];
                vehicle.Lane = data[13];
                vehicle.Speed = data[14];
                vehicle.Axles = data[15];
                OnReceiveVehicleInfo?.Invoke(this, vehicle);
            }
        }

        protected virtual void OnVehicleArrived(byte[] data)
        {
            if (OnVehicleArrive != null)
            {
                OnVehicleArrive?.Invoke(this, EventArgs.Empty);
            }
        }

        public override bool Detect()
        {
            // This device type always reports that it is not detected.
            return false;
        }

        /// <summary>
        /// Text input is ignored by this implementation.
        /// </summary>
        protected override void ReceiveVICInfo(string recvData)
        {
        }
    }

    public class VICServiceFactory
    {
        public static AbstractVICService Create(string name)
        {
            // Any name other than "IMIBES", null included, falls to the default VICService
            // singleton.
            switch (name)
            {
                case "IMIBES":
                    return IMIBESVICService.Instance;

                default:
                    return VICService.Instance;
            }
        }
    }
}
