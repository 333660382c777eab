/*
 * Queries two local WebSocket services, one on port 8080 for UKEY data and one on port 8081 for a
 * GPS position, by sending the text "influent" and taking the reply. Each call opens its own
 * connection and closes it before leaving the using block. The callback variants pass every
 * message received during a fixed 5000 ms wait to the caller and swallow every error. The
 * Task<string> variants return only the first message and throw TimeoutException when none arrives
 * within 5000 ms.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Weighing;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;
using System.Net.NetworkInformation;
using Newtonsoft.Json;
using System.Net.Http;
using WebSocketSharp;


namespace Customize.MiveNex
{
    public class SocketHelper:Customizer
    {
        /// <summary>
        /// 从8080端口获取UKEY
        /// </summary>
        /// <returns></returns>
        public static async Task GetUkeyData1(Action<string> callback)
        {
            using (var ws = new WebSocket("ws://127.0.0.1:8080/influent-api/websocket/getEvidence"))
            {
                try
                {
                    ws.Connect();
                    // The handler is attached before Send, so the reply to "influent" has a
                    // listener when it arrives.
                    ws.OnMessage += (sender, e) =>
                    {
                        // Runs once per message that arrives within the wait, so the caller may be
                        // called several times or not at all.
                        callback(e.Data);
                    };
                    ws.Send("influent");

                    // A fixed wait: once connected, the call takes about 5 s even if the reply
                    // comes at once.
                    await Task.Delay(5000);

                    ws.Close();

                }
                catch (Exception)
                {

                }
                finally
                {
                    // A connect failure is swallowed by the empty catch, so the caller gets
                    // neither a callback nor an error.
                    if (ws.IsAlive)
                    {
                        ws.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 从8080端口异步获取UKEY
        /// </summary>
        /// <returns></returns>
        public static async Task<string> GetUkeyDataAsync()
        {
            using (var ws = new WebSocket("ws://127.0.0.1:8080/influent-api/websocket/getEvidence"))
            {

                // Completed by the first message; TrySetResult ignores later ones.
                var tcs = new TaskCompletionSource<string>();
                
                try
                {
                    ws.Connect();
                    ws.OnMessage += (sender, e) =>
                    {
                        tcs.TrySetResult(e.Data);
                    };
                    ws.Send("influent");
                    // Gives up after the same 5000 ms window as GetUkeyData1 when the service
                    // closes the connection or never replies; finally then closes the socket.
                    if (await Task.WhenAny(tcs.Task, Task.Delay(5000)) != tcs.Task)
                    {
                        throw new TimeoutException("UKEY服务未应答");
                    }
                    // The task is already complete here, so this await returns the reply at once.
                    return await tcs.Task;
                }
                catch (Exception ex)
                {
                    // Faults the source so nothing is left waiting on it, then rethrows so the
                    // caller sees the timeout or connection error.
                    tcs.TrySetException(ex);
                    throw;
                }
                finally
                {
                    if (ws.IsAlive)
                    {
                        ws.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 获取GPS位置信息
        /// </summary>
        /// <returns></returns>
        public static async Task<string> GetGpsData()
        {
            // Follows the same steps as GetUkeyDataAsync against port 8081; only the timeout
            // message differs.
            using (var ws = new WebSocket("ws://127.0.0.1:8081/influent-api/websocket/getGpsPosition"))
            {

                var tcs = new TaskCompletionSource<string>();

                try
                {
                    ws.Connect();
                    ws.OnMessage += (sender, e) =>
                    {
                        tcs.TrySetResult(e.Data);
                    };
                    ws.Send("influent");
                    if (await Task.WhenAny(tcs.Task, Task.Delay(5000)) != tcs.Task)
                    {
                        throw new TimeoutException("GPS服务未应答");
                    }
                    return await tcs.Task;
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                    throw;
                }
                finally
                {
                    if (ws.IsAlive)
                    {
                        ws.Close();
                    }
                }
            }
        }


        /// <summary>
        /// 从8081端口获取GPS位置信息
        /// </summary>
        /// <returns></returns>
        public static async Task GetGpsData1(Action<string> callback)
        {
            // Matches GetUkeyData1 apart from the port and the path.
            using (var ws = new WebSocket("ws://127.0.0.1:8081/influent-api/websocket/getGpsPosition"))
            {
                try
                {
                    ws.Connect();
                    ws.OnMessage += (sender, e) =>
                    {
                        callback(e.Data);
                    };
                    ws.Send("influent");

                    await Task.Delay(5000);

                    ws.Close();

                }
                catch (Exception)
                {

                }
                finally
                {
                    if (ws.IsAlive)
                    {
                        ws.Close();
                    }
                }
            }
        }
    }
}
