/*
 * Plays the game through typed commands, with one xunit fact for each thing a player does. Each
 * test may first set saved values through PlayerPrefs, then loads a scene with Game or Do, drives
 * buttons, the stick and waits, and checks what show prints, where objects stand and the state of
 * abilities. The base constructor clears saved values and starts the scenes before every test.
 * Engine state is static, so tests run one at a time and each one sees only what its own commands
 * produced.
 */
using System;
using System.Linq;
using LANRIDOR;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// One test per thing the player does, played as a player would: buttons, the stick and time.
/// </summary>
public class PlayTests : GameTest
{
	/// <summary>
	/// Reads the player's world position afresh on each use, so every check sees the state left by
	/// the last command.
	/// </summary>
	static Vector3 Pos => Player.Instance.transform.position;

	[Fact]
	public void Swim()
	{
		Game("stick 1 0 1", "wait 1");
		Assert.InRange(Pos.magnitude, 1.8f, 2);
		Shows("facing (0.9, 0, 0.44)", "anim moveForward 0.88", "anim rotate 0.71");
	}

	[Fact]
	public void AutoSwim()
	{
		Game("press AutoSwim", "wait 1");
		Assert.InRange(Pos.z, 1.9f, 2.1f);
		// A refused press prints a line saying the button is not interactable, and an accepted one
		// prints nothing, so the empty string at the end shows Sprint works again once auto-swim
		// is off.
		Assert.Equal("Sprint is not interactable\n", Do("hold Sprint"));
		Do("press AutoSwim", "wait 1");
		// The second AutoSwim press stops the swim, so a further second of waiting leaves z where
		// it was.
		Assert.InRange(Pos.z, 1.9f, 2.1f);
		Assert.True(My<SprintAbility>().active);
		Assert.Equal("", Do("hold Sprint"));
	}

	[Fact]
	public void Sprint()
	{
		Game("hold Sprint", "wait 1");
		// Sprinting doubles the speed: 3.9 to 4.1 in one second against about 2 for a normal swim,
		// and Endurance falls from 100 to 80.
		Assert.InRange(Pos.z, 3.9f, 4.1f);
		Shows("Endurance on 80/100", "swim speed 4");
		Do("release Sprint");
		Shows("swim speed 2\n");
		Do("hold Sprint", "wait 5");
		// At 20 a second, five more seconds drain Endurance to 0, so Sprint locks and the speed
		// drops back to 2 while the button is still held.
		Shows("Endurance on 0/100", "swim speed 2\n", "Sprint shown locked");
	}

	[Fact]
	public void Jump()
	{
		Game("press Jump");
		// A jump costs 10 Endurance and gives a velocity of (0, 5, 3).
		Shows("velocity (0, 5, 3)", "Endurance on 90/100", "anim jump 1");
	}

	[Fact]
	public void Howl()
	{
		PlayerPrefs.SetInt("abilityLevel_HowlAbility", 2);
		Game("press Jump", "press Howl", "stick 0 0 1", "wait 2.9");
		Shows("Endurance on 100/100", "player (0, 0, 0)");
		Do("wait 1");
		Assert.True(Pos.z > 0);
		// Level 2: 50 s, half of it gone after 25 s.
		Do("wait 21.1");
		Shows("Howl shown locked cooldown 0.5\n");
	}

	[Fact]
	public void AttackAndSuperAttack()
	{
		// A fish in reach is destroyed before the enemy comes in reach.
		Game("stick 0 0 1", "wait 0.7");
		Object.Destroy(GameObject.Find("Fish"));
		Do("stick 1 0 0", "wait 2", "stick 0 0 1", "wait 1.3", "stick 0 0 0", "wait 0.1", "press Attack", "press SuperAttack");
		// Attack and SuperAttack together take the enemy from 100 to 65 health and Endurance from
		// 100 to 75.
		Shows("Enemy (0, 0, -3) on side 1 facing (0, 0, -1) health 65", "Endurance on 75/100", "PoisonStat on 80/100", "EnemyHealthBar shown 0.65",
			"near BlackSpot", "SuperAttack shown locked");
		Do("wait 1.1");
		Assert.Empty(All("BlackSpot"));
		My<Endurance>().Value = 20;
		Do("wait 9", "press SuperAttack");
		// With Endurance set to 20, the later SuperAttack press changes neither the enemy's health
		// nor Endurance.
		Shows("health 65\n", "Endurance on 20/100");
	}

	[Fact]
	public void Grab()
	{
		Game("stick 0 0 1", "wait 0.7", "stick 0 0 0", "wait 0.1", "press Grab");
		// While food is held it hangs under the Mouth object, and GrabAbility counts among the
		// things that turn the attack off.
		Assert.Equal("Mouth", My<GrabAbility>().foodInMouth.transform.parent.name);
		Assert.Contains(My<GrabAbility>(), My<AttackAbility>().deactivators);
		// A second Grab drops the food: nothing stays in the mouth and the fish has no parent
		// again.
		Do("press Grab");
		Assert.Null(My<GrabAbility>().foodInMouth);
		Assert.Null(GameObject.Find("Fish").transform.parent);
	}

