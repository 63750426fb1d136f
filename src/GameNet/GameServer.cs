/*
 * Keeps at most one TCP connection to the game server at LoginConfig's IP and port. Connect first
 * closes any earlier client, and Logout closes and clears it, so IsConnected stays false from
 * Logout until the next Connect. The static underscore methods forward to Instance.
 */
using System.Net.Sockets;
using GameLogic.Common;

namespace GameNet
{
    /// <summary>
    /// The connection to the game server chosen at login: TCP to LoginConfig.IP:Port.
    /// </summary>
    public class GameServer : SingletonObject<GameServer>
    {
        private TcpClient client;

        public void Connect()
        {
            Logout();
            client = new TcpClient();
            // TcpClient.Connect blocks until the connection is made. On failure it throws a
            // SocketException, leaving client set but not connected.
            client.Connect(LoginConfig.IP, LoginConfig.Port);
        }

        public bool IsConnected()
        {
            return client != null && client.Connected;
        }

        public void Logout()
        {
            if (client != null)
            {
                client.Close();
                client = null;
            }
        }

        public static bool IsConnected_()
        {
            return Instance.IsConnected();
        }

        public static void Logout_()
        {
            Instance.Logout();
        }
    }
}
