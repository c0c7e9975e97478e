/*
 * Checks the game's core rules in a running scene: ability activator and deactivator counting,
 * passive refresh timing and delay, stat clamping and low-value hooks, the grab size limit, birth,
 * purchases and the daily reward streak. Most tests start a scene and drive it through helpers
 * inherited from GameTest, then assert on component fields or saved PlayerPrefs. The nested Probe
 * ability and its NewProbe factory let the refresh and stat tests count ticks and hooks directly.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PassiveAbility.RefreshType;
using Object = UnityEngine.Object;

/// <summary>
/// The rules the play rests on, related cases together.
/// </summary>
public class RuleTests : GameTest
{
	// Counts its ticks and hooks; made off, so that its refresh type is set before it starts.
	class Probe : StatAbility
	{
		/// <summary>
		/// Counters raised by Act and by the low and normal hooks, read only by the assertions.
		/// </summary>
		public int acts, lows, normals;

		public override void Act() => acts++;

		protected override void OnLowValue() => lows++;

		protected override void OnNormalValue() => normals++;
	}

	static Probe NewProbe(PassiveAbility.RefreshType type, float refreshTime = 0, float delay = 0)
	{
		GameObject go = new GameObject("Probe");
		go.SetActive(false);
		Probe probe = go.AddComponent<Probe>();
		probe.type = type;
		probe.refreshTime = refreshTime;
		probe.delay = delay;
		go.SetActive(true);
		return probe;
	}

	[Fact]
	public void DeactivatorsCountEachKeyOnce()
	{
		Game();
		foreach (Ability ability in new Ability[] { My<SprintAbility>(), My<JumpAbility>() })
		{
			// The same key added twice counts once, so one remove reactivates the ability and a
			// second remove finds nothing and returns false.
			ability.AddDeactivator(Player.Instance);
			ability.AddDeactivator(Player.Instance);
			Assert.False(ability.active);
			Assert.True(ability.RemoveDeactivator(Player.Instance));
			Assert.True(ability.active);
			Assert.False(ability.RemoveDeactivator(Player.Instance));
		}
	}

	[Fact]
	public void ActivatorsCountOnceAndDestroyedOnesDrop()
	{
		Game();
		GetAllysAbility recruit = My<GetAllysAbility>();
		Animal female = Get<Animal>("Female");
		// The female is added twice, yet one Recruit press is expected to give exactly one ally.
		recruit.AddActivator(female);
		recruit.AddActivator(female);
		Do("press Recruit");
		Assert.Equal(1, recruit.alliesCount);

		AttackAbility attack = My<AttackAbility>();
		Animal enemy = Get<Animal>("Enemy");
		attack.AddActivator(enemy);
		Assert.True(attack.RemoveActivator(enemy));
		Assert.False(attack.RemoveActivator(enemy));
		Assert.False(attack.active);
		attack.AddActivator(enemy);
		attack.AddActivator(Get<Animal>("Neutral"));
		Object.Destroy(enemy.gameObject);
		Object.Destroy(GameObject.Find("Neutral"));
		// Gone at the end of the first frame, both dropped in the second.
		Do("wait 0.03");
		Assert.False(attack.active);
		// Once both activators are dropped, the attack is inactive and no Attack object is left in
		// the scene.
		Assert.Null(GameObject.Find("Attack"));
	}

	[Fact]
	public void PassiveRefreshTypesAndDelay()
	{
		Game();
		Probe[] probes =
		{
			NewProbe(Update), NewProbe(FixedUpdate), NewProbe(TimedDelay, 0.25f),
			NewProbe(None), NewProbe(Update, 0, 0.5f), NewProbe(Update, 0, -1)
		};
		// Delay added during the wait is kept for the next tick.
		Do("wait 0.25");
		probes[4].delay += 0.25f;
		Do("wait 0.75");
		// The one second of waits gives 60 frames and 50 fixed steps, so the expected counts are:
		// every frame, every fixed step, every 0.25 s, never, and only the last 0.25 s (15 frames)
		// after the 0.75 s total delay; a negative delay is not waited on and ends at 0.
		Assert.Equal(new[] { 60, 50, 4, 0, 15, 60 }, probes.Select(p => p.acts));
		Assert.Equal(0, probes[4].delay);
		Assert.Equal(0, probes[5].delay);
	}

	[Fact]
	public void StatsClampAndHookOnCrossingLow()
	{
		Game();
		Health health = My<Health>();
		// Values clamp to 0..100; at 0 the bar shows empty and health is listed among jumping's
		// deactivators.
		health.Value = 150;
		Assert.Equal(100, health.Value);
		health.Value = -5;
		Assert.Equal(0, health.Value);
		Shows("bar HealthBar shown 0\n");
		Assert.Contains(health, My<JumpAbility>().deactivators);

		Probe probe = NewProbe(None);
		probe.lowValue = 20;
		// With lowValue 20, this run of values is expected to fire the low hook once and the
		// normal hook twice.
		foreach (float value in new float[] { 50, 20, 30, 20, 10, 5 })
		{
			probe.Value = value;
		}
		Assert.Equal(1, probe.lows);
		Assert.Equal(2, probe.normals);
	}

	[Fact]
	public void GrabRefusesFoodMoreThanThreeLarger()
	{
		foreach (float size in new float[] { 1, 2 })
		{
			Game();
			Player.Instance.size = size;
			// Steers left, then forward into the whale, then stops and waits briefly before
			// checking.
			Do("stick -1 0 0", "wait 0.5", "stick 0 0 1", "wait 1.3", "stick 0 0 0", "wait 0.1");
			Assert.Contains(GameObject.Find("Whale"), My<GrabAbility>().triggerCollider.collidedObjects);
			// The whale is in the trigger at both sizes, but the grab is active only at size 2.
			Assert.Equal(size == 2, My<GrabAbility>().active);
		}
	}

	[Fact]
	public void BirthMakesChildsPerBirthYoung()
	{
		Born();
		Assert.Single(All("Young"));
		// One child is born and counted, and a single young is still present after the game starts
		// again.
		Assert.Equal(1, PlayerPrefs.GetInt("childsCount"));
		Game();
		Assert.Single(All("Young"));
	}

	[Fact]
	public void PurchaseRefusedForTooFewCrystals()
	{
		PlayerPrefs.SetInt("crystals", 10);
		// With 10 crystals, both the 50-crystal skin and the 20-crystal jump upgrade are refused,
		// so the crystals, look and jump level stay unchanged.
		Game("press SkinItem 2", "press BuyJump");
		Shows("text Crystals \"10\"", "look 0 Skin1\n", "skin 1 \"Spotted\" price \"50\"\n", "upgrade JumpAbility level 0 price \"20\"");
	}

	[Fact]
	public void DailyStreakKeptSameDayResetAfterGap()
	{
		string today = DateTime.Today.ToString("yyyy-MM-dd");
		// Saved day, days since the last visit, today's day: same day, a gap, the wrap after the last.
		foreach ((int saved, int ago, int day) in new[] { (1, 0, 1), (1, 2, 0), (2, 1, 0) })
		{
			PlayerPrefs.SetInt("dailyRewardDay", saved);
			PlayerPrefs.SetString("dailyRewardDate", DateTime.Today.AddDays(-ago).ToString("yyyy-MM-dd"));
			Do("load Menu", "wait 0.1");
			// The shown day is one-based and the stored day zero-based; for example, a two-day gap
			// resets the streak to day 0. In every case the saved date becomes today.
			Shows("daily today day" + (day + 1) + " day " + day);
			Assert.Equal(day, PlayerPrefs.GetInt("dailyRewardDay"));
			Assert.Equal(today, PlayerPrefs.GetString("dailyRewardDate"));
		}
	}
}
