using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's combat scene offline for each test, catches what the game logs as errors and
/// unloads the scene afterwards.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected StringWriter m_errors = new StringWriter();
	readonly TextWriter m_stdErr = Console.Error;
	protected CombatScene m_scene;
	protected KGuiCombatUser m_combatUser;
	protected KDBUserInfo m_userInfo;

	protected SceneTest(bool _isMobile = true)
	{
		Console.SetError(m_errors);
		m_scene = new CombatScene("", 0, _isMobile);
		m_combatUser = m_scene.m_combatUser;
		m_userInfo = m_scene.m_gameMgr.m_dbUserInfo;
		Run(2);
	}

	/// <summary> Runs that many frames of _deltaTime seconds. </summary>
	protected static void Run(int _frames, float _deltaTime = 0.125f)
	{
		for (int i = 0; i != _frames; ++i)
		{
			Engine.Tick(_deltaTime);
		}
	}

	public virtual void Dispose()
	{
		m_scene.Destroy();
		Engine.SetTouches();
		Console.SetError(m_stdErr);
	}
}
