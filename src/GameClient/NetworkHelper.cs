/*
 * Holds a single TCP connection to the game server as static state. Connect opens it and sends
 * HELLO with this process's guid. Poll, which KGameManager.Update calls every frame, reads the
 * bytes available without blocking, cuts them into newline-terminated lines and hands RPC frames
 * to NetworkView.FindAndExecute. The send methods encode the fields and write a single line. A
 * socket error in Poll or Send calls Drop, which closes the client and clears the buffers; after
 * that, sends are logged and discarded until Connect succeeds again.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Net.Sockets;
using System.Text;

namespace GameClient
{
    /// <summary>
    /// The game's one connection to its server. Frames are UTF-8 text lines of tab-separated fields:
    /// HELLO guid | RPC viewId ownerGuid func target arg... | VIP status | FRIEND name msg |
    /// RESTORE viewId ownerGuid. target is an RPCMode number or a player guid. Each arg is a type
    /// letter and a value: i42, f1.5 (invariant culture), bTrue, s + Uri.EscapeDataString(text);
    /// status, name and msg are escaped the same way. The server forwards RPC lines unchanged.
    /// </summary>
    public static class NetworkHelper
    {
        /// <summary>
        /// A new random guid per process, sent in HELLO to identify this client.
        /// </summary>
        public static readonly string myguid = Guid.NewGuid().ToString();

        static TcpClient ms_client;
        /// <summary>
        /// A stateful decoder keeps a multi-byte UTF-8 character that is split across two reads
        /// until its remaining bytes arrive.
        /// </summary>
        static readonly Decoder ms_decoder = Encoding.UTF8.GetDecoder();
        static readonly byte[] ms_bytes = new byte[4096];
        /// <summary>
        /// Sized for the most characters 4096 bytes can decode to, so GetChars never overflows.
        /// </summary>
        static readonly char[] ms_chars = new char[Encoding.UTF8.GetMaxCharCount(4096)];
        /// <summary>
        /// Text received but not yet ended by a newline, kept until the rest of the line arrives.
        /// </summary>
        static string ms_pending = string.Empty;

        internal static bool isConnected
        {
            get { return ms_client != null; }
        }

        public static void Connect(string _host, int _port)
        {
            // Closes any earlier connection and clears the buffers before reconnecting.
            Drop(null);
            try
            {
                // This constructor connects synchronously, so the call blocks until it connects or
                // fails.
                ms_client = new TcpClient(_host, _port);
                // Small frames go out at once instead of waiting to be batched.
                ms_client.NoDelay = true;
            }
            catch (Exception e)
            {
                Debug.LogError("NetworkHelper: cannot connect to " + _host + ":" + _port + ": " + e.Message);
                // On failure ms_client stays null, so the HELLO below is skipped and isConnected
                // stays false.
                return;
            }
            Send("HELLO", myguid);
        }

        /// <summary>
        /// Never blocks. Delivers every complete RPC line that has arrived.
        /// </summary>
        public static void Poll()
        {
            if (ms_client == null)
            {
                return;
            }
            try
            {
                Socket s = ms_client.Client;
                // Readable with nothing to read means the server has closed the connection.
                if (s.Poll(0, SelectMode.SelectRead) && s.Available == 0)
                {
                    throw new SocketException((int)SocketError.ConnectionReset);
                }
                // Reads everything that is already available, one buffer of at most 4096 bytes at
                // a time.
                while (s.Available > 0)
                {
                    int n = s.Receive(ms_bytes);
                    ms_pending += new string(ms_chars, 0, ms_decoder.GetChars(ms_bytes, 0, n, ms_chars, 0));
                }
            }
            catch (Exception e)
            {
                Drop("NetworkHelper: connection lost: " + e.Message);
                return;
            }
            int nl;
            // A handler may reconnect, which empties ms_pending.
            while ((nl = ms_pending.IndexOf('\n')) >= 0)
            {
                string line = ms_pending.Substring(0, nl);
                ms_pending = ms_pending.Substring(nl + 1);
                // Split on tabs is safe for string values, because EscapeDataString encodes any
                // tab or newline inside them.
                Deliver(line.Split('\t'));
            }
        }

        public static void RPCRemote(NetworkViewID _id, string _funcName, int _rpcMode, params object[] _params)
        {
            SendRPC(_id, _funcName, _rpcMode.ToString(CultureInfo.InvariantCulture), _params);
        }

        public static void RPCRemote(NetworkViewID _id, string _funcName, string _guid, params object[] _params)
        {
            SendRPC(_id, _funcName, _guid, _params);
        }

        public static void ReceiveVipStatus(string _status)
        {
            // A null status is sent as an empty field.
            Send("VIP", Uri.EscapeDataString(_status ?? string.Empty));
        }

        public static void RequestFriend(string _name, string _msg)
        {
            Send("FRIEND", Uri.EscapeDataString(_name ?? string.Empty), Uri.EscapeDataString(_msg ?? string.Empty));
        }

        static void SendRPC(NetworkViewID _id, string _funcName, string _target, object[] _params)
        {
            if (_id == null)
            {
                Debug.LogError("NetworkHelper: " + _funcName + " has no view id, not sent");
                return;
            }
            // A null params array is treated as no arguments.
            _params = _params ?? new object[0];
            // Five header fields (RPC, view id, owner guid, function, target), then one field per
            // argument.
            string[] fields = new string[5 + _params.Length];
            fields[0] = "RPC";
            fields[1] = _id.id.ToString(CultureInfo.InvariantCulture);
            fields[2] = _id.owner_guid;
            fields[3] = _funcName;
            fields[4] = _target;
            for (int i = 0; i < _params.Length; ++i)
            {
                object p = _params[i];
                if (p is int)
                {
                    fields[5 + i] = "i" + ((int)p).ToString(CultureInfo.InvariantCulture);
                }
                else if (p is float)
                {
                    fields[5 + i] = "f" + ((float)p).ToString(CultureInfo.InvariantCulture);
                }
                else if (p is bool)
                {
                    // bool prints as "True" or "False", which bool.Parse in Deliver reads back.
                    fields[5 + i] = "b" + p;
                }
                else if (p is string)
                {
                    fields[5 + i] = "s" + Uri.EscapeDataString((string)p);
                }
                else
                {
                    Debug.LogError("NetworkHelper: " + _funcName + " argument " + i + " has unsupported type " + (p == null ? "null" : p.GetType().Name) + ", not sent");
                    // A single unsupported argument, null included, cancels the whole frame, so
                    // nothing partial is sent.
                    return;
                }
            }
            Send(fields);
        }

        internal static void Send(params string[] _fields)
        {
            string frame = string.Join("\t", _fields);
            if (ms_client == null)
            {
                Debug.LogError("NetworkHelper: not connected, not sent: " + frame.Replace('\t', ' '));
                return;
            }
            try
            {
                // The newline ends the frame; Poll on the receiving side splits on it.
                byte[] bytes = Encoding.UTF8.GetBytes(frame + "\n");
                ms_client.GetStream().Write(bytes, 0, bytes.Length);
            }
            catch (Exception e)
            {
                Drop("NetworkHelper: connection lost: " + e.Message);
            }
        }

        static void Deliver(string[] _f)
        {
            int id;
            object[] args;
            try
            {
                // Split always returns at least one field, so _f[0] is safe to read. Any frame
                // type other than RPC is reported as a bad frame.
                if (_f[0] != "RPC" || _f.Length < 5)
                {
                    throw new FormatException();
                }
                id = int.Parse(_f[1], CultureInfo.InvariantCulture);
                args = new object[_f.Length - 5];
                for (int i = 0; i < args.Length; ++i)
                {
                    // An empty argument field makes Substring(1) throw, and the frame is reported
                    // as bad instead of being delivered.
                    string v = _f[5 + i].Substring(1);
                    switch (_f[5 + i][0])
                    {
                        case 'i': args[i] = int.Parse(v, CultureInfo.InvariantCulture); break;
                        case 'f': args[i] = float.Parse(v, CultureInfo.InvariantCulture); break;
                        case 'b': args[i] = bool.Parse(v); break;
                        case 's': args[i] = Uri.UnescapeDataString(v); break;
                        default: throw new FormatException();
                    }
                }
            }
            catch (Exception)
            {
                Debug.LogError("NetworkHelper: bad frame: " + string.Join(" ", _f));
                return;
            }
            // Outside the try, so an exception thrown by the RPC handler is not reported as a bad
            // frame.
            NetworkView.FindAndExecute(new NetworkViewID(id, _f[2]), _f[3], args);
        }

        static void Drop(string _error)
        {
            if (_error != null)
            {
                Debug.LogError(_error);
            }
            if (ms_client != null)
            {
                ms_client.Close();
                ms_client = null;
            }
            // Resetting the decoder drops any half-received character, so it cannot corrupt the
            // first text of a new connection.
            ms_decoder.Reset();
            ms_pending = string.Empty;
        }
    }
}
