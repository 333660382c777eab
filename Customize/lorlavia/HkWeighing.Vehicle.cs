/*
 * Drives point-cloud vehicle detection from the scale weight. Under G_taskLock, each call starts a
 * new round when there is no reference weight or the bridge weight has moved by at least
 * RedetectWeight, and starts the service if it is stopped. It sends one Detect while the round is
 * within DetectionDuration seconds.
 */
using System;
using Weighing;

namespace Customize.lorlavia
{
    /// <summary>
    /// HkWeighing 的点云仪（车辆轮廓）检测：车辆信息经 VicService.OnReceiveVehicleInfo 回写表单（见 VicService_OnReceiveVehicleInfo）。
    /// </summary>
    public partial class HkWeighing
    {
        /// <summary>
        /// 保存前调用。重量比上一轮检测的起始重量变化达到 RedetectWeight 时开始新一轮检测；
        /// 一轮检测持续 DetectionDuration 秒，期间每次调用向点云仪发一次探测指令。
        /// </summary>
        private void HkWeighing_OnReceiveVehicleInfo()
        {
            if (VicService == null)
                return;
            lock (G_taskLock)
            {
                var weight = IMain.BridgeWeight;
                // For example, with RedetectWeight 500 and a start weight of 20000, a weight of
                // 20300 keeps the round and 19400 starts a new one.
                if (!beginWeight.HasValue || Math.Abs(weight - beginWeight.Value) >= RedetectWeight)
                {
                    beginWeight = weight;
                    task_10S_1mins_lastdetected = DateTime.Now;
                    if (!VicService.Running)
                    {
                        VicService.Start();
                    }
                    LogHelper.Customize($"重量{weight}开始检测车辆信息");
                }
                if ((DateTime.Now - task_10S_1mins_lastdetected).TotalSeconds <= DetectionDuration)
                {
                    VicService.Detect();
                }
            }
        }
    }
}
