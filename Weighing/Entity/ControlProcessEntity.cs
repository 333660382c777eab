/*
 * Holds one named control process as a flat record of string settings, one for each device step or
 * event: ground coils, gates, traffic lights, gratings, plate and VIN recognition, card readers,
 * lifting, weighing, printing, resetting and recording. The class attributes tie it to the
 * ControlProcess table and make ProcessName its key, marked as not auto-incrementing, so a caller
 * has to set ProcessName itself before the record can be identified. Every property is a String
 * over a private backing field, with a bare getter and setter. Nothing is checked, converted or
 * defaulted, so each value starts as null and its meaning rests entirely with the code that reads
 * it.
 */
using System;
using Weighing.Comm;

namespace Weighing.Entity
{
    /// <summary>
    /// Keyed by ProcessName rather than a numeric id, and marked not auto-incrementing, so two
    /// processes with the same name would share one key.
    /// </summary>
    [Table("ControlProcess")]
    [PrimaryKey("ProcessName", AutoIncrement = false)]
    public class ControlProcessEntity: BaseEntity
    {  
        /// <summary>
        /// Assigns nothing, so a new instance has every property null; a caller that stores it must
        /// at least fill ProcessName.
        /// </summary>
        public ControlProcessEntity()
        {

        }

        /// <summary>
        /// 流程名称
        /// </summary>
        private string _ProcessName;
        /// <summary>
        /// This is the key value, so changing it on a loaded instance changes which record the
        /// instance identifies.
        /// </summary>
        public String ProcessName
        {
            get { return _ProcessName; }
        set { _ProcessName = value; }
        }
        /// <summary>
        /// 地感1
        /// </summary>
        private string _GroundCoil_1;
        /// <summary>
        /// The _1 and _2 suffixes here and on the following properties form parallel sets of
        /// settings. Nothing in this class ties a _1 value to its _2 counterpart, so each must be
        /// set separately.
        /// </summary>
        public String GroundCoil_1
        {
            get { return _GroundCoil_1; }
        set { _GroundCoil_1 = value; }
        }
        /// <summary>
        /// 地感2
        /// </summary>
        private string _GroundCoil_2;
        public String GroundCoil_2
        {
            get { return _GroundCoil_2; }
        set { _GroundCoil_2 = value; }
        }
        /// <summary>
        /// 道闸开闸1
        /// </summary>
        private string _GateOpen_1;
        /// <summary>
        /// Gate opening and closing are independent strings, so setting GateOpen_1 leaves
        /// GateClose_1 unchanged, and either can stay null while the other is set.
        /// </summary>
        public String GateOpen_1
        {
            get { return _GateOpen_1; }
        set { _GateOpen_1 = value; }
        }
        /// <summary>
        /// 道闸关闸1
        /// </summary>
        private string _GateClose_1;
        public String GateClose_1
        {
            get { return _GateClose_1; }
        set { _GateClose_1 = value; }
        }
        /// <summary>
        /// 道闸开闸2
        /// </summary>
        private string _GateOpen_2;
        public String GateOpen_2
        {
            get { return _GateOpen_2; }
        set { _GateOpen_2 = value; }
        }
        /// <summary>
        /// 道闸关闸2
        /// </summary>
        private string _GateClose_2;
        public String GateClose_2
        {
            get { return _GateClose_2; }
        set { _GateClose_2 = value; }
        }
        /// <summary>
        /// 开红绿灯1
        /// </summary>
        private string _TrafficLightOpen_1;
        /// <summary>
        /// Opening and closing each traffic light are stored as two separate values rather than one
        /// state, so both may be set, or both left null, without any check here.
        /// </summary>
        public String TrafficLightOpen_1
        {
            get { return _TrafficLightOpen_1; }
        set { _TrafficLightOpen_1 = value; }
        }
        /// <summary>
        /// 关红绿灯1
        /// </summary>
        private string _TrafficLightClose_1;
        public String TrafficLightClose_1
        {
            get { return _TrafficLightClose_1; }
        set { _TrafficLightClose_1 = value; }
        }
        /// <summary>
        /// 开红绿灯2
        /// </summary>
        private string _TrafficLightOpen_2;
        public String TrafficLightOpen_2
        {
            get { return _TrafficLightOpen_2; }
        set { _TrafficLightOpen_2 = value; }
        }
        /// <summary>
        /// 关红绿灯2
        /// </summary>
        private string _TrafficLightClose_2;
        public String TrafficLightClose_2
        {
            get { return _TrafficLightClose_2; }
        set { _TrafficLightClose_2 = value; }
        }
        /// <summary>
        /// 光栅1
        /// </summary>
        private string _Grating_1;
        /// <summary>
        /// Each of the four gratings has a pair of values: the Grating_n value and a separate
        /// GratingTriggered_n value. They are kept in distinct strings, so the two can differ.
        /// </summary>
        public String Grating_1
        {
            get { return _Grating_1; }
        set { _Grating_1 = value; }
        }
        /// <summary>
        /// 光栅1触发
        /// </summary>
        private string _GratingTriggered_1;
        public String GratingTriggered_1
        {
            get { return _GratingTriggered_1; }
        set { _GratingTriggered_1 = value; }
        }
        /// <summary>
        /// 光栅2
        /// </summary>
        private string _Grating_2;
        public String Grating_2
        {
            get { return _Grating_2; }
        set { _Grating_2 = value; }
        }
        /// <summary>
        /// 光栅2触发
        /// </summary>
        private string _GratingTriggered_2;
        public String GratingTriggered_2
        {
            get { return _GratingTriggered_2; }
        set { _GratingTriggered_2 = value; }
        }
        /// <summary>
        /// 光栅3
        /// </summary>
        private string _Grating_3;
        public String Grating_3
        {
            get { return _Grating_3; }
        set { _Grating_3 = value; }
        }
        /// <summary>
        /// 光栅3触发
        /// </summary>
        private string _GratingTriggered_3;
        public String GratingTriggered_3
        {
            get { return _GratingTriggered_3; }
        set { _GratingTriggered_3 = value; }
        }
        /// <summary>
        /// 光栅4
        /// </summary>
        private string _Grating_4;
        public String Grating_4
        {
            get { return _Grating_4; }
        set { _Grating_4 = value; }
        }
        /// <summary>
        /// 光栅4触发
        /// </summary>
        private string _GratingTriggered_4;
        /// <summary>
        /// This is the fourth and last grating pair. A fifth grating would need both a Grating_5
        /// and a GratingTriggered_5 property with backing fields in the same pattern.
        /// </summary>
        public String GratingTriggered_4
        {
            get { return _GratingTriggered_4; }
        set { _GratingTriggered_4 = value; }
        }
        /// <summary>
        /// 车牌识别1
        /// </summary>
        private string _car_numberRecognition1;
        /// <summary>
        /// Unlike most properties here, the recognition properties use lower-case prefixes and no
        /// underscore before the index, so renaming one changes the public member name every caller
        /// uses.
        /// </summary>
        public String car_numberRecognition1
        {
            get { return _car_numberRecognition1; }
        set { _car_numberRecognition1 = value; }
        }
        /// <summary>
        /// 车牌识别2
        /// </summary>
        private string _car_numberRecognition2;
        public String car_numberRecognition2
        {
            get { return _car_numberRecognition2; }
        set { _car_numberRecognition2 = value; }
        }
        /// <summary>
        /// VIN识别1
        /// </summary>
        private string _vin_numberRecognition1;
        public String vin_numberRecognition1
        {
            get { return _vin_numberRecognition1; }
        set { _vin_numberRecognition1 = value; }
        }
        /// <summary>
        /// VIN识别2
        /// </summary>
        private string _vin_numberRecognition2;
        public String vin_numberRecognition2
        {
            get { return _vin_numberRecognition2; }
        set { _vin_numberRecognition2 = value; }
        }
        /// <summary>
        /// 远距离读卡1
        /// </summary>
        private string _RemoteCardRead1;
        /// <summary>
        /// The two remote card readers carry indices 1 and 2, while the single close-range reader
        /// is CardRead1 with no second counterpart.
        /// </summary>
        public String RemoteCardRead1
        {
            get { return _RemoteCardRead1; }
        set { _RemoteCardRead1 = value; }
        }
        /// <summary>
        /// 远距离读卡2
        /// </summary>
        private string _RemoteCardRead2;
        public String RemoteCardRead2
        {
            get { return _RemoteCardRead2; }
        set { _RemoteCardRead2 = value; }
        }
        /// <summary>
        /// 近距离读卡
        /// </summary>
        private string _CardRead1;
        public String CardRead1
        {
            get { return _CardRead1; }
        set { _CardRead1 = value; }
        }
        /// <summary>
        /// 上升
        /// </summary>
        private string _GoUp;
        /// <summary>
        /// GoUp and GoDown are separate settings rather than one direction value, so nothing stops
        /// both being set at once.
        /// </summary>
        public String GoUp
        {
            get { return _GoUp; }
        set { _GoUp = value; }
        }
        /// <summary>
        /// 下降
        /// </summary>
        private string _GoDown;
        public String GoDown
        {
            get { return _GoDown; }
        set { _GoDown = value; }
        }
        /// <summary>
        /// 称重稳定
        /// </summary>
        private string _StableWeight;
        /// <summary>
        /// The stable-weight step and the save step are separate strings, and nothing here requires
        /// one to be set when the other is.
        /// </summary>
        public String StableWeight
        {
            get { return _StableWeight; }
        set { _StableWeight = value; }
        }
        /// <summary>
        /// 称重保存
        /// </summary>
        private string _WeighingSave;
        public String WeighingSave
        {
            get { return _WeighingSave; }
        set { _WeighingSave = value; }
        }
        /// <summary>
        /// 打印模块
        /// </summary>
        private string _Print;
        /// <summary>
        /// Print and Reset are plain strings like the others and can be null, which a caller has to
        /// handle before using them.
        /// </summary>
        public String Print
        {
            get { return _Print; }
        set { _Print = value; }
        }
        /// <summary>
        /// 复位模块
        /// </summary>
        private string _Reset;
        public String Reset
        {
            get { return _Reset; }
        set { _Reset = value; }
        }
        /// <summary>
        /// 开始录计数
        /// </summary>
        private string _StartRecord;
        /// <summary>
        /// Starting and stopping the recording count are two independent values, and no ordering
        /// between them is enforced in this class.
        /// </summary>
        public String StartRecord
        {
            get { return _StartRecord; }
        set { _StartRecord = value; }
        }
        /// <summary>
        /// 停止录计数
        /// </summary>
        private string _StopRecord;
        public String StopRecord
        {
            get { return _StopRecord; }
        set { _StopRecord = value; }
        }
        /// <summary>
        /// 车轴识别
        /// </summary>
        private string _AxleDetection;
        public String AxleDetection
        {
            get { return _AxleDetection; }
        set { _AxleDetection = value; }
        }
        /// <summary>
        /// 地感1失
        /// </summary>
        private string _GroundCoilLost_1;
        /// <summary>
        /// Besides GroundCoil_1, each coil has two more values: one for a lost signal and one for
        /// the lost-then-regained transition. That gives three distinct settings per coil, with no
        /// enforced relation between them.
        /// </summary>
        public String GroundCoilLost_1
        {
            get { return _GroundCoilLost_1; }
        set { _GroundCoilLost_1 = value; }
        }
        /// <summary>
        /// 地感1从失到得
        /// </summary>
        private string _GroundCoilLostOnce_1;
        public String GroundCoilLostOnce_1
        {
            get { return _GroundCoilLostOnce_1; }
        set { _GroundCoilLostOnce_1 = value; }
        }
        /// <summary>
        /// 地感2失
        /// </summary>
        private string _GroundCoilLost_2;
        public String GroundCoilLost_2
        {
            get { return _GroundCoilLost_2; }
        set { _GroundCoilLost_2 = value; }
        }
        /// <summary>
        /// 地感2从失到得
        /// </summary>
        private string _GroundCoilLostOnce_2;
        public String GroundCoilLostOnce_2
        {
            get { return _GroundCoilLostOnce_2; }
        set { _GroundCoilLostOnce_2 = value; }
        }
        /// <summary>
        /// 人脸识别
        /// </summary>
        private string _FaceRecognition;
        public String FaceRecognition
        {
            get { return _FaceRecognition; }
        set { _FaceRecognition = value; }
        }
        /// <summary>
        /// 二维码/条形码
        /// </summary>
        private string _scan;
        public String scan
        {
            get { return _scan; }
            set { _scan = value; }
        }
        /// <summary>
        /// 流程编号内容 是或否
        /// </summary>
        private string _isOr;
        /// <summary>
        /// Stored as a string even though its summary describes yes/no content, so no bool
        /// conversion happens here, and a caller comparing it must match the exact stored text.
        /// </summary>
        public String isOr
        {
            get { return _isOr; }
            set { _isOr = value; }
        }
    }
}
