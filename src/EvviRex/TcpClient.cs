/*
 * Keeps one TCP connection to a game server on a background loop, reconnecting whenever a
 * connection attempt, the registration handshake or an I/O step fails. Start repeatedly calls
 * SocketConnet, which picks an endpoint, connects, sends a register message and then hands control
 * to ReceiveLoops. Other threads only enqueue outgoing messages through SocketSend. The network
 * loop sends those messages once the server has accepted registration, tracks them until a reply
 * with the same Identifier arrives or they time out, and pushes results and status notices to
 * MessageQueue for consumers elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Common;
using LitJson;
using PritaTra;
using UnityEngine;
using Random = System.Random;

namespace EvviRex
{
    /// <summary>
    /// Notice: 1. message whose cmd is "echo" is not saved to _sent_messages.
    /// </summary>
    public class TcpClient
    {
        /// <summary>
        /// Must be set to this client before Start runs, because ReceiveLoops reads the socket
        /// through Instance rather than through the current object.
        /// </summary>
        public static TcpClient Instance { get; set; }

        /// <summary>
        /// Cmd value carried by the connection-status notices pushed to MessageQueue: code 0 on
        /// connect, 100010 on failed connect and 100011 on a socket error.
        /// </summary>
        public const string NETWORKING_STATUS = "networking_status";

        private Socket _socket;
        private string _host;
        private int _port;

        /// <summary>
        /// Cleared only by Exit. Both Start and ReceiveLoops test it at the top of each pass, so
        /// they stop at their next iteration rather than at once.
        /// </summary>
        private bool _loopForever = true;

        private IPEndPoint ipEnd;
        /// <summary>
        /// Unix time of the last failure notice, used by HandleFailed to throttle notices. It
        /// starts at zero, so the first failure is always reported.
        /// </summary>
        private long lastErrorSent;
        /// <summary>
        /// Count of connection attempts, incremented after every attempt whether it succeeds or
        /// fails. GetIPEndPoint uses it to rotate through endpoints.
        /// </summary>
        private int RetryTimes;
        /// <summary>
        /// Seconds timestamp of the last successful TCP connect. ReceiveLoops gives the register
        /// reply 10 seconds from this moment.
        /// </summary>
        private double connectedTime;

        /// <summary>
        /// Outgoing messages written by any thread under a lock and drained one per loop pass by
        /// the network thread. The 100 is only an initial capacity, not a limit.
        /// </summary>
        private Queue<SentMessage> _message_queue = new Queue<SentMessage>(100);
        /// <summary>
        /// Messages sent and still awaiting a reply, in send order, so index 0 is always the
        /// oldest. Only the network thread touches this list, and it is not locked.
        /// </summary>
        private List<SentMessage> _sent_messages = new List<SentMessage>();

        public TcpClient(string host, int port)
        {
            _host = host;
            _port = port;
        }

        /// <summary>
        /// Client Netword state
        /// </summary>
        private NetState NetworkState;

        /// <summary>
        /// Server Tcp static ip
        /// </summary>
        /// <returns></returns>
        private List<IPEndPoint> GetStaticIPAddresses()
        {
            List<IPEndPoint> remoteEndPointList = new List<IPEndPoint>();
            foreach (var point in EvleRio.GameConfig.tcpPoints)
            {
                // IPAddress.Parse throws on a malformed configured address, which makes the whole
                // endpoint lookup fail.
                remoteEndPointList.Add(new IPEndPoint(IPAddress.Parse(point.ip), point.point));
            }
            return remoteEndPointList;
        }

        /// <summary>
        /// Server Tcp Ip, resolved from the host name
        /// </summary>
        /// <param name="RetryTimes"></param>
        /// <returns></returns>
        private IPEndPoint GetIPEndPoint(int RetryTimes)
        {
            IPHostEntry _ipHostEntry = Dns.GetHostEntry(_host);
            List<IPEndPoint> nameRemoteEndPointList = new List<IPEndPoint>();
            List<IPEndPoint> allRemoteEndPointList = new List<IPEndPoint>();

            foreach (IPAddress add in _ipHostEntry.AddressList)
            {
                nameRemoteEndPointList.Add(new IPEndPoint(add, _port));
            }
            allRemoteEndPointList.AddRange(GetStaticIPAddresses());
            // The two extra slots give the static list a turn in each cycle. For example, with 2
            // DNS addresses and static entries present, index = RetryTimes % 4: attempts 0 and 1
            // use the DNS addresses, and attempts 2 and 3 use a static entry.
            int index = RetryTimes % (nameRemoteEndPointList.Count + 2);
            if (allRemoteEndPointList.Count == 0)
            {
                // With no static entries configured, the method simply cycles through the DNS
                // results. For example, 3 addresses give RetryTimes 4 -> index 1.
                int nameIndex = RetryTimes % nameRemoteEndPointList.Count;
                Debug.LogFormat("TcpClient GetIPendPoint Name Address = {0}:{1}", nameRemoteEndPointList[nameIndex].Address,
                    nameRemoteEndPointList[nameIndex].Port);
                return nameRemoteEndPointList[nameIndex];
            }
            if (index < nameRemoteEndPointList.Count)
            {
                Debug.LogFormat("TcpClient GetIPendPoint Name Address = {0}:{1}", nameRemoteEndPointList[index].Address,
                    nameRemoteEndPointList[index].Port);
                return nameRemoteEndPointList[index];
            }

            // The static entry is picked by a Random seeded from the list's hash code rather than
            // by rotation.
            var ra = new Random(allRemoteEndPointList.GetHashCode()).Next(0, allRemoteEndPointList.Count);
            Debug.LogFormat("TcpClient GetIPendPoint Radom Address = {0}:{1}", allRemoteEndPointList[ra].Address,
                allRemoteEndPointList[ra].Port);
            return allRemoteEndPointList[ra];
        }

        /// <summary>
        /// SocketConnet to _socketIpAddresstring when NetworkState is not Established
        /// </summary>
        private void SocketConnet()
        {
            try
            {
                // The state is reset first so that a leftover Established or Ready value from an
                // earlier connection cannot survive a failed attempt.
                NetworkState = NetState.Init;
                ipEnd = GetIPEndPoint(RetryTimes);
                Debug.Log(string.Format("TcpClient  try to connect {0}:{1}, {2}", ipEnd.Address, ipEnd.Port,ipEnd.AddressFamily));
                _socket = new Socket(ipEnd.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                IAsyncResult result = _socket.BeginConnect(ipEnd, null, null);
                // Waits at most 10 seconds for the connect. The wait's return value is ignored,
                // and IsCompleted decides the outcome.
                result.AsyncWaitHandle.WaitOne(10000, true);

                if (!result.IsCompleted)
                {
                    _socket.Close();
                    NetworkState = NetState.Error;
                    LogError("网络连接错误！");
                }
                else
                {
                    // EndConnect rethrows any connect error, such as a refused connection, as a
                    // SocketException, which is handled below.
                    _socket.EndConnect(result);
                    NetworkState = NetState.Established;
                    connectedTime = TimeUtils.GetCurrentSeconds();
                }
            }
            catch (SocketException se)
            {
                NetworkState = NetState.Error;
                LogError("网络连接错误！");
                LogException(se);
            }
            catch (Exception ex)
            {
                NetworkState = NetState.Error;
                LogError("网络未知错误！");
                LogException(ex);
            }
            finally
            {
                // Incremented in finally so that even a failed attempt moves the next call of
                // GetIPEndPoint on to another endpoint.
                RetryTimes++;
                if (NetworkState == NetState.Established)
                {
                    Debug.Log("Connected to remote server: " + ipEnd.Address + ", " + ipEnd.Port);
                    // Register is sent straight to the socket, bypassing _message_queue, because
                    // queued messages are held back until the state reaches Ready, which requires
                    // this register reply.
                    Register();

                    MessageQueue.push(new ReceiveMessage(0, "Network Connected", NETWORKING_STATUS));
                }
                else
                {
                    // The null-conditional access covers a first attempt in which endpoint lookup
                    // threw before ipEnd was ever assigned.
                    LogError("Connected Failed, IP: " + ipEnd?.Address + ", AddressFamily: " + ipEnd?.Port);
                    HandleFailed(100010);
                }
            }
        }

        /// <summary>
        /// Push (code, cmd) to MessageQueue
        /// </summary>
        /// <param name="code"></param>
        private void HandleFailed(int code)
        {
            // At Most 5 * 60seconds can only Send Error (code, cmd) once.
            if (TimeUtils.GetCurrentTimeUnix() - lastErrorSent > 300)
            {
                lastErrorSent = TimeUtils.GetCurrentTimeUnix();
                MessageQueue.push(new ReceiveMessage(code, "Connect Remote Server Failed!", NETWORKING_STATUS));
            }
        }

        /// <summary>
        /// Send bytes to (_socket: remote Instance) through Tcp (SocketType.Stream, ProtocolType.Tcp)
        /// </summary>
        /// <param name="message"></param>
        private void Send(SentMessage message)
        {
            // A socket exception here is not caught and propagates out to Start, which closes the
            // socket and reconnects.
            int c2 = _socket.Send(message.GetBytes(), SocketFlags.None);
            message.SentTime = TimeUtils.GetCurrentTimeUnix();
            if("echo" != message.Cmd)
            {
                // Echo heartbeats are never tracked, so they can neither time out nor be matched
                // to a reply.
                _sent_messages.Add(message);
            }
            if (c2 <= 0)
            {
                Debug.LogError("Send Message Failed: " + message.ToString());
            }
        }

        /// <summary>
        /// Send register message to remote server
        /// </summary>
        public void Register()
        {
            Send(new SentMessage("register", MessageSender.getInstance().GetRegisterData(), null));
        }

        /// <summary>
        /// 
        /// ME: Put the SentMessage in _messageQueue
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="data"></param>
        /// <param name="callback"></param>
        public void SocketSend(string cmd, JsonData data, MessageCallback callback)
        {
            // The lock is needed because callers enqueue from their own threads while the network
            // thread peeks and dequeues.
            lock (_message_queue)
            {
                _message_queue.Enqueue(new SentMessage(cmd, data, callback));
            }
            if("echo" != cmd)
            {
                Debug.Log("Enqueue: " + cmd);
            }
        }

        /// <summary>
        /// Loop to receive Tcp Message (except register) / send SentMessage in _message_queue
        ///
        /// ME: clear Timeout SocketMessage / send HeartbeatMessage for keeping live at intervals
        /// </summary>
        private void ReceiveLoops()
        {
            // The socket is captured once per connection, so a later reconnect is picked up only
            // when Start calls this method again.
            var socket = Instance._socket;

            // Message Chunk length
            var MAX_SIZE = 32 * 1024;
            // Chunk Buffer
            var buffer = new byte[MAX_SIZE];

            // The reader accumulates bytes across reads, so a message split over several Receive
            // calls is parsed once its remaining bytes arrive.
            var reader = new MessageReader();

            long lastHeartBeatSendTime = TimeUtils.GetCurrentTimeUnix();

            while (_loopForever)
            {
                try
                {
                    // Reset Network When Connect time >= 10s but not Ready
                    if (NetworkState == NetState.Established && TimeUtils.GetCurrentSeconds() - connectedTime > 10.0)
                    {
                        // Established without Ready means no successful register reply arrived
                        // within 10 seconds. Closing and breaking returns to Start, which
                        // reconnects.
                        Close();
                        break;
                    }

                    /// Clear Out-of-time Message
                    if (_sent_messages.Count > 0)
                    {
                        // Only the oldest message is checked, and at most one times out per pass.
                        // Because the list is in send order, a newer message cannot expire before
                        // the head has been handled.
                        SentMessage head = _sent_messages[0];
                        if (head.GetTimePass() >= PritaTra.Constants.MESSAGE_TIMEOUT && !head.Cmd.Equals("echo"))
                        {
                            //Keep log when receive timeout occurs.
                            Debug.LogErrorFormat("cmd: {0}, sent timeout: {1}", head.Cmd, head.GetTimePass());

                            // The timeout reply keeps the original Cmd, so whoever reads the
                            // pushed message sees a failure (code 100020) for the command it sent.
                            ReceiveMessage receiveMessageTimeout = new ReceiveMessage(100020, "Sorry, Time out receiving message !", head.Cmd);
                            head.SetReceiveMessage(receiveMessageTimeout);
                            MessageQueue.push(head);
                            _sent_messages.RemoveAt(0);
                        }
                    }

                    /// Heartbeat: Keep Connecting to remote server & check update information
                    if (NetworkState == NetState.Ready && TimeUtils.GetCurrentTimeUnix() - lastHeartBeatSendTime > 60)
                    {
                        lastHeartBeatSendTime = TimeUtils.GetCurrentTimeUnix();
                        SentMessage echoMsg = new SentMessage("echo", null, null);
                        Send(echoMsg);
                    }

                    // Polling Available instead of blocking in Receive keeps the loop free to
                    // expire messages, send heartbeats and drain the queue.
                    if (socket.Available > 0)
                    {
                        // read & append bytes to MessageReader.messageGram
                        var c = socket.Receive(buffer);
                        reader.Append(buffer, c);

                        // parse receive message -> check time out & sync pull -> ReceiveMessageQueue
                        List<ReceiveMessage> receiveMessages = reader.ReadMessages();
                        foreach (ReceiveMessage receiveMessage in receiveMessages)
                        {
                            if (receiveMessage.Cmd == "register")
                            {
                                if (receiveMessage.Code == 0)
                                {
                                    //Ready to Send
                                    NetworkState = NetState.Ready;
                                }
                                else
                                {
                                    LogError("TcpClient Register Failed: " + receiveMessage.ToString());
                                }
                            }

                            // important notification messages will interrupt the wait identifier message 
                            if (receiveMessage.Cmd != "echo" && receiveMessage.Identifier == "broadcast")
                            {
                                // Broadcast and user_levelup messages go to MessageQueue directly,
                                // because they answer no request. They still pass through the
                                // matching loop below.
                                MessageQueue.push(receiveMessage);
                            }

                            // the passive receive message, should be triggered on the main thread.
                            else if (receiveMessage.Cmd == "user_levelup")
                            {
                                MessageQueue.push(receiveMessage);
                            }


                            // match toReceive message & toSent message -> put into ReceiveMessageQueue
                            foreach (SentMessage item in _sent_messages)
                            {
                                // Replies are paired with requests by Identifier. Only the first
                                // match is completed.
                                if (item.Identifier == receiveMessage.Identifier)
                                {
                                    if (item.GetTimePass() >= PritaTra.Constants.MESSAGE_SLOW_TIME && !item.Cmd.Equals("echo"))
                                    {
                                        Debug.LogErrorFormat("cmd: {0}, ReceiveTime - SentTime: {1}", receiveMessage.Cmd, item.GetTimePass());
                                    }
                                    item.SetReceiveMessage(receiveMessage);
                                    MessageQueue.push(item);
                                    _sent_messages.Remove(item);
                                    // The break is required, because continuing to enumerate
                                    // _sent_messages after Remove would throw on the next step of
                                    // the foreach.
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (FormatException formatException)
                {
                    // An unparsable stream leaves the reader's buffered bytes unusable, so they
                    // are discarded. Any other exception ends this method and reaches Start's
                    // handlers.
                    reader.Clear();
                    LogException(formatException);
                }

                // loop _message_queue & send in order
                if (NetworkState == NetState.Ready && _message_queue.Count > 0)
                {
                    SentMessage toSent;
                    lock (_message_queue)
                    {
                        // Peek, send and only then dequeue. If Send throws, the message stays at
                        // the head of the queue and is sent again after the reconnect.
                        toSent = _message_queue.Peek();
                    }
                    Send(toSent);
                    lock (_message_queue)
                    {
                        _message_queue.Dequeue();
                    }
                }

                //Thread sleep 50ms
                Thread.Sleep(50);
            }

        }

        /// <summary>
        /// Sets the state to Close, which stops queued sends and heartbeats. It can be called
        /// repeatedly, since a null socket is skipped.
        /// </summary>
        public void Close()
        {
            if (null != _socket)
            {
                try
                {
                    _socket.Close();
                }
                catch (Exception ex)
                {
                    LogException(ex);
                }
                // Nulling the field lets repeated calls skip the close, and ensures a later
                // SocketConnet builds a fresh socket.
                _socket = null;
            }
            NetworkState = NetState.Close;
        }

        /// <summary>
        /// while(_loopForever) while (NetworkState == NetState.Established)  -> _recevieLoops() :responsible for Sent && Receive
        /// </summary>
        public void Start()
        {
            // Runs until Exit. Each pass is one connect attempt followed, on success, by the
            // blocking ReceiveLoops session.
            while (_loopForever)
            {
                try
                {
                    // This local shadows the connectedTime field. It times only the current
                    // attempt, for the back-off check below.
                    double connectedTime = TimeUtils.GetCurrentSeconds();

                    SocketConnet();
                    if (NetworkState == NetState.Established)
                    {
                        ReceiveLoops();
                    }
                    else
                    {
                        Close();

                        // Quick failures such as a refused connection trigger a 2-second pause so
                        // the loop does not spin. A 10-second connect timeout retries at once.
                        if (TimeUtils.GetCurrentSeconds() - connectedTime < 5.0)
                        {
                            Thread.Sleep(2000);
                        }
                    }
                }
                catch (SocketException se)
                {
                    MessageQueue.push(new ReceiveMessage(100011, "Sorry, the network is disconnected, trying to reconnect ...", NETWORKING_STATUS));
                    Close();
                    LogException(se);
                }
                catch (Exception e)
                {
                    Close();
                    LogException(e);
                }
            }
            Close();
            Debug.Log("Networking thread is going to exit!");
        }

        /// <summary>
        /// Get Networking Status
        /// </summary>
        /// <returns></returns>
        public NetState GetNetworkStatus()
        {
            return NetworkState;
        }

        /// <summary>
        /// Stop/Kill receiving messages and heartbeat
        /// </summary>
        public void Exit()
        {
            Debug.Log(" Exit");
            // Clears the loop flag first, so the loops end after Close instead of reconnecting.
            _loopForever = false;
            Close();
        }

        private void LogError(string str)
        {
            Debug.LogError(str);
        }

        private void LogException(Exception e){
            // Exception logging is handed to ThreadCrossHelper.ExecuteOnMainThread with a zero
            // argument rather than called here on the network thread.
            ThreadCrossHelper.Instance.ExecuteOnMainThread(() => {
            Debug.LogException(e);
            }, 0f);
        }

        /// <summary>
        /// Notice: Ready not Established means which Serve Connected Network To Funtion
        /// </summary>
        public enum NetState
        {
            Close = -2,
            Error = -1,
            Init,
            Established,
            Ready
        }
    }
}
