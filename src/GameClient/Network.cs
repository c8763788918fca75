using System;
using System.Globalization;

namespace GameClient
{
    public static class Network
    {
        /// <summary>
        /// Hands a released view id back to the server. Offline play destroys views all the time, so
        /// without a connection this does nothing and logs nothing.
        /// </summary>
        public static void RestoreNetworkViewID(NetworkViewID _id)
        {
            if (NetworkHelper.isConnected && _id != null)
            {
                NetworkHelper.Send("RESTORE", _id.id.ToString(CultureInfo.InvariantCulture), _id.owner_guid);
            }
        }
    }

    public struct NetworkPlayer
    {
        public string guid;

        public NetworkPlayer(string _guid)
        {
            guid = _guid;
        }
    }
}
