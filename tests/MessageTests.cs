/*
 * Checks the client's wire format without a game. A frame is a 4-byte big-endian length followed
 * by a body that carries the request JSON, XXTEA-encrypted and Base64-encoded. SentMessage builds
 * frames. MessageReader buffers appended bytes and yields only whole messages, decrypting bodies
 * or taking plain JSON as it is.
 */
using System;
using System.Linq;
using System.Text;
using EvviRex;
using LitJson;
using PritaTra;
using Xunit;

namespace Tests
{
    public class MessageTests : EngineTest
    {
        /// <summary>
        /// BitConverter gives the length in machine order, which is reversed to big-endian on a
        /// little-endian machine: a 300-byte body gets 00 00 01 2C.
        /// </summary>
        static byte[] Frame(string payload)
        {
            byte[] body = Encoding.ASCII.GetBytes(payload);
            byte[] header = BitConverter.GetBytes(body.Length);
            Array.Reverse(header);
            return header.Concat(body).ToArray();
        }

        [Fact]
        public void SentFrameIsLengthPrefixedXxteaOfTheRequest()
        {
            var data = new JsonData();
            data["theme_name"] = "wolves";
            var message = new SentMessage("slots_enter_theme", data, null);

            byte[] frame = message.GetBytes();

            // The header is read as big-endian and must cover exactly the rest of the frame.
            int length = (frame[0] << 24) | (frame[1] << 16) | (frame[2] << 8) | frame[3];
            Assert.Equal(frame.Length - 4, length);
            string json = XXTEADecrypt.DecryptBase64StringToString(Encoding.ASCII.GetString(frame, 4, length), "ENCRYPTION_KEY_PLACEHOLDER");
            JsonData sent = JsonMapper.ToObject(json);
            Assert.Equal("slots_enter_theme", (string)sent["cmd"]);
            Assert.Equal("wolves", (string)sent["data"]["theme_name"]);
            Assert.Equal(message.Identifier, (string)sent["identifier"]);
            // Decrypting with a different key yields null.
            Assert.Null(XXTEADecrypt.Decrypt(Convert.FromBase64String(Encoding.ASCII.GetString(frame, 4, length)), "another key"));
        }

        [Fact]
        public void ReaderWaitsForTheWholeFrameAndDecryptsIt()
        {
            string reply = "{\"cmd\":\"get_profile\",\"code\":0,\"msg\":\"\",\"identifier\":\"cmd_1_2\",\"data\":{\"timing_bonus\":30}}";
            byte[] frame = Frame(XXTEAEncrypt.EncryptToBase64String(reply, "<xxtea-key>"));
            var reader = new MessageReader();

            // 10 bytes are the header plus 6 body bytes, and no message may come out until the
            // rest is appended.
            reader.Append(frame, 10);
            Assert.Empty(reader.ReadMessages());
            byte[] rest = frame.Skip(10).ToArray();
            reader.Append(rest, rest.Length);
            var messages = reader.ReadMessages();

            var m = Assert.Single(messages);
            Assert.Equal("get_profile", m.Cmd);
            Assert.Equal("cmd_1_2", m.Identifier);
            Assert.Equal(30, JsonUtil.GetInt(m.Data, "timing_bonus"));
            // A consumed frame is gone from the buffer.
            Assert.Empty(reader.ReadMessages());
        }

        [Fact]
        public void ReaderTakesAFrameThatIsNotEncryptedAsPlainJsonAndKeepsTheTail()
        {
            byte[] first = Frame("{\"cmd\":\"register\",\"code\":0,\"identifier\":\"cmd_1_1\"}");
            byte[] second = Frame("{\"cmd\":\"user_levelup\",\"code\":0,\"identifier\":\"broadcast\"}");
            // The second frame is cut after 6 bytes, so its header and 2 body bytes stay buffered.
            byte[] both = first.Concat(second.Take(6)).ToArray();
            var reader = new MessageReader();

            reader.Append(both, both.Length);
            var m = Assert.Single(reader.ReadMessages());
            Assert.Equal("register", m.Cmd);
            Assert.True(m.IsSucceed());
            // code 0 counts as success, and with no data key Data stays null.
            Assert.Null(m.Data);

            byte[] rest = second.Skip(6).ToArray();
            reader.Append(rest, rest.Length);
            Assert.Equal("broadcast", Assert.Single(reader.ReadMessages()).Identifier);
        }
    }
}
