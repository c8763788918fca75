/*
 * Tests the frame-driven KTimer and the message dispatch that panels rely on. Engine.Tick sets the
 * frame time each timer Update consumes. Messages are emitted by type and id to handlers
 * subscribed for that pair, and a handler can unsubscribe itself during dispatch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary> The timer and the message system every panel rests on. </summary>
public class MessageTests
{
	[Fact]
	public void TimerFiresEachIntervalWithItsRateFallingToZero()
	{
		KTimer timer = new KTimer(1f);
		// Each Update uses 0.25 s of the 1 s interval. The rate falls 1, 0.75, 0.5, 0.25, and the
		// fourth Update fires and restores the rate to 1.
		Engine.Tick(0.25f);
		Assert.False(timer.Update());
		Assert.Equal(0.75f, timer.GetRate());
		timer.Update();
		timer.Update();
		Assert.Equal(0.25f, timer.GetRemainingTime());
		Assert.True(timer.Update());
		Assert.Equal(1f, timer.GetRate());
		timer.Update();
		timer.Reset();
		Assert.Equal(1f, timer.GetRate());
	}

	[Fact]
	public void HandlersTakeTheirTypeAndIdUntilTheyUnsubscribe()
	{
		List<string> calls = new List<string>();
		KMsgHandler2<int, string> first = null;
		first = new KMsgHandler2<int, string>((count, tag) => { calls.Add("first " + count + tag); KMessageManager.UnSubscribeMsg(first); });
		first.SubscribeMsg("Probe", -1);
		KMsgHandler2<int, string> second = new KMsgHandler2<int, string>((count, tag) => calls.Add("second " + count + tag));
		second.SubscribeMsg("Probe", -1);
		KMsgHandler0 other = new KMsgHandler0(() => calls.Add("other id"));
		// Subscribed under id 5, this handler never hears emits sent to id -1.
		other.SubscribeMsg("Probe", 5);

		KMsg2 msg = new KMsg2 { m_arg1 = 1, m_arg2 = "a" };
		msg.SetMsgType("Probe");
		// The first handler removes itself during its own call, yet the second still gets this
		// emit; the next emit reaches only the second.
		msg.Emit(-1, true);
		msg.Emit(-1, true);
		Assert.Equal(new[] { "first 1a", "second 1a", "second 1a" }, calls);

		StringWriter errors = new StringWriter();
		TextWriter stdErr = Console.Error;
		// At least one of these removals or the final emit writes an error naming the message type
		// to Console.Error, which is captured here.
		Console.SetError(errors);
		KMessageManager.UnSubscribeMsg(second);
		KMessageManager.UnSubscribeMsg(other);
		KMessageManager.UnSubscribeMsg(null);
		msg.Emit(-1, true);
		Console.SetError(stdErr);
		Assert.Equal(3, calls.Count);
		Assert.Contains("Probe", errors.ToString());
	}
}
