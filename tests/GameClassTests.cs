/*
 * Tests game services directly rather than through the UI: the object pool, the local timer with
 * its persisted cooldowns, the note layout for endless play, and the queue that holds server logs
 * while offline. Each test first loads the DontDestroy scene and runs 0.2 s, then drives the
 * engine step by step with EngineHost.Step or by time with Run.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class GameClassTests : GameTest
{
	static void LoadPersistent()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("DontDestroy");
		Run(0.2f);
	}

	static void Frames(int count) { for (int i = 0; i < count; i++) EngineHost.Step(); }

	[Fact]
	public void PoolReusesADespawnedCopyAndDespawnsOnTime()
	{
		LoadPersistent();
		Transform first = MWPoolManager.Spawn("touch");
		Assert.True(MWPoolManager.CheckSpawned(first));
		MWPoolManager.DeSpawn(first);
		Assert.False(MWPoolManager.CheckSpawned(first));
		// The despawned copy is handed out again rather than a new one.
		Assert.Same(first, MWPoolManager.Spawn("touch"));
		Assert.True(MWPoolManager.CheckSpawned(first));

		Transform timed = MWPoolManager.Spawn("touch", null, 0.5f);
		Assert.NotSame(first, timed);
		// The test expects 30 steps to make up the 0.5 s lifetime, 1/60 s each: after 29 steps
		// (about 0.483 s) the timed copy is still out, and one more step returns it.
		Frames(29);
		Assert.True(MWPoolManager.CheckSpawned(timed));
		Frames(1);
		Assert.False(MWPoolManager.CheckSpawned(timed));
		Assert.True(MWPoolManager.CheckSpawned(first));
	}

	[Fact]
	public void TimerTicksCompletesOnceAndACooldownSurvivesARestart()
	{
		LoadPersistent();
		List<float> ticks = new List<float>();
		int completes = 0;
		LocalTimeCheckManager.OnTimeTick += (type, left) => ticks.Add(left);
		LocalTimeCheckManager.OnLocalTimeComplete += type => completes++;
		LocalTimeCheckManager.SetTimer(TimeCheckType.MoreBirdTimeBonus, 0.3f);
		Assert.True(LocalTimeCheckManager.CheckTime(TimeCheckType.MoreBirdTimeBonus));
		// Twelve 50 ms sleeps give about 0.6 s of real time, twice the 0.3 s timer; the sleeps,
		// not the steps, let it run out.
		for (int i = 0; i < 12; i++) { Thread.Sleep(50); EngineHost.Step(); }
		Assert.NotEmpty(ticks);
		Assert.All(ticks, left => Assert.InRange(left, 0.001f, 0.3f));
		Assert.Equal(1, completes);
		Assert.False(LocalTimeCheckManager.CheckTime(TimeCheckType.MoreBirdTimeBonus));

		LocalTimeCheckManager.SetTimer(TimeCheckType.CoinShopRewardAds, 1800f);
		// Restart keeps dataPath, so the 1800 s cooldown must come back from saved data; the 1790
		// to 1800 range allows for the time that passes.
		Restart();
		LoadPersistent();
		Assert.True(LocalTimeCheckManager.CheckTime(TimeCheckType.CoinShopRewardAds));
		Assert.InRange(LocalTimeCheckManager.CurrentSecond(TimeCheckType.CoinShopRewardAds), 1790f, 1800f);
	}

	[Fact]
	public void EndlessLayoutAndPartChangeUseEachPartsOwnEndTime()
	{
		LoadPersistent();
		GameInfo.inGameStageData = GameInfo.listStageData[1];
		NotePlayManager notes = Get<NotePlayManager>();
		FieldInfo duration = typeof(NoteNeedle).GetField("noteDuration", BindingFlags.Instance | BindingFlags.NonPublic);
		NoteNeedle needle = Get<NoteNeedle>();

		NotePlayManager.Play(GameInfo.inGameStageData);
		NotePlayManager.PlayForInfinity();
		Assert.Equal(new[] { 14, 6 }, notes.listNoteLine.ConvertAll(p => p.Count));
		for (int i = 0; i < 14; i++) Assert.Equal(0f, notes.listNoteLine[0][i].transform.localPosition.x);
		for (int i = 0; i < 6; i++)
		{
			Vector3 p = notes.listNoteLine[1][i].transform.localPosition;
			Assert.Equal(13.75f + 0.5f, p.x, 4);
			Assert.Equal(-(14 + i) * 0.2f, p.y, 4);
		}
		// In endless play the needle spans both parts: 13.75 + 0.5 + 19.5 + 0.5 + 1 = 35.25.
		Assert.Equal(13.75f + 0.5f + 19.5f + 0.5f + 1f, (float)duration.GetValue(needle), 4);

		NotePlayManager.NextPartStep();
		// After the part change only part 1's own end time plus 1 counts: 20.5.
		Assert.Equal(19.5f + 1f, (float)duration.GetValue(needle), 4);
	}

	[Fact]
	public void LogsMadeOfflineWaitAndAreSentInOrderOnceTheServerAnswers()
	{
		StopServer();
		LoadPersistent();
		Protocol_Set protocol = Get<Protocol_Set>();
		// Polls up to 100 steps, 10 ms apart, until the reachability check reports Offline with
		// the server closed.
		for (int i = 0; i < 100 && IRVManager.CurrentNetStatus != InternetReachabilityVerifier.Status.Offline; i++) { Thread.Sleep(10); EngineHost.Step(); }
		Assert.Equal(InternetReachabilityVerifier.Status.Offline, IRVManager.CurrentNetStatus);

		GameDataManager.SendLogUserPlayCount(1);
		GameDataManager.SendLogUserPurchaseIngame(2);
		Run(0.5f);
		Assert.Equal(2, protocol.Reservation_Protocol.Count);

		StartServer();
		List<string> posts = Posts();
		// Waits up to 100 rounds of 20 ms sleep and 0.1 s of game time for both queued logs to be
		// posted.
		for (int i = 0; i < 100 && posts.Count < 2; i++, posts = Posts()) { Thread.Sleep(20); Run(0.1f); }
		Assert.Equal(InternetReachabilityVerifier.Status.NetVerified, IRVManager.CurrentNetStatus);
		Assert.Contains("\"cmd\":\"user_play_count\"", posts[0]);
		Assert.Contains("\"cmd\":\"user_purchase_ingame\"", posts[1]);
		Assert.Contains("\"index\":2", posts[1]);
		Run(0.5f);
		Assert.Empty(protocol.Reservation_Protocol);
	}
}
