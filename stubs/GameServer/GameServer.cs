// Stand-in for the game's server, which cannot be had here: it routes RPC frames between clients on
// loopback and prints everything else it gets. No game rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Frames are the text lines described in GameClient.NetworkHelper; a client's first one is
/// HELLO with its guid. RPC lines are forwarded unchanged, their arguments are never decoded.
/// </summary>
public class GameServer
{
	sealed class Client
	{
		public TcpClient tcp;
		public StreamWriter writer;
		public string guid;
	}

	readonly object m_lock = new object();
	readonly List<Client> m_clients = new List<Client>();
	readonly TextWriter m_log;
	TcpListener m_listener;

	/// <summary>The port asked for; after Start, the port listened on.</summary>
	public int Port { get; private set; }

	public GameServer(int _port, TextWriter _log)
	{
		Port = _port;
		m_log = _log;
	}

	public void Start()
	{
		m_listener = new TcpListener(IPAddress.Loopback, Port);
		m_listener.Start();
		Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
		new Thread(Accept) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		m_listener?.Stop();
		lock (m_lock)
		{
			m_clients.ForEach(c => c.tcp.Close());
			m_clients.Clear();
		}
	}

	static void Main(string[] _args)
	{
		GameServer server = new GameServer(_args.Length > 0 ? int.Parse(_args[0]) : 7777, Console.Out);
		server.Start();
		Console.WriteLine("GameServer listening on 127.0.0.1:" + server.Port);
		// Runs until killed; it is often started in the background, so stdin is not watched.
		Thread.Sleep(Timeout.Infinite);
	}

	void Accept()
	{
		try
		{
			while (true)
			{
				TcpClient tcp = m_listener.AcceptTcpClient();
				new Thread(() => Serve(tcp)) { IsBackground = true }.Start();
			}
		}
		catch (Exception)
		{
			// Stop closed the listener.
		}
	}

	void Serve(TcpClient _tcp)
	{
		Client client = new Client { tcp = _tcp };
		try
		{
			client.writer = new StreamWriter(_tcp.GetStream(), new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
			lock (m_lock)
			{
				m_clients.Add(client);
			}
			StreamReader reader = new StreamReader(_tcp.GetStream(), new UTF8Encoding(false));
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				lock (m_lock)
				{
					Handle(client, line, line.Split('\t'));
				}
			}
		}
		catch (Exception)
		{
			// The connection broke; it is dropped like a closed one.
		}
		lock (m_lock)
		{
			if (m_clients.Remove(client) && client.guid != null)
			{
				Print("left: " + client.guid);
			}
		}
		_tcp.Close();
	}

	// Called under m_lock.
	void Handle(Client _from, string _line, string[] _f)
	{
		string from = " from " + (_from.guid ?? "?");
		if (_from.guid == null && _f[0] != "HELLO")
		{
			Print("dropped, no HELLO yet: " + _line);
		}
		else if (_f[0] == "HELLO" && _f.Length == 2)
		{
			_from.guid = _f[1];
			Print("hello: " + _from.guid);
		}
		else if (_f[0] == "RPC" && _f.Length >= 5)
		{
			string call = _f[3] + "(" + string.Join(", ", _f, 5, _f.Length - 5) + ") on view " + _f[1] + " (owner " + _f[2] + ")" + from;
			foreach (Client c in m_clients)
			{
				bool others = _f[4] == "1" && c != _from;
				bool single = _f[4] == "3" && c == _from;
				if (c.guid != null && (others || single || _f[4] == "2" || c.guid == _f[4]))
				{
					Send(c, _line);
				}
			}
			if (_f[4] == "0" || _f[4] == "2")
			{
				Print("RPC to " + (_f[4] == "0" ? "Server: " : "All: ") + call);
			}
			else if (_f[4] != "1" && _f[4] != "3" && !m_clients.Exists(c => c.guid == _f[4]))
			{
				Print("RPC to unknown player " + _f[4] + ": " + call);
			}
		}
		else if (_f[0] == "VIP" && _f.Length == 2)
		{
			Print("VIP status " + Uri.UnescapeDataString(_f[1]) + from);
		}
		else if (_f[0] == "FRIEND" && _f.Length == 3)
		{
			Print("friend request to " + Uri.UnescapeDataString(_f[1]) + ", message \"" + Uri.UnescapeDataString(_f[2]) + "\"" + from);
		}
		else if (_f[0] == "RESTORE" && _f.Length == 3)
		{
			Print("released view id " + _f[1] + " (owner " + _f[2] + ")" + from);
		}
		else
		{
			Print("unknown frame" + from + ": " + _line);
		}
	}

	void Send(Client _to, string _line)
	{
		try
		{
			_to.writer.WriteLine(_line);
		}
		catch (Exception)
		{
			// Its reading thread notices the broken connection and drops it.
		}
	}

	void Print(string _text)
	{
		m_log.WriteLine(_text.Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' '));
		m_log.Flush();
	}
}
