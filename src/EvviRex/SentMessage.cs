/*
 * Represents one outbound request. TcpClient queues it, writes GetBytes to the socket, stamps
 * SentTime, and keeps it until a reply with the same Identifier arrives or it times out. The
 * callback, and later the attached ReceiveMessage, travel with it to MessageQueue.
 */
using LitJson;
using System;
using System.Linq;
using PritaTra;
using UnityEngine;

namespace EvviRex
{
    public class SentMessage
    {
        /// <summary>
        /// A counter shared by every instance and never reset. It keeps identifiers made in the
        /// same second apart, for example cmd_1000_1 and then cmd_1000_2.
        /// </summary>
        private static int INDEX = 1;

        public SentMessage(string cmd, JsonData data, MessageCallback callback)
        {
            Cmd = cmd;
            Data = data;
            this.callback = callback;
            Identifier = "cmd_" + TimeUtils.GetCurrentTimeUnix() + "_" + INDEX;
            INDEX++;
        }

        public string Cmd { get; private set; }
        public string Identifier { get; private set; }
        public JsonData Data { get; private set; }
        /// <summary>
        /// Unix seconds set by TcpClient.Send. It stays 0 until then, and GetTimePass counts from
        /// it.
        /// </summary>
        public long SentTime { get; set; }

        public MessageCallback callback { get; private set; }

        public ReceiveMessage receiveMessage { get; private set; }

        public void SetReceiveMessage(ReceiveMessage receiveMessage)
        {
            this.receiveMessage = receiveMessage;
        }

        public long GetTimePass()
        {
            long currentUnixTimeSeconds = TimeUtils.GetCurrentTimeUnix();
            return currentUnixTimeSeconds - SentTime;
        }

        public string ToString()
        {
            if(null != Data)
            {
                return string.Format("cmd: {0}, identifier: {1}, data: {2}", Cmd, Identifier, Data.ToJson());
            }
            return string.Format("cmd: {0}, identifier: {1}", Cmd, Identifier);
        }

        public byte[] GetBytes()
        {
            JsonData json = new JsonData();
            json["cmd"] = Cmd;

            if (null == Data)
            {
                // A missing payload is sent as an empty string, so the data field is always
                // present.
                json["data"] = string.Empty;
            }
            else
            {
                json["data"] = Data;
            }

            json["identifier"] = Identifier;

            // The whole JSON envelope is XXTEA-encrypted with a fixed key and Base64-encoded.
            // Every Base64 character is ASCII, so ASCII encoding maps each one to a single byte.
            string encryptContent = XXTEAEncrypt.EncryptToBase64String(json.ToJson(), "ENCRYPTION_KEY_PLACEHOLDER");
            byte[] encryptContentBytes = System.Text.Encoding.ASCII.GetBytes(encryptContent);

            // Builds a 4-byte length prefix. BitConverter uses host byte order, so the reverse
            // gives big-endian on little-endian hosts; a 300-byte body gets the header 00 00 01
            // 2C.
            byte[] headerBytes = BitConverter.GetBytes(encryptContentBytes.Length);
            Array.Reverse(headerBytes);

            byte[] totalContentBytes = headerBytes.Concat(encryptContentBytes).ToArray();

            return totalContentBytes;
        }
    }
}
