/*
 * Keeps a TCP client link to a vehicle profile device and hands what arrives to parsing hooks that
 * a subclass supplies. The constructor caches enable, IP and port from SysOptions and prepares a
 * one-second timer that stays off until Start. Each tick is guarded against overlap; it closes the
 * socket when the device is disabled, and otherwise, once 15 seconds have passed since _sendTime,
 * connects and starts a background receive thread. That thread passes raw chunks to
 * ReceiveVICInfo(byte[]), or, when ReceptJson is set, joins UTF-8 text into whole JSON objects for
 * ReceiveVICInfo(string). Stop disables the timer, which ends the receive loop, and closes the
 * socket; SetSettings saves new options and refreshes the cached values under _locker.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Timers;
using Weighing.Entity;

namespace Weighing.BLL.VIC
{
    /// <summary>
    /// 车辆信息采集设备通讯接口
    /// </summary>
    public abstract class AbstractVICService
    {
        private string _deviceIP;                                               //设备IP地址
        private int _devicePort;                                                //设备端口
        private bool _enableVIC;                                                //是否启用车辆点云仪
        /// <summary>
        /// Runs Timer_Elapsed on a thread pool thread every 1000 ms while enabled; its Enabled
        /// state also serves as the running flag that Running and Receive read.
        /// </summary>
        private System.Timers.Timer _connectTimer;                              //通讯定时器
        private Socket _socket = null;
        /// <summary>
        /// Identity of the newest receive thread; each running Receive loop compares itself with
        /// this and exits once it is no longer the newest.
        /// </summary>
        private volatile Thread _receiveThread;                                 //当前数据接收线程
        /// <summary>
        /// Holds 0 when no tick is in progress and 1 while one is; it is changed only through
        /// Interlocked, so two ticks never run the body at once.
        /// </summary>
        private int _connecting;                                                //定时器处理进行中标志

        /// <summary>
        /// 构造函数
        /// </summary>
        public AbstractVICService()
        {
            try
            {
                //通过系统配置读取车辆信息模块相关硬件设备配置参数（把配置参数缓存到静态类的静态变量中）

                VICEnable = _sysOptions.VehicleInfoCollectionEnable;
                // _sysOptions and _locker come from field initializers, which run before this
                // body, so both are ready when these setters lock and read.
                VICIP = _sysOptions.VehicleInfoCollectionIP;
                VICPort = _sysOptions.VehicleInfoCollectionPort;

                //创建数据通讯定时器
                _connectTimer = new System.Timers.Timer();

                //定时器时间间隔1秒
                _connectTimer.Interval = 1000;
                
                //设置数据处理定时器不使能（启动时根据参数设置状态去设置其真实状态）
                _connectTimer.Enabled = false;

                //数据通讯定时器超时处理
                _connectTimer.Elapsed += new System.Timers.ElapsedEventHandler(Timer_Elapsed);
            }
            catch(System.Exception ex)
            {
                LogHelper.Error("垂直对比传感器初始化: " + ex.ToString());
            }
        }

        /// <summary>
        /// 点云仪IP地址
        /// </summary>
        public string DeviceIP
        {
            get
            {
                // Returns the cached value set from options or SetSettings, not one read back from
                // the socket.
                return _deviceIP;
            }
        }

        /// <summary>
        /// 设置点云仪IP地址
        /// </summary>
        private string VICIP
        {
            set
            {
                lock (_locker)
                {
                    _deviceIP = value;
                }
            }
        }

        /// <summary>
        /// 点云仪端口
        /// </summary>
        public int DevicePort
        {
            get
            {
                return _devicePort;
            }
        }

        /// <summary>
        /// 设置点云仪端口
        /// </summary>
        private int VICPort
        {
            set
            {
                lock (_locker)
                {
                    _devicePort = value;
                }
            }
        }

        /// <summary>
        /// 点云仪是否可用（读取）
        /// </summary>
        public bool Enable
        {
            get
            {
                return _enableVIC;
            }
        }

        /// <summary>
        /// 设置点云仪是否可用
        /// </summary>
        private bool VICEnable
        {
            set
            {
                lock (_locker)
                {
                    _enableVIC = value;
                }
            }
        }

        /// <summary>
        /// 点云仪是否正在运行
        /// </summary>
        public bool Running
        {
            get
            {
                // Reports whether polling is on, not whether the socket is connected.
                return _connectTimer.Enabled;
            }
        }

        /// <summary>
        /// 定时器超时处理函数：对点云仪进行轮循处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // A tick that fires while the previous one is still working, for example blocked in
            // Socket.Connect, returns at once instead of starting a second connect.
            if (Interlocked.CompareExchange(ref _connecting, 1, 0) != 0)
            {
                return;
            }
            // Trace: _sendTime starts 15 seconds in the past, so the first tick finds 15 or more
            // seconds elapsed and connects. While connected, each tick resets _sendTime, so
            // ConnectDevice is not reached. If the link drops at t=0 right after a reset, ticks at
            // t=1 through t=14 return early and the tick near t=15 reconnects. A failed connect
            // leaves _sendTime unchanged, so it is retried on every following tick.
            try
            {
                //如果没有使能“点云仪设备 ”，不执行任何动作（直接退出）
                if (!_enableVIC)
                {
                    //关闭设备通讯端口
                    CloseDevice();
                    // Disabling through SetSettings therefore closes the socket within about one
                    // tick.
                    return;
                }
                
                //如果距上次收发不足15秒
                if ((DateTime.Now - _sendTime).TotalSeconds < 15)
                {
                    //如果数据套接字状态是活动状态，不超时
                    if(_socket!=null && _socket.Connected)
                    {
                        //更新发送时间，清零复位
                        _sendTime = DateTime.Now;
                    }
                    // Returning here skips ConnectDevice both for a live socket and for one that
                    // dropped less than 15 seconds ago.
                    return;
                }
                //创建数据套接字，连接远程设备，启动数据接收进程
                ConnectDevice();                
            }
            catch (System.Exception ex)
            {
                LogHelper.Error("定时器超时处理函数，轮循点云仪: " + ex.ToString());
            }
            finally
            {
                // Released in finally so that an exception in one tick cannot block every later
                // tick.
                Interlocked.Exchange(ref _connecting, 0);
            }
        }

        /// <summary>
        /// 创建数据套接字，连接远程点云仪设备，启动接收数据处理线程
        /// </summary>
        protected virtual void ConnectDevice()
        {
            try
            {
                //如果数据套接字为空或者不是连接状态
                if (_socket == null || !_socket.Connected)
                {
                    //创建数据套接字
                    _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    // IPAddress.Parse throws on a null or malformed address; the catch below logs
                    // it and the next tick tries again.
                    IPEndPoint ipEndPoint = new IPEndPoint(IPAddress.Parse(_deviceIP), _devicePort);

                    //与服务器建立连接
                    _socket.Connect(ipEndPoint);

                    //更新发送时间，清零复位
                    _sendTime = DateTime.Now;
                }

                //监视远程点云仪设备
                #region//启动数据接收进程
                Thread th = new Thread(Receive);
                // A new receive thread is started on every call, including when the socket was
                // already connected. Each thread runs until the timer is disabled or a newer one replaces it.
                th.IsBackground = true;
                // Stored before Start so the new thread passes its identity check on its first
                // pass, while any older thread sees the change and exits at its next loop.
                _receiveThread = th;
                th.Start();
                #endregion//启动数据接收进程
            }
            catch (System.Exception e)
            {
                LogHelper.Error("创建数据套接字，连接远程点云仪设备: " + e.ToString());
            }
        }

        /// <summary>
        /// 关闭点云仪设备，关闭设备端口
        /// </summary>
        protected virtual void CloseDevice()
        {
            try
            {
                //如果数据套接字存在，并且是连接状态
                if (_socket != null && _socket.Connected)
                {
                    //关闭数据收发
                    _socket.Shutdown(SocketShutdown.Both);
                    //关闭数据套接字
                    _socket.Close();
                    // A null socket makes the receive loop sleep and wait, and makes the next
                    // ConnectDevice build a fresh socket.
                    _socket = null;
                }
            }
            catch (System.Exception e)
            {
                LogHelper.Error("关闭点云仪设备，关闭设备端口: " + e.ToString());
            }
        }

        /// <summary>
        /// 启动点云仪数据通讯定时器
        /// </summary>
        public virtual void Start()
        {
            try
            {
                LogHelper.Trace("启动点云仪数据通讯定时器");
                 // The first Elapsed comes one interval after enabling, so the first connect
                 // attempt happens about a second after Start.
                 _connectTimer.Enabled = true;
            }
            catch (System.Exception e)
            {
                LogHelper.Error("启动点云仪数据通讯定时器: " + e.ToString());
            }
        }

        /// <summary>
        /// 停止点云仪数据通讯定时器
        /// </summary>
        public virtual void Stop()
        {
            try
            {
                LogHelper.Trace("停止点云仪数据通讯定时器");
                 _connectTimer.Enabled = false;
                // Shutting the socket also releases a receive thread blocked in Receive or Read.
                // That call either returns 0 or throws, and on its next pass the thread sees the
                // timer off and exits.
                CloseDevice();
            }
            catch (System.Exception e)
            {
                LogHelper.Error("停止点云仪数据通讯定时器: " + e.ToString());
            }
        }

        /// <summary>
        /// 向远程点云仪发送数据
        /// </summary>
        /// <param name="data">数据</param>
        protected void SendData(byte[] data)
        {
            try
            {
                //如果数据套接字不为空，并且连接成功
                if (_socket?.Connected == true)
                {
                    //向服务器发送数据
                    _socket.Send(data);
                }
            }
            catch(Exception e)
            {
                // Only the message is logged here; data sent while disconnected is dropped without
                // any log.
                LogHelper.Error("向远程点云仪发送数据: "+e.Message);
            }
        }

        /// <summary>
        /// 设置点云仪参数（在服务器配置程序调用）
        /// </summary>
        /// <param name="ip">点云仪ip</param>
        /// <param name="port">点云仪port</param>
        /// <param name="enabled">是否使能</param>
        /// <returns>成功与否</returns>
        public virtual bool SetSettings(string ip,int port,bool enabled,string model,bool receptJson)
        {
            try
            {
                if (enabled)
                {
                    // IP and port are checked only when enabling; saving a disabled device accepts
                    // any IP and port.
                    if (string.IsNullOrWhiteSpace(ip) || port < 1)
                    {
                        return false;
                    }
                }                
                // Written to the shared options object and saved first, so the cached fields below
                // change only after OptionsHelper.Save returns.
                _sysOptions.VehicleInfoCollectionEnable = enabled;
                _sysOptions.VehicleInfoCollectionIP = ip;
                _sysOptions.VehicleInfoCollectionPort = port;
                _sysOptions.VehicleProfileModel = model;
                _sysOptions.ReceptJson = receptJson;
                OptionsHelper.Save(_sysOptions);

                // The next tick picks up these values: a disabled device is closed, and a changed
                // IP or port is used at the next connect. model and ReceptJson are only stored in
                // options; Receive reads ReceptJson through _sysOptions on each pass, so the
                // receive mode switches at the next read.
                VICIP = ip;
                VICPort = port;
                VICEnable = enabled;
                return true;
            }
            catch (System.Exception e)
            {
                LogHelper.Error("设置点云仪参数: " + e.ToString());
                return false;
            }
        }

        /// <summary>
        ///  接收点云仪数据
        /// </summary>
        protected virtual void Receive()
        {
            // Loops until the timer is disabled or a newer receive thread replaces this one. An exception is logged and followed by a
            // one-second pause, so a broken socket does not spin.
            // JSON text is decoded as UTF-8 and held until its message is complete; each receive
            // thread (one per connection) keeps its own.
            Decoder jsonDecoder = Encoding.UTF8.GetDecoder();
            StringBuilder pendingJson = new StringBuilder();
            while (true)
            {
                try
                {
                    //如果计数已经被禁止
                    if (!_connectTimer.Enabled)
                    {
                        // Stop disables the timer, which ends this thread on its next pass.
                        break;
                    }

                    //如果已有新的接收线程，退出
                    if (Thread.CurrentThread != _receiveThread)
                    {
                        // A thread replaced by a newer ConnectDevice call exits here, so older
                        // threads stop once their current read finishes.
                        break;
                    }

                    //如果数据套接字为空或者不是连接状态
                    if (_socket == null || !_socket.Connected)
                    {
                        // With no socket yet, or after it was closed, the thread waits for the
                        // timer to reconnect instead of spinning.
                        Thread.Sleep(1000);
                        continue;
                    }
                                        
                    // Each Receive or Read returns at most 1024 bytes. A binary frame split
                    // across reads reaches the parser in separate pieces; JSON is joined first.
                    byte[] recvData = new byte[1024];
                    // The mode is read from the shared options on every pass, so a SetSettings
                    // change takes effect without a restart.
                    if (!_sysOptions.ReceptJson)
                    {
                        //获取数据套接字中的数据
                        int nRecvLen = _socket.Receive(recvData);
                        // Receive returning 0 means the peer closed the connection; closing here
                        // nulls _socket, so the next pass waits and the timer reconnects.
                        if (nRecvLen == 0)
                        {
                            CloseDevice();
                            continue;
                        }

                        //创建字节缓冲区，对接收到的数据进行处理
                        byte[] buffer = recvData.Take(nRecvLen).ToArray();

                        // Runs on this receive thread, so a slow or sleeping parser delays the
                        // next read.
                        ReceiveVICInfo(buffer);
                    }
                    else
                    {
                        // A NetworkStream built this way does not own the socket, so disposing it
                        // at the end of each pass leaves the connection open.
                        using (NetworkStream networkStream = new NetworkStream(_socket))
                        {
                            // A read of 0 bytes means the peer closed; nothing is dispatched, and
                            // the socket is closed so the timer reconnects.
                            int bytesRead = networkStream.Read(recvData, 0, recvData.Length);
                            if (bytesRead > 0)
                            {
                                // 将字节数组转换为字符串
                                char[] chars = new char[Encoding.UTF8.GetMaxCharCount(bytesRead)];
                                // GetChars returns how many chars it produced. A UTF-8 sequence
                                // cut off at the end of this read stays inside the decoder and is
                                // completed by the next read, and GetMaxCharCount sizes the array
                                // large enough for that case.
                                pendingJson.Append(chars, 0, jsonDecoder.GetChars(recvData, 0, bytesRead, chars, 0));
                                string receivedJson;
                                // Drains every complete object now buffered, in arrival order. For
                                // example, a read holding two whole objects and the start of a
                                // third dispatches two and keeps the partial one for the next
                                // read.
                                while ((receivedJson = TakeJson(pendingJson)) != null)
                                {
                                    LogHelper.Trace("接收到的JSON数据：" + receivedJson);
                                    // 触发事件并传递接收到的数据
                                    ReceiveVICInfo(receivedJson);
                                }
                            }
                            else
                            {
                                CloseDevice();
                            }
                        }
                    }
                    
                }
                catch (System.Exception e)
                {
                    // Every exception lands here, including those thrown by subclass parsers, so a
                    // parser failure drops that data and the loop carries on.
                    LogHelper.Error("接收点云仪数据: " + e.ToString());
                    Thread.Sleep(1000);                    
                }
                
            }
        }

        /// <summary>
        /// 取出已接收文本开头的第一个完整JSON对象，尚不完整时返回null
        /// </summary>
        private static string TakeJson(StringBuilder pending)
        {
            // Trace for the text xx{"a":"}"}{"b: the two x are skipped at depth 0, the brace at
            // index 2 sets start=2, the } inside quotes is ignored, and the } at index 10 brings
            // depth to 0. So {"a":"}"} is returned, and everything up to index 10, including the
            // leading xx, is removed, leaving {"b; the next call finds no closing brace and
            // returns null.
            int depth = 0, start = 0;
            bool quoted = false;
            for (int i = 0; i < pending.Length; i++)
            {
                char c = pending[i];
                if (quoted)
                {
                    // Skips the character after a backslash so that an escaped quote does not end
                    // the string.
                    if (c == '\\') i++;
                    else if (c == '"') quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == '{' && depth++ == 0) start = i;
                else if (c == '}' && depth > 0 && --depth == 0)
                {
                    // Scanning restarts from index 0 on each call; nothing carries over between
                    // calls except the unconsumed text.
                    string json = pending.ToString(start, i - start + 1);
                    pending.Remove(0, i + 1);
                    return json;
                }
            }
            return null;
        }

        /// <summary>
        /// 心跳处理，更新发送时间
        /// </summary>
        /// <param name="data"></param>
        protected virtual void HeartBeat(byte[] data) 
        {
            // Moving _sendTime forward keeps the 15-second check in Timer_Elapsed from triggering
            // a reconnect.
            lock (_locker)
            {
                //更新发送时间，清零复位
                _sendTime = DateTime.Now;
            }
        }

        #region//定义属性/变量

        /// <summary>
        /// 定义收到设备消息事件
        /// </summary>
        public abstract event EventHandler<string> OnReceiveDeviceMsg;

        /// <summary>
        /// 定义车辆信息事件
        /// </summary>
        public abstract event EventHandler<Vehicle> OnReceiveVehicleInfo;

        /// <summary>
        /// 定义原始车辆信息事件
        /// </summary>
        public abstract event EventHandler<string> OriginalVehicleInfoReceive;

        /// <summary>
        /// 定义车辆到达事件
        /// </summary>
        public abstract event EventHandler OnVehicleArrive;

        /// <summary>
        /// 点云仪配置参数（读取服务器通过配置程序配置参数，或采用默认配置参数）
        /// </summary>
        private SysOptions _sysOptions = SysOptions.Instance;

        /// <summary>
        /// 发送/接受时间
        /// </summary>
        private DateTime _sendTime = DateTime.Now.AddSeconds(-15);

        /// <summary>
        /// 是否检测到点云仪是否在线（连接上了）
        /// </summary>
        /// <returns></returns>
        public abstract bool Detect();

        

        #region Abstract

        /// <summary>
        /// 数据解析抽象方法（二进制数据）,需由后续各个点云仪厂家编写
        /// </summary>
        /// <param name="recvData">接收到的数据</param>
        protected abstract void ReceiveVICInfo(byte[] recvData);

        /// <summary>
        /// 数据解析抽象方法（标准格式的车辆外廓数据），需要点云仪厂家实现
        /// </summary>
        /// <param name="recvData">接收到的数据</param>
        protected abstract void UnpackVICInfo(byte[] recvData);

        /// <summary>
        /// 数据解析接口
        /// </summary>
        /// <param name="recvData">接收到的数据</param>
        protected abstract void ReceiveVICInfo(string recvData);

        /// <summary>
        /// 临界访问区
        /// </summary>
        protected readonly object _locker = new object();
        #endregion

        #endregion
    }
}
