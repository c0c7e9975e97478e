/*
 * Parses one typed line and drives the hosted scene with it: loading a scene, pressing, holding or
 * releasing a named button, setting the swim direction, advancing the host's clock, or printing a
 * snapshot. Execute checks the word count against the usage table before it dispatches, and press,
 * hold and release all go through Touch. Show walks the host's objects twice: first for UI lines,
 * then for things within 25 units of the player. Every number goes through F, so the output reads
 * the same under any locale and with tiny float noise.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The typed commands: the player's touches, the host's clock, and `show` for what the screen would
/// show, one fact a line. Commands that succeed print nothing.
/// </summary>
public static class Commands
{
	/// <summary>
	/// The usage strings double as the arity table: Execute counts their space-separated words, so
	/// editing a usage text here changes how many words that command accepts.
	/// </summary>
	static readonly Dictionary<string, string> usages = new Dictionary<string, string>
	{
		{ "load", "load Menu|Game" }, { "press", "press NAME [N]" }, { "hold", "hold NAME" }, { "release", "release NAME" },
		{ "stick", "stick X Y Z" }, { "wait", "wait SECONDS" }, { "show", "show" }
	};

	public static void Execute(string line, TextWriter output)
	{
		// Runs of spaces or tabs split as one, so "press   Attack" still gives two words.
		string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		// A blank line is ignored rather than reported.
		if (w.Length == 0)
		{
			return;
		}
		if (!usages.ContainsKey(w[0]))
		{
			output.WriteLine("unknown command: " + w[0]);
			return;
		}
		// For example "stick X Y Z" has four words, so stick needs exactly three numbers. Press
		// alone may drop its optional count, which lets "press Attack" pass with two words.
		int words = usages[w[0]].Split(' ').Length;
		if (w.Length != words && !(w[0] == "press" && w.Length == 2))
		{
			output.WriteLine("usage: " + usages[w[0]]);
			return;
		}
		switch (w[0])
		{
			case "load":
				// As at the start: the load takes effect at the end of one frame.
				Application.LoadLevel(w[1]);
				Host.Frame();
				break;
			case "stick":
				// Sets the swim direction directly, as the stick would; it needs a player in the
				// scene, and the Menu builds one too.
				Player.Instance.GetAbility<SwimAbility>().moveDirection = new Vector3(Number(w[1]), Number(w[2]), Number(w[3]));
				break;
			case "wait":
				// Host.Run is given the parsed seconds, e.g. 0.5 for "wait 0.5".
				Host.Run(Number(w[1]));
				break;
			case "show":
				Show(output);
				break;
			default:
				// Only press, hold and release reach here. The count defaults to 1, so "press
				// Level1 2" looks for the second active Level1 button.
				Touch(w[0], w[1], w.Length > 2 ? int.Parse(w[2], CultureInfo.InvariantCulture) : 1, output);
				break;
		}
	}

	static float Number(string word)
	{
		// The invariant culture makes "0.5" parse the same on any machine, and NumberStyles.Float
		// also accepts signs and exponents.
		return float.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Touches the n-th (from 1) active object of that name with a Button, "(Clone)" left out of
	/// the name. Letting go always reaches it; a touch needs it interactable.
	/// </summary>
	static void Touch(string how, string name, int n, TextWriter output)
	{
		Button button = null;
		foreach (GameObject go in Host.Objects)
		{
			// n counts down only on matching buttons, so n = 2 skips the first match and takes the
			// second. An n of 0 or below never reaches zero, and the command then reports no
			// active button.
			if (go.activeInHierarchy && go.name.Replace("(Clone)", "") == name && go.GetComponent<Button>() != null && --n == 0)
			{
				button = go.GetComponent<Button>();
				break;
			}
		}
		// The HoldButton is looked up before the checks because both hold and release need it.
		HoldButton hold = button != null ? button.GetComponent<HoldButton>() : null;
		if (button == null)
		{
			output.WriteLine("no active button " + name);
		}
		else if (how != "press" && hold == null)
		{
			// Hold and release work only on buttons wired with HoldButton, such as Sprint.
			output.WriteLine(name + " cannot be held");
		}
		else if (how == "release")
		{
			// Reached before the interactable check, so a button that became locked while held can
			// still be let go.
			hold.up();
		}
		else if (!button.interactable || !button.enabled)
		{
			output.WriteLine(name + " is not interactable");
		}
		else if (how == "hold")
		{
			hold.down();
		}
		else
		{
			// A press runs the button's onClick listeners directly; pressing a holdable button
			// clicks it rather than holding it.
			button.onClick.Invoke();
		}
	}

	static void Show(TextWriter o)
	{
		// Build index 0 is printed as Menu and any other index as Game.
		o.WriteLine("scene " + (Application.loadedLevel == 0 ? "Menu" : "Game"));
		Player player = Player.Instance;
		if (player != null)
		{
			ShowPlayer(player, o);
		}
		foreach (GameObject go in Host.Objects)
		{
			ShowUI(go, o);
		}
		if (MissionManager.Instance != null)
		{
			foreach (Mission mission in MissionManager.Instance.missions)
			{
				o.WriteLine("mission " + mission.type + " " + mission.progress + "/" + mission.goal);
			}
		}
		if (BotManager.Instance != null)
		{
			// Counts bots whose own object is active, whatever their parents' state.
			int on = BotManager.Instance.bots.FindAll(bot => bot.gameObject.activeSelf).Count;
			o.WriteLine("bots " + BotManager.Instance.bots.Count + " on " + on);
		}
		if (GameManager.Instance != null)
		{
			foreach (Transform mark in GameManager.Instance.mapMarksContainer.Childs())
			{
				o.WriteLine("mark " + mark.name + " " + V(mark.position));
			}
		}
		foreach (GameObject go in Host.Objects)
		{
			// The distance is a full 3D distance from the player's position.
			if (player != null && (go.transform.position - player.transform.position).magnitude < 25)
			{
				ShowNear(go, player, o);
			}
		}
	}

	static void ShowPlayer(Player player, TextWriter o)
	{
		o.WriteLine("player " + V(player.transform.position) + " facing " + V(player.transform.forward));
		if (player.GetComponent<Rigidbody>() != null)
		{
			o.WriteLine("velocity " + V(player.GetComponent<Rigidbody>().velocity));
		}
		foreach (Ability ability in player.abilities)
		{
			StatAbility stat = ability as StatAbility;
			ObjectsCustomizeAbillity look = ability as ObjectsCustomizeAbillity;
			// One line per ability: the level only when above 0, current/max for stats, and for a
			// customize ability the selected index plus the comma-joined names of its active
			// variants.
			o.WriteLine("ability " + ability.GetType().Name + (ability.active ? " on" : " off") + (ability.level > 0 ? " level " + ability.level : "")
				+ (ability.inMenu ? " inMenu" : "") + (stat != null ? " " + F(stat.Value) + "/" + F(stat.maxValue) : "")
				+ (look != null ? " look " + look.selected + " " + string.Join(",", Array.ConvertAll(Array.FindAll(look.objects, v => v.activeSelf), v => v.name)) : ""));
		}
		SwimAbility swim = player.GetAbility<SwimAbility>();
		// The printed speed is the product of the two fields, so a moveSpeed of 3 with a
		// multiplier of 2 prints 6; the delay is shown only when positive.
		o.WriteLine("swim speed " + F(swim.moveSpeed * swim.speedMultiplyer) + (swim.swimToPlayer ? " auto" : "") + (swim.delay > 0 ? " delay " + F(swim.delay) : ""));
		GrabAbility grab = player.GetAbility<GrabAbility>();
		if (grab != null && grab.foodInMouth != null)
		{
			o.WriteLine("mouth " + grab.foodInMouth.name);
		}
		GetAllysAbility allies = player.GetAbility<GetAllysAbility>();
		if (allies != null)
		{
			o.WriteLine("allies " + allies.allies.Count + " count " + allies.alliesCount);
		}
		foreach (KeyValuePair<string, object> value in Host.Parameters(player.animator))
		{
			// Float parameters are rounded by F; the others, such as bools, print in lower case,
			// e.g. true.
			o.WriteLine("anim " + value.Key + " " + (value.Value is float ? F((float)value.Value) : value.Value.ToString().ToLowerInvariant()));
		}
	}

	/// <summary>
	/// What the screen shows: the HUD's elements by kind, the menu's, and the shops' items.
	/// </summary>
	static void ShowUI(GameObject go, TextWriter o)
	{
		string shown = go.activeInHierarchy ? " shown" : " hidden";
		Image image = go.GetComponent<Image>();
		Button button = go.GetComponent<Button>();
		// Only direct children of an object named HUD get a button, bar, fade or image line.
		if (go.transform.parent != null && go.transform.parent.name == "HUD")
		{
			// This search includes an inactive Cooldown child; its Image fill is printed after
			// "cooldown" only when above 0.
			btnCd cooldown = go.GetComponentInChildren<btnCd>(true);
			float fill = cooldown != null ? cooldown.GetComponent<Image>().fillAmount : 0;
			if (button != null)
			{
				o.WriteLine("button " + go.name + shown + (button.interactable ? " interactable" : " locked") + (fill > 0 ? " cooldown " + F(fill) : "")
					+ (go.name == "Grab" ? " sprite " + Name(image.sprite) : ""));
			}
			else if (go.GetComponent<Bar>() != null)
			{
				o.WriteLine("bar " + go.name + shown + " " + F(image.fillAmount));
			}
			else if (go.GetComponent<UIController>() != null)
			{
				o.WriteLine("fade " + C(image.color));
			}
			else if (image != null)
			{
				o.WriteLine("image " + go.name + " " + Name(image.sprite));
			}
		}
		// Text is printed only for InfoText and the counters, so button labels and shop texts
		// appear only in their own lines.
		if (go.GetComponent<Text>() != null && (go.name == "InfoText" || go.GetComponent<CounterUpdater>() != null))
		{
			o.WriteLine("text " + go.name + " \"" + go.GetComponent<Text>().text + "\"");
		}
		DailyReward daily = go.GetComponent<DailyReward>();
		if (daily != null)
		{
			o.WriteLine("daily today " + Name(daily.todayImage.sprite) + " day " + daily.currentDay);
		}
		LevelButton level = go.GetComponent<LevelButton>();
		if (level != null)
		{
			// The star counts are the number of active objects in each star array.
			int opened = Array.FindAll(level.starsOpened, star => star.activeSelf).Length;
			int locked = Array.FindAll(level.starsLocked, star => star.activeSelf).Length;
			o.WriteLine("level " + level.levelNumber + " \"" + level.textLevelNumber.text + "\" sprite " + Name(image.sprite) + " button " + (button.enabled ? "on" : "off")
				+ " locker " + (level.locker.enabled ? "on" : "off") + " stars " + opened + " starsLocked " + locked + " starsBack " + On(level.starsBack)
				+ " needInfo " + On(level.needInfo) + " buyLevel " + On(level.buyLevel));
		}
		RectTransform rect = go.GetComponent<RectTransform>();
		if (rect != null)
		{
			// Every object with a RectTransform gets a panel line with its local position and
			// size.
			o.WriteLine("panel " + go.name + " " + V(rect.localPosition) + " size (" + F(rect.sizeDelta.x) + ", " + F(rect.sizeDelta.y) + ")");
		}
		SkinShopItem skin = go.GetComponent<SkinShopItem>();
		if (skin != null)
		{
			o.WriteLine("skin " + skin.index + " \"" + skin.skinName.text + "\"" + (skin.priceText.gameObject.activeSelf ? " price \"" + skin.priceText.text + "\"" : "")
				+ (skin.stateText.gameObject.activeSelf ? " state \"" + skin.stateText.text + "\"" : ""));
		}
		UpgradableAbility upgrade = go.GetComponent<UpgradableAbility>();
		if (upgrade != null)
		{
			o.WriteLine("upgrade " + upgrade.abilityTypeName + " level " + upgrade.ability.level + " price \"" + upgrade.priceText.text + "\" bar "
				+ F(upgrade.bar.GetComponent<Image>().fillAmount) + " buy " + (upgrade.buyButton.activeSelf ? "shown" : "hidden"));
		}
	}

	/// <summary>
	/// Animals, food, the home and loose spawned objects (black spot, particles).
	/// </summary>
	static void ShowNear(GameObject go, Player player, TextWriter o)
	{
		Animal animal = go.GetComponent<Animal>();
		// A loose object is a root whose name ends in (Clone), such as a spawned BlackSpot or
		// Particles.
		bool loose = go.transform.parent == null && go.name.EndsWith("(Clone)");
		// Only animals other than the player, food, the Home-tagged object and loose clones are
		// listed.
		if (animal == player || (animal == null && go.GetComponent<Food>() == null && !go.CompareTag("Home") && !loose))
		{
			return;
		}
		string line = "near " + go.name + " " + V(go.transform.position) + " " + On(go);
		if (animal != null)
		{
			line += " side " + animal.side + " facing " + V(animal.transform.forward);
			Health health = animal.GetAbility<Health>();
			AllyAbility ally = animal.GetAbility<AllyAbility>();
			ChildAbility child = animal.GetAbility<ChildAbility>();
			CustomizeAbillity look = animal.GetAbility<CustomizeAbillity>();
			PathFindAbility path = animal.GetAbility<PathFindAbility>();
			GetAllysAbility allies = player.GetAbility<GetAllysAbility>();
			// The word ally appears only when this animal's AllyAbility is in the player's allies
			// list. Young or grown follows whether the ChildAbility's object is active.
			line += (health != null ? " health " + F(health.Value) : "") + (ally != null && allies != null && allies.allies.Contains(ally) ? " ally" : "")
				+ (child != null ? (child.gameObject.activeSelf ? " young" : " grown") : "") + (look != null ? " look " + look.selected : "")
				+ (path != null && path.target != null ? " follows " + path.target.name : "");
		}
		o.WriteLine(line);
	}

	static string On(GameObject go)
	{
		return go.activeInHierarchy ? "on" : "off";
	}

	static string Name(Sprite sprite)
	{
		return sprite != null ? sprite.name : "none";
	}

	static string F(float value)
	{
		// Rounded first, so that -0.001 does not print as "-0".
		float rounded = (float)Math.Round(value, 2);
		// Rounds to two places, then "0.##" drops trailing zeros: 0.456 prints 0.46, 2.50 prints
		// 2.5 and 3 prints 3. A negative zero compares equal to 0 and is replaced by 0.
		return (rounded == 0 ? 0 : rounded).ToString("0.##", CultureInfo.InvariantCulture);
	}

	static string V(Vector3 v)
	{
		return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")";
	}

	static string C(Color c)
	{
		return "(" + F(c.r) + ", " + F(c.g) + ", " + F(c.b) + ", " + F(c.a) + ")";
	}
}
