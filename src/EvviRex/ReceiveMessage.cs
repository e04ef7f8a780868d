/*
 * Holds one reply from the server or a status message built locally. The string constructor parses
 * a decrypted JSON frame and gives missing fields defaults: code -1 and an empty cmd, msg and
 * identifier. The other constructors serve TcpClient's connection-status and timeout results. Code
 * 0 means success.
 */
using LitJson;
using PritaTra;
using UnityEngine;

namespace EvviRex
{
    /// <summary>
    /// Notice: for the received message which is created and initialized in the following way: new EvviRex.ReceiveMessage(0, "Network Connected", "Networking_status")
    /// message.GetPastTime() is error because the value of Identifier is "Networking_status"
    /// </summary>
    public class ReceiveMessage
    {
        /// <summary>
        /// Used for statuses made locally, which leave Identifier and Data null.
        /// </summary>
        public ReceiveMessage(int Code, string msg, string cmd)
        {
            this.Code = Code;
            Msg = msg;
            Cmd = cmd;
        }

        public ReceiveMessage(int Code, string msg, string cmd, JsonData data)
        {
            this.Code = Code;
            Msg = msg;
            Cmd = cmd;
            Data = data;
        }

        /// <summary>
        /// TcpClient compares Identifier with SentMessage.Identifier to pair a reply with its
        /// request. The value "broadcast" marks a notice the server pushed on its own.
        /// </summary>
        public ReceiveMessage(string message)
        {
            var data = JsonMapper.ToObject(message);

            Cmd = JsonUtil.GetString(data, "cmd", string.Empty);
            Code = JsonUtil.GetInt(data, "code", -1);
            Msg = JsonUtil.GetString(data, "msg", string.Empty);
            Identifier= JsonUtil.GetString(data, "identifier", string.Empty);
            Data = JsonUtil.GetJsonData(data, "data");

            // A successful reply is logged normally. Any other code is logged as an error,
            // together with the full raw text.
            if (Code == 0)
            {
                Debug.Log("message:" + message);
            }
            else
            {
                Debug.LogError("message:" + message);
            }
        }

        public int Code { get; set; }
        public string Msg { get; set; }
        public string Identifier { get; set; }
        public string Cmd { get; set; }
        public JsonData Data { get; set; }

        public string ToString()
        {
            string dataJson = string.Empty;
            return string.Format("cmd: {0}, code: {1}, msg: {2}, data: {3}", Cmd, Code, Msg, dataJson);
        }

        /// <summary>
        /// 0 is the only code treated as success.
        /// </summary>
        public bool IsSucceed()
        {
            return Code == 0;
        }

        /// <summary>
        /// This maybe return error value 
        /// </summary>
        /// <returns></returns>
        /// <exception cref="FormatException"></exception>
        /// <exception cref="IndexOutOfRangeException"></exception>
        public double GetPastTime()
        {
            Debug.Log("TimeUtils.GetCurrentTimeUnix():" + TimeUtils.GetCurrentTimeUnix());
            Debug.Log("Identifier:"+ Identifier);
            Debug.Log("double.Parse(Identifier.Split('_')[1]:" + double.Parse(Identifier.Split('_')[1]));


            // Index 1 of the underscore split is the Unix seconds from the SentMessage identifier
            // format cmd_<seconds>_<counter>. For example, "cmd_1000_5" read at second 1003 gives
            // 3. The log line above parses the identifier the same way, so a bad identifier throws
            // there first.
            return TimeUtils.GetCurrentTimeUnix() - double.Parse(Identifier.Split('_')[1]);
        }
    }
}