	[Fact]
	public void Recruit()
	{
		Game("stick 1 0 0", "wait 1", "stick 0 0 1", "wait 0.6", "stick 0 0 0", "wait 0.1", "press Recruit");
		// The recruited female takes side 0, follows the player, and the saved ally count rises to
		// 1.
		Shows("Female (3, 0, 0) on side 0 facing (0, 0, 1) health 100 ally follows Player");
		Assert.Equal(1, PlayerPrefs.GetInt("alliesCount"));
	}

	[Fact]
	public void Breed()
	{
		Born(false);
		Do("press Breed", "wait 3.5");
		// After half of the seven-second breeding the screen has faded fully to black (alpha 1).
		Shows("fade (0, 0, 0, 1)");
		Do("wait 3.5");
		Shows("young\n", "text Crystals \"100\"", "MoveFemaleToHome 1/3", "MakeAChild 1/3", "ChildsTimerBar shown");

		// A grown young among the allies is not taken as the mother.
		PlayerPrefs.SetInt("childsCount", 1);
		Born(false);
		AllyAbility grown = My<GetAllysAbility>().allies.Single(ally => ally.GetAbility<ChildAbility>() != null);
		Do("press Breed", "wait 7");
		// Only the grown young is left as an ally, so the female that bred is the one taken, not
		// the young.
		Assert.Equal(grown, My<GetAllysAbility>().allies.Single());
	}

	[Fact]
	public void FeedYoung()
	{
		Born();
		// Objects that came in reach before the fish come first.
		My<GrabAbility>().triggerCollider.collidedObjects.Reverse();
		Do("press Grab", "press Grab", "wait 0.1");
		// Out of reach, the young is not fed.
		Transform young = All("Young")[0].transform;
		Vector3 near = young.position;
		young.position += Vector3.right * 100;
		Do("wait 0.1", "press Grab", "press Grab", "wait 0.1");
		// Exactly one fish ends up below y = -100 after the grab presses made while the young was
		// out of reach.
		Assert.Single(All("Fish"), fish => fish.transform.position.y < -100);
		young.position = near;
		Do("wait 0.1", "press Grab", "press Grab", "wait 0.1", "press Grab", "press Grab", "wait 0.1");
		Shows("GrowAChild 1/3", "health 100 grown");
		string grown = All("Young")[0].transform.position.ToString();
		// Reloading the scene keeps the grown young, and keeps it at the same position.
		Game();
		Shows("health 100 grown");
		Assert.Equal(grown, All("Young").Single().transform.position.ToString());
	}

	[Fact]
	public void YoungStarve()
	{
		Born(false);
		Do("press Restart");
		// The default of -1 tells a missing key apart from a stored 0, so each count must really
		// have been saved as 0.
		Assert.All(new[] { "alliesCount", "childsCount", "grownChildsCount" }, key => Assert.Equal(0, PlayerPrefs.GetInt(key, -1)));
		Do("press Breed", "wait 22");
		Assert.Equal(0, PlayerPrefs.GetInt("childsCount"));
		// With the counts cleared, the bred young starves within 22 s: childsCount goes back to 0
		// and the starvation message shows.
		Shows("health 0\n", "\"All your childs starved to death.\"", "Home 0/3\nmission MakeAChild 0/3");
	}

	[Fact]
	public void Hunger()
	{
		Game("wait 39.5");
		// The Game helper has already waited 0.1 s, so the player is still alive at 39.6 s and
		// dead one second later.
		Assert.True(My<JumpAbility>().active);
		Do("wait 1");
		Assert.False(My<JumpAbility>().active);
		Shows("anim dead true");
		Do("wait 11");
		// After eleven seconds dead, health has come back to somewhere between 80 and 90.
		Assert.InRange(My<Health>().Value, 80, 90);
		Do("press Revive");
		Assert.True(My<JumpAbility>().active);
		Shows("anim dead false", "Satiety on 100/100");
	}

	[Fact]
	public void Stats()
	{
		PlayerPrefs.SetInt("abilityLevel_Endurance", 1);
		Game("press Howl", "press Jump");
		// Endurance level 1 has a maximum of 120. Howl and Jump leave 110, so the bar shows
		// 110/120 ≈ 0.92.
		Shows("Endurance on level 1 110/120", "bar EnduranceBar shown 0.92");
	}

