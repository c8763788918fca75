/*
 * Starts a GameServer on an OS-chosen port for each test, logging to a synchronized writer. Tests
 * connect NetworkHelper, and sometimes a raw TCP peer, then poll until the expected results
 * arrive. Dispose stops the server and polls until the client notices, so the next test starts
 * disconnected. Console errors are captured to check the messages logged for calls that fail. A
 * probe script's overloaded Hit records each call it takes, showing which overload a remote call
 * reached.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GameClient;
using UnityEngine;
using Xunit;

/// <summary> Networked views, remote calls through the game server, and the coin-pack catalog. </summary>
public class NetworkTests : IDisposable
{
	/// <summary> A networked object's script that records the calls it takes. </summary>
	class Probe : MonoBehaviour
	{
		public List<string> m_calls = new List<string>();

		/// <summary>
		/// One-argument and four-argument overloads show which signature a call resolved to.
		/// </summary>
		void Hit(string _tag) { m_calls.Add(_tag); }
		void Hit(int _count, string _tag, bool _flag, float _value) { m_calls.Add(_count + " " + _tag + " " + _flag + " " + _value); }
	}

	StringWriter m_errors = new StringWriter();
	readonly TextWriter m_stdErr = Console.Error;
	StringWriter m_serverLog = new StringWriter();
	TextWriter m_syncServerLog;
	GameServer m_server;

	public NetworkTests()
	{
		Console.SetError(m_errors);
		m_syncServerLog = TextWriter.Synchronized(m_serverLog);
		m_server = new GameServer(0, m_syncServerLog);
		m_server.Start();
	}

	public void Dispose()
	{
		m_server.Stop();
		// Polls for up to 5 s so the client registers the disconnect before the next test.
		for (Stopwatch watch = Stopwatch.StartNew(); NetworkHelper.isConnected && watch.ElapsedMilliseconds < 5000; )
		{
			NetworkHelper.Poll();
		}
		Console.SetError(m_stdErr);
	}

	/// <summary> What the server printed so far; its writer locks itself while it writes. </summary>
	string ServerLog()
	{
		// Takes the same lock the synchronized writer uses, so reading does not interleave with
		// the server thread's writes.
		lock (m_syncServerLog)
		{
			return m_serverLog.ToString();
		}
	}

	static NetworkView MakeView(int _tid, out Probe _probe)
	{
		GameObject go = new GameObject("View" + _tid);
		// The object stays inactive while the view's id is set and the probe added, then is
		// activated once complete.
		go.SetActive(false);
		go.AddComponent<NetworkView>().tid = _tid;
		_probe = go.AddComponent<Probe>();
		go.SetActive(true);
		return go.GetComponent<NetworkView>();
	}

	/// <summary>
	/// Responses are handled only inside Poll, so this spins on it and fails after 5 s.
	/// </summary>
	static void WaitFor(Func<bool> _done)
	{
		for (Stopwatch watch = Stopwatch.StartNew(); !_done(); )
		{
			Assert.True(watch.ElapsedMilliseconds < 5000, "timed out");
			NetworkHelper.Poll();
		}
	}

	[Fact]
	public void ViewsTakeCallsByIdUntilDestroyed()
	{
		Probe probe;
		NetworkView view = MakeView(7, out probe);
		Assert.True(NetworkView.Find(new NetworkViewID(7, "peer")).isMine);
		// Four arguments select the four-parameter Hit overload.
		NetworkView.FindAndExecute(new NetworkViewID(7, "peer"), "Hit", 3, "x", true, 0.5f);
		Assert.Equal("3 x True 0.5", Assert.Single(probe.m_calls));
		UnityEngine.Object.Destroy(view.gameObject);
		NetworkView.FindAndExecute(new NetworkViewID(7, "peer"), "Hit", "y");
		Assert.Single(probe.m_calls);
		// A destroyed view is no longer found, so the call is logged and dropped.
		Assert.Contains("Not found  NetworkViewID = 7(Hit)", m_errors.ToString());
	}

	[Fact]
	public void RemoteCallsAreRoutedByModeOrPlayer()
	{
		Probe probe;
		NetworkView view = MakeView(8, out probe);
		NetworkHelper.Connect("127.0.0.1", m_server.Port);
		using TcpClient peer = new TcpClient("127.0.0.1", m_server.Port);
		StreamWriter peerOut = new StreamWriter(peer.GetStream()) { AutoFlush = true, NewLine = "\n" };
		StreamReader peerIn = new StreamReader(peer.GetStream());
		peer.ReceiveTimeout = 5000;
		// The raw peer introduces itself as "peer" over the tab-separated, newline-ended protocol.
		// Reading back a line with "Ping" confirms the server is relaying its calls.
		peerOut.WriteLine("HELLO\tpeer\nRPC\t1\tpeer\tPing\t3");
		Assert.Contains("Ping", peerIn.ReadLine());

		view.RPC("Hit", RPCMode.Others, "m1");
		view.RPC("Hit", RPCMode.Single, "m2");
		view.RPC("Hit", RPCMode.All, 4, "m3", true, 2.5f);
		view.RPC("Hit", new NetworkPlayer("peer"), "m4");
		view.RPC("Hit", RPCMode.Server, "m5");
		// The peer gets the Others, All and peer-addressed calls in that order. Single and All run
		// on the local probe. The Server call shows up only in the server log.
		Assert.EndsWith("sm1", peerIn.ReadLine());
		Assert.Contains("sm3", peerIn.ReadLine());
		Assert.EndsWith("sm4", peerIn.ReadLine());
		WaitFor(() => probe.m_calls.Count == 2);
		Assert.Equal(new[] { "m2", "4 m3 True 2.5" }, probe.m_calls);
		WaitFor(() => ServerLog().Contains("sm5"));
		UnityEngine.Object.Destroy(view.gameObject);
	}

	[Fact]
	public void CallsWithoutAServerAreLoggedAndDropped()
	{
		// Binding and then releasing a port leaves a port with nothing listening, so Connect fails
		// and the RPC that follows is logged as not connected.
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		int port = ((IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();
		NetworkHelper.Connect("127.0.0.1", port);
		NetworkHelper.RPCRemote(new NetworkViewID(1, NetworkHelper.myguid), "Hit", RPCMode.All, "x");
		Assert.Contains("cannot connect", m_errors.ToString());
		Assert.Contains("not connected", m_errors.ToString());
	}

	[Fact]
	public void OnlineMatchSendsCardsFriendRequestsAndTeleportsToTheServer()
	{
		CombatScene scene = new CombatScene("127.0.0.1", m_server.Port, false);
		// Two ticks give the online scene time to connect. A non-mobile scene hides the touch pad.
		Engine.Tick(0.125f);
		Engine.Tick(0.125f);
		Assert.False(scene.m_touchPad.gameObject.activeSelf);
		scene.m_cardPanel.SendMessage("OnClickSpeedCard");
		scene.m_recordMgr.m_records[2].m_guiInt.SendMessage("OnClick");
		scene.m_hud.m_uiTeleportTrans.GetChild(0).SendMessage("OnTeleport");
		// Waits for the server to log "VIP", then checks that the card RPC and the friend request
		// were logged too.
		WaitFor(() => ServerLog().Contains("VIP"));
		string log = ServerLog();
		Assert.Contains("RPC to Server: OnActiveSpeedCard() on view 1", log);
		Assert.Contains("friend request to Rookie", log);
		scene.Destroy();
	}

	[Fact]
	public void CoinPackCatalogListsPacksWhilePricesAndPurchasesStayUnavailable()
	{
		PurchasedManager catalog = new PurchasedManager();
		catalog.Init();
		// The catalog lists 11 pack ids. Lookup of an unknown id gives -1. No display price is
		// available, and purchases by position or id both return false.
		Assert.Equal(11, catalog.GetIapIDs.Length);
		int pos = catalog.FindPosition("com.elnora.androidassaultcorps.coins3");
		Assert.Equal(95, catalog.GetPosIapAmount(pos));
		Assert.Equal(68f, catalog.GetPosIapPrice(pos));
		Assert.Equal(648f, catalog.GetIapPrice[6]);
		Assert.Equal(-1, catalog.FindPosition("unknown"));
		Assert.Null(catalog.FindShowPrice("com.elnora.androidassaultcorps.coins3"));
		Assert.False(catalog.PurchaseOre(pos));
		Assert.False(catalog.PurchaseOre("com.elnora.androidassaultcorps.coins3"));
	}
}
