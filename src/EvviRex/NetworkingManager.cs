/*
 * Starts networking once. Init builds a TcpClient from the configured host and port, publishes it
 * as TcpClient.Instance for MessageSender, and runs its blocking Start loop on a background
 * thread. A second Init only logs a message. Exit stops the client and clears the thread so that
 * Init can run again.
 */
using System.Threading;
using UnityEngine;

namespace EvviRex
{
    internal class NetworkingManager
    {
        private static Thread _net_thread;

        private static TcpClient _tcp_client;

        public NetworkingManager()
        {
        }

        static void _InitNetworking()
        {
            _tcp_client.Start();
        }

        public static void Init()
        {
            if (null != _net_thread)
            {
                Debug.Log("Networking is already inited!");
                return;
            }
            _tcp_client = new TcpClient(EvleRio.GameConfig.remote_host, EvleRio.GameConfig.remote_port);
            TcpClient.Instance = _tcp_client;

            _net_thread = new Thread(_InitNetworking);
            // A background thread does not keep the process alive when the game quits.
            _net_thread.IsBackground = true;
            _net_thread.Start();
        }

        public static void Exit()
        {
            _tcp_client.Exit();
            _net_thread = null;
        }
    }
}
