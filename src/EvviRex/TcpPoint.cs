/*
 * A static server endpoint from the game config, built from an IP and a port or from a JSON array
 * [ip, port].
 */
using LitJson;

namespace EvviRex
{
    public class TcpPoint
    {
        public string ip;

        public int point;

        public TcpPoint(JsonData data)
        {
            ip = data[0].ToString();
            point = int.Parse(data[1].ToString());
        }

        public TcpPoint(string ip, int point)
        {
            this.ip = ip;
            this.point = point;
        }
    }
}