	[Fact]
	public void NeutralTurnsAggressive()
	{
		Game("stick -1 0 0", "wait 1", "stick 0 0 1", "wait 0.6", "stick 0 0 0", "wait 0.1");
		Shows("near Neutral (-3, 0, 0) on side 2 facing (0, 0, 1) health 100\n");
		Do("press Attack", "wait 1");
		// The attack turns the neutral toward the player as its path target, and it moves from x =
		// -3 toward the player at the origin.
		Assert.Equal(Player.Instance.transform, Get<Animal>("Neutral").GetAbility<PathFindAbility>().target);
		Assert.True(GameObject.Find("Neutral").transform.position.x > -3);
	}

	[Fact]
	public void BossStartPoint()
	{
		Game();
		Assert.Equal(GameManager.Instance.mapMarksContainer, GameObject.Find("BossStartPos").transform.parent);
		Shows("mark BossStartPos (-9, 0, -9)");
	}

	[Fact]
	public void Bots()
	{
		Game();
		Shows("bots 8 on 6", "near Female(Clone) (-5, 0, 2) on", "near Bot(Clone) (6, 0, -6) on", "near Bot(Clone) (0, 0, -16) off");
		Do("stick 1 0 0", "wait 2", "stick 0 0 1", "wait 2.5");
		// The far bot at (0, 0, -16) stays off until the player has swum toward it.
		Shows("near Bot(Clone) (0, 0, -16) on");
	}

	[Fact]
	public void SkinsShop()
	{
		PlayerPrefs.SetInt("crystals", 60);
		Game("press SkinItem 2");
		Game();
		// Buying skin 2 takes 60 crystals down to 10, and the choice survives a scene reload.
		Shows("look 1 Skin2", "text Crystals \"10\"", "image SelectedSkin Spotted");
		Do("press SkinItem 1", "press SkinItem 2");
		// Pressing skin 1 and then the owned skin 2 leaves the look on Skin2 and costs no
		// crystals.
		Shows("look 1 Skin2", "text Crystals \"10\"");
	}

	[Fact]
	public void UpgradesShop()
	{
		PlayerPrefs.SetInt("crystals", 20);
		Game("press BuyJump", "wait 0.1");
		Shows("text Crystals \"0\"", "upgrade JumpAbility level 1 price \"40\" bar 0.33");
		Game("press Jump");
		// Jump level 1 scales the jump by 1.25: (0, 5, 3) becomes (0, 6.25, 3.75).
		Shows("upgrade JumpAbility level 1", "velocity (0, 6.25, 3.75)");
	}

	[Fact]
	public void CustomizeBots()
	{
		Game();
		GameObject[] near = All("Bot").Where(o => o.activeSelf).ToArray();
		Assert.NotEmpty(near);
		Assert.All(near, o => Assert.Single(o.GetComponentInChildren<ObjectsCustomizeAbillity>().objects, v => v.activeSelf));
	}

	[Fact]
	public void Counters()
	{
		PlayerPrefs.SetInt("scores", 7);
		PlayerPrefs.SetInt("crystals", 8);
		PlayerPrefs.SetInt("xp", 9);
		foreach (string scene in new[] { "Menu", "Game" })
		{
			Do("load " + scene, "wait 0.1");
			// Both the Menu and the Game show the same three saved counters.
			Shows("text Scores \"7\"\ntext Crystals \"8\"\ntext Xp \"9\"");
		}
	}

	[Fact]
	public void DailyReward()
	{
		PlayerPrefs.SetInt("dailyRewardDay", 1);
		PlayerPrefs.SetString("dailyRewardDate", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
		Do("load Menu", "wait 0.1");
		Shows("daily today day3 day 2");
	}

	[Fact]
	public void LevelButtons()
	{
		PlayerPrefs.SetInt("levelStars_1", 2);
		Do("load Menu", "wait 0.1");
		Shows("level 1 \"1\" sprite levelOpened button on locker off stars 2 ", "level 2 \"\" sprite levelLocked button off");
		// The locked Level2 prints a refusal, and Level1 loads the Game and saves level 1 as
		// current.
		Assert.Equal("Level2 is not interactable\n", Do("press Level2", "press Level1", "wait 0.1"));
		Assert.Equal(1, PlayerPrefs.GetInt("levelCurrent"));
		Shows("scene Game");
	}

	[Fact]
	public void MainMenuLayout()
	{
		Do("wait 0.1");
		Assert.Null(GameObject.Find("PanelTop"));
		Shows("panel PanelMain (0, 0, 0) size (0, 0)");
	}

	[Fact]
	public void MenuAbilitiesIdle()
	{
		PlayerPrefs.SetInt("childsCount", 2);
		Do("load Menu", "wait 1");
		Assert.All(Player.Instance.abilities, a => Assert.True(a.inMenu));
		Shows("Satiety on inMenu 100/100");
		// In the menu every ability is flagged inMenu, and no Young appears even though two
		// children are saved.
		Assert.Empty(All("Young"));
	}
}
