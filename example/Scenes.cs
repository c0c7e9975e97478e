/*
 * Builds the Menu and Game scenes entirely in code and registers their builders with Host by name,
 * so that Application.LoadLevel can construct them. Small helpers create named objects under an
 * optional parent. Others attach each ability as its own child object of an animal, where
 * Animal.Awake collects them. The order of construction matters, as with the player's root before
 * the HUD and SwimAbility before the other abilities that look up a MoveAbility. Start resets the
 * host and repeats the program's opening steps to give a fresh run.
 */
using System;
using System.Reflection;
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A held button's pointer down and up (the sprint button), which Button's onClick does not carry.
/// </summary>
public class HoldButton : MonoBehaviour
{
	/// <summary>
	/// Invoked by the hold command; Sprint wires it to Enable.
	/// </summary>
	public Action down;
	public Action up;
}

/// <summary>
/// The two scenes built in code. The wiring stands for what the editor would hold: references,
/// button listeners and serialized values. In the Game scene the player starts at the origin facing
/// +z: a fish ahead, the female to the right, the Home ahead right, the enemy behind, the neutral
/// animal to the left, the boss and the far waypoint beyond maxBotDistance.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Tick abilities use RefreshType.Update; Idle ones use RefreshType.None.
	/// </summary>
	const PassiveAbility.RefreshType Tick = PassiveAbility.RefreshType.Update;
	const PassiveAbility.RefreshType Idle = PassiveAbility.RefreshType.None;
	/// <summary>
	/// Shared by the ally prefab and the AllyPoint waypoint. Female also copies it into the
	/// prefab's MoveAbility.moveDirection.
	/// </summary>
	static readonly Vector3 AllyPoint = new Vector3(-5, 0, 2);

	public static void Register()
	{
		// These names must match what the load command and Main pass to Application.LoadLevel.
		Host.RegisterScene("Menu", BuildMenu);
		Host.RegisterScene("Game", BuildGame);
	}

	/// <summary>
	/// A fresh run as the program starts one: the Menu loaded and one frame run.
	/// </summary>
	public static void Start()
	{
		// Reset comes first, and the builders are registered again afterwards, before the Menu is
		// loaded.
		Host.Reset();
		Register();
		Application.LoadLevel("Menu");
		Host.Frame();
	}

	static void BuildMenu()
	{
		MenuManager manager = Add<MenuManager>("MenuManager");
		Transform canvas = Make("Canvas").transform;
		Counters(canvas);
		DailyReward daily = Add<DailyReward>("DailyReward", canvas);
		daily.dayImages = new Image[3];
		for (int i = 0; i < 3; i++)
		{
			daily.dayImages[i] = Add<Image>("Day" + (i + 1), daily.transform);
			// Day1 to Day3 carry sprites named day1 to day3. Today starts without a sprite, so
			// show prints none until something sets it.
			daily.dayImages[i].sprite = Art<Sprite>("day" + (i + 1));
		}
		daily.todayImage = Add<Image>("Today", daily.transform);
		manager.levelButtons = new LevelButton[] { Level(1, canvas), Level(2, canvas), Level(3, canvas) };
		Add<RectTransform>("PanelTop", canvas).sizeDelta = new Vector2(0, 100);
		RectTransform main = Add<RectTransform>("PanelMain", canvas, new Vector3(0, -50, 0));
		// PanelMain is 100 shorter and is placed 50 down, half of that, so show prints its local
		// position as (0, -50, 0).
		main.sizeDelta = new Vector2(0, -100);
		Add<MainMenuView>("MainMenuView", canvas);
		Add<LANRIDORMenu>("LANRIDORMenu");

		// The player's animal idles here with the abilities that cope with the menu.
		Player player = MakeAnimal<Player>("Player", Vector3.zero, "Player", 0);
		Passive<SwimAbility>(player, Tick);
		Stat<Health>(player, null);
		Stat<Endurance>(player, null);
		// Satiety alone ticks in the Menu; the Menu has no stat bars, so each stat gets null.
		Stat<Satiety>(player, null).type = Tick;
		Customize(player, "Skin").selected = 0;
		Ability<MakeChildAbility>(player).disableAbilityItself = false;
	}

	static void BuildGame()
	{
		// The player's root comes before the HUD, so that on unload its abilities still find their
		// buttons.
		Player player = MakeAnimal<Player>("Player", Vector3.zero, "Player", 0);
		Transform hud = Make("HUD").transform;
		GameManager game = Add<GameManager>("GameManager");
		game.infoText = Add<Text>("InfoText", hud);
		game.mapMarksContainer = Make("MapMarks").transform;
		// Each mission needs three completions, which show prints as progress/3.
		Add<MissionManager>("MissionManager").missions = new Mission[]
		{
			new Mission { type = TaskType.MoveFemaleToHome, goal = 3 },
			new Mission { type = TaskType.MakeAChild, goal = 3 },
			new Mission { type = TaskType.GrowAChild, goal = 3 }
		};
		Image fade = Add<Image>("Fade", hud);
		// The fade starts fully transparent; its UIController is what makes show print it as the
		// fade line.
		fade.color = new Color(0, 0, 0, 0);
		fade.gameObject.AddComponent<UIController>();
		Counters(hud);

		GamePrefabs prefabs = Add<GamePrefabs>("GamePrefabs");
		// Each prefab is first built as an ordinary scene object and then handed to Host.Prefab.
		// The bot prefab is the customized enemy, with a Look model.
		prefabs.bots = new GameObject[] { Host.Prefab(Enemy("Bot", Vector3.zero, true)) };
		prefabs.allys = new GameObject[] { Host.Prefab(Female("Female", AllyPoint)) };
		prefabs.childBot = Host.Prefab(Young());
		prefabs.makeChildParticles = Host.Prefab(Make("Particles"));
		GameObject blackSpot = Host.Prefab(Make("BlackSpot"));

		Transform wayPoints = Make("WayPoints").transform;
		Make("NearPoint", wayPoints, new Vector3(6, 0, -6));
		// From the origin, NearPoint is about 8.5 units away, inside maxBotDistance 12, while
		// FarPoint is 16 away, beyond it.
		Make("FarPoint", wayPoints, new Vector3(0, 0, -16));
		Transform allyPoints = Make("AllyPoints").transform;
		Make("AllyPoint", allyPoints, AllyPoint);
		BotManager bots = Add<BotManager>("BotManager");
		bots.wayPointsContainer = wayPoints;
		bots.allysPointsContainer = allyPoints;
		bots.maxBotDistance = 12;
		bots.maxBots = 8;
		bots.allysCount = 1;

		BuildPlayer(player, hud, blackSpot);
		GameObject home = Make("Home", null, new Vector3(4, 0, 4));
		home.tag = "Home";
		// The Home is a trigger sphere of radius 1 at (4, 0, 4), ahead and to the right of a
		// player facing +z.
		Sphere(home, 1, true);
		MakeFood("Fish", new Vector3(0, 0, 3), 1);
		// Three on the way to the Home and in reach there, to feed the young.
		MakeFood("Fish", new Vector3(2, 0, 2.4f), 1);
		MakeFood("Fish", new Vector3(2.8f, 0, 2.6f), 1);
		MakeFood("Fish", new Vector3(1.2f, 0, 2.6f), 1);
		// The whale is food of size 5, against 1 for each fish.
		MakeFood("Whale", new Vector3(-3, 0, 3), 5);
		Female("Female", new Vector3(3, 0, 0));
		Enemy("Enemy", new Vector3(0, 0, -3), false);
		// Side 2 is apart from the player's 0 and the enemies' 1. NeutralAbility and
		// PeacefulAbility are added before Hunter's AgressiveAbility.
		Bot neutral = MakeAnimal<Bot>("Neutral", new Vector3(-3, 0, 0), "Untagged", 2);
		Passive<NeutralAbility>(neutral, Tick);
		Passive<PeacefulAbility>(neutral, Idle);
		Hunter(neutral);
		// The boss is about 12.7 units from the origin, just beyond maxBotDistance 12.
		Bot boss = MakeAnimal<Bot>("Boss", new Vector3(-9, 0, -9), "Untagged", 1);
		Passive<BossAbility>(boss, Idle);
		Hunter(boss);

		BuildSkinsShop(hud);
		AbilitiesShop shop = Add<AbilitiesShop>("AbilitiesShop");
		// The four upgrade items take their abilities from the player built above; passing true
		// also finds inactive ones.
		shop.items = new UpgradableAbility[]
		{
			Upgrade(shop.transform, player.GetComponentInChildren<JumpAbility>(true), "Jump"),
			Upgrade(shop.transform, player.GetComponentInChildren<SprintAbility>(true), "Sprint"),
			Upgrade(shop.transform, player.GetComponentInChildren<HowlAbility>(true), "Howl"),
			Upgrade(shop.transform, player.GetComponentInChildren<Endurance>(true), "Endurance")
		};
	}

	static void BuildPlayer(Player player, Transform hud, GameObject blackSpot)
	{
		// Among the animals only the player gets a Rigidbody, which is why show can print its
		// velocity.
		player.gameObject.AddComponent<Rigidbody>();
		Transform mouth = Make("Mouth", player.transform, new Vector3(0, 0, 0.6f)).transform;
		GameObject effectCamera = Make("EffectCamera", player.transform);
		effectCamera.SetActive(false);
		PlayerTriggerCollider trigger = Add<PlayerTriggerCollider>("Trigger", player.transform);
		// This radius 1.5 trigger is passed as triggerCollider to attack, super attack, grab,
		// recruit and breed.
		Sphere(trigger.gameObject, 1.5f, true);

		// Swim comes first: HowlAbility and MakeChildAbility take the first MoveAbility.
		SwimAbility swim = Passive<SwimAbility>(player, Tick);
		swim.button = Btn("AutoSwim", hud, () => swim.SetSwimToPlayer(!swim.swimToPlayer));
		SprintAbility sprint = Passive<SprintAbility>(player, Tick);
		sprint.button = Btn("Sprint", hud, null);
		// Four multipliers, one for each level 0 to 3. That matches Upgrade's three prices, which
		// make 3 the highest level the shop sells.
		sprint.perLevelSpeedMultipliers = new float[] { 2, 2.5f, 3, 3.5f };
		// moveAbilitys is a private field, so it is filled through reflection with the swim
		// ability.
		Serialize(sprint, "moveAbilitys", new SwimAbility[] { swim });
		// Sprint's button has no onClick listener; it acts only through these down and up
		// callbacks.
		HoldButton hold = sprint.button.gameObject.AddComponent<HoldButton>();
		hold.down = sprint.Enable;
		hold.up = sprint.Disable;

		Stat<Health>(player, Bar<StatBar>("HealthBar", hud));
		Stat<Endurance>(player, Bar<StatBar>("EnduranceBar", hud));
		Satiety satiety = Stat<Satiety>(player, Bar<StatBar>("SatietyBar", hud));
		satiety.type = Tick;
		satiety.lowValue = 20;
		satiety.lowingSpeed = 2;
		satiety.damageSpeed = 10;
		Stat<PoisonStat>(player, Bar<StatBar>("PoisonBar", hud));

		AttackAbility attack = Active<AttackAbility>(player, "Attack", hud);
		attack.triggerCollider = trigger;
		attack.enemyHealthBar = Bar<StatBar>("EnemyHealthBar", hud);
		// The bar starts hidden; AttackAbility.ShowEnemyHealth shows it when the player hits an
		// enemy that has Health.
		attack.enemyHealthBar.gameObject.SetActive(false);
		SuperAttackAbility super = Active<SuperAttackAbility>(player, "SuperAttack", hud);
		super.triggerCollider = trigger;
		super.blackSpot = blackSpot;
		GrabAbility grab = Active<GrabAbility>(player, "Grab", hud);
		grab.triggerCollider = trigger;
		grab.mouth = mouth;
		grab.buttonImage = grab.button.GetComponent<Image>();
		// Grab switches sprites on its button's own Image, which starts with the grab sprite; show
		// prints that sprite on the Grab button line.
		grab.grabSprite = grab.buttonImage.sprite = Art<Sprite>("grab");
		grab.releaseSprite = Art<Sprite>("release");
		grab.feedSprite = Art<Sprite>("feed");
		Active<EatAbility>(player, "Eat", hud);
		Active<JumpAbility>(player, "Jump", hud).perLevelMultiplier = new float[] { 1, 1.25f, 1.5f, 1.75f };
		HowlAbility howl = Active<HowlAbility>(player, "Howl", hud);
		btnCd howlCooldown = howl.button.GetComponentInChildren<btnCd>(true);
		// Added after the Act listener that Btn installed, so on each click Howl acts first and
		// then the 60-second timer starts.
		howl.button.onClick.AddListener(() => howlCooldown.SetTimer(60));
		howl.actionSound = Art<AudioClip>("howl");
		Active<GetAllysAbility>(player, "Recruit", hud).triggerCollider = trigger;
		MakeChildAbility breed = Active<MakeChildAbility>(player, "Breed", hud);
		breed.triggerCollider = trigger;
		breed.effectCamera = effectCamera;
		breed.childsTimerBar = Bar<StatBar>("ChildsTimerBar", hud);
		breed.childsTimerBar.gameObject.SetActive(false);
		Customize(player, "Skin");

		// Revive and Restart belong to no ability; their clicks go straight to Satiety.Ressur and
		// MakeChildAbility.Restart.
		Btn("Revive", hud, satiety.Ressur);
		Btn("Restart", hud, breed.Restart);
	}

	static void BuildSkinsShop(Transform hud)
	{
		SkinsShop shop = Add<SkinsShop>("SkinsShop");
		shop.mainShop = true;
		// The value is the class name of the ability that Customize adds.
		shop.customizeName = "ObjectsCustomizeAbillity";
		// The prices are 0, 50 and 500; each sprite is a blank Art sprite named after its skin.
		shop.skins = new SkinsShop.Skin[] { Skin("Basic", 0), Skin("Spotted", 50), Skin("Golden", 500) };
		shop.pushSelectedSkinImages = new Image[] { Add<Image>("SelectedSkin", hud) };

		// The template is item 0; the shop copies it for the other skins.
		Button button = Btn("SkinItem", Make("SkinsList", shop.transform).transform, null);
		SkinShopItem item = button.gameObject.AddComponent<SkinShopItem>();
		button.onClick.AddListener(item.Select);
		item.priceText = Add<Text>("Price", button.transform);
		item.stateText = Add<Text>("State", button.transform);
		item.skinName = Add<Text>("Name", button.transform);
		item.descriptionText = Add<Text>("Description", button.transform);
		item.skinImage = Add<Image>("Picture", button.transform);
		item.selectedOutline = button.gameObject.AddComponent<Outline>();
		item.shop = shop;
		shop.templateSkin = item;
	}

	// Animals

	static T MakeAnimal<T>(string name, Vector3 position, string tag, int side) where T : Animal
	{
		T animal = Add<T>(name, null, position);
		animal.tag = tag;
		animal.side = side;
		// Every animal gets a solid sphere of radius 0.5, plus an Animator and an AudioSource
		// stored in the Animal's own fields.
		Sphere(animal.gameObject, 0.5f, false);
		animal.animator = animal.gameObject.AddComponent<Animator>();
		animal.audioSource = animal.gameObject.AddComponent<AudioSource>();
		return animal;
	}

	static GameObject Enemy(string name, Vector3 position, bool customized)
	{
		// Enemies are on side 1, so the player's attack can target them.
		Bot bot = MakeAnimal<Bot>(name, position, "Untagged", 1);
		Stat<Health>(bot, null);
		Passive<MoveAbility>(bot, Idle);
		if (customized)
		{
			Customize(bot, "Look");
		}
		return bot.gameObject;
	}

	static GameObject Female(string name, Vector3 position)
	{
		// Females are tagged ally and are on side 0, the player's side.
		Bot bot = MakeAnimal<Bot>(name, position, "ally", 0);
		Passive<AllyAbility>(bot, Idle);
		Passive<PathFindAbility>(bot, Tick);
		Passive<MoveAbility>(bot, Tick).moveDirection = position;
		Stat<Health>(bot, null);
		return bot.gameObject;
	}

	/// <summary>
	/// Aggression, path finding and moving; it stays where it is until it has a target.
	/// </summary>
	static void Hunter(Animal animal)
	{
		Passive<AgressiveAbility>(animal, Tick);
		Passive<PathFindAbility>(animal, Tick);
		Passive<MoveAbility>(animal, Tick).moveDirection = animal.transform.position;
		Stat<Health>(animal, null);
	}

	static GameObject Young()
	{
		Bot bot = MakeAnimal<Bot>("Young", Vector3.zero, "ally", 0);
		// The half scale is matched by size 0.5.
		bot.transform.localScale = Vector3.one * 0.5f;
		bot.size = 0.5f;
		Passive<ChildAbility>(bot, Tick).starveTime = 15;
		Passive<AllyAbility>(bot, Idle);
		Passive<PathFindAbility>(bot, Tick);
		Passive<MoveAbility>(bot, Idle);
		Stat<Health>(bot, null);
		return bot.gameObject;
	}

	static T Ability<T>(Animal animal) where T : Ability
	{
		// Each ability sits on its own child object named after its type, which Animal.Awake finds
		// with GetComponentsInChildren.
		return Add<T>(typeof(T).Name, animal.transform);
	}

	static T Passive<T>(Animal animal, PassiveAbility.RefreshType type) where T : PassiveAbility
	{
		T ability = Ability<T>(animal);
		ability.type = type;
		return ability;
	}

	static T Stat<T>(Animal animal, StatBar bar) where T : StatAbility
	{
		T stat = Passive<T>(animal, Idle);
		// Four values, one for each level 0 to 3.
		stat.perLevelStats = new int[] { 100, 120, 140, 160 };
		stat.statBar = bar;
		return stat;
	}

	/// <summary>
	/// A player's active ability stays awake (its button is shown and hidden instead); its HUD
	/// button acts and has a "Cooldown" overlay child.
	/// </summary>
	static T Active<T>(Animal animal, string button, Transform hud) where T : ActiveAbility
	{
		T ability = Ability<T>(animal);
		ability.disableAbilityItself = false;
		ability.button = Btn(button, hud, ability.Act);
		// The Cooldown overlay is an Image with fill 0 plus btnCd; show prints this fill for the
		// button.
		Image cooldown = Add<Image>("Cooldown", ability.button.transform);
		cooldown.fillAmount = 0;
		cooldown.gameObject.AddComponent<btnCd>();
		return ability;
	}

	static ObjectsCustomizeAbillity Customize(Animal animal, string variant)
	{
		Transform model = Make("Model", animal.transform).transform;
		ObjectsCustomizeAbillity customize = Ability<ObjectsCustomizeAbillity>(animal);
		// The names come from concatenation, e.g. Skin1, Skin2 and Skin3, all under a Model child.
		customize.objects = new GameObject[] { Make(variant + 1, model), Make(variant + 2, model), Make(variant + 3, model) };
		customize.totalObjects = 3;
		return customize;
	}

	// Things

	static void MakeFood(string name, Vector3 position, float size)
	{
		Food food = Add<Food>(name, null, position);
		food.size = size;
		food.gameObject.tag = "food";
		Sphere(food.gameObject, 0.3f, false);
		// Its own body keeps it apart from the player's when held in the mouth.
		food.gameObject.AddComponent<Rigidbody>();
	}

	static SkinsShop.Skin Skin(string name, int price)
	{
		return new SkinsShop.Skin { name = name, price = price, sprite = Art<Sprite>(name), description = name + " skin" };
	}

	static UpgradableAbility Upgrade(Transform shop, Ability ability, string name)
	{
		UpgradableAbility item = Add<UpgradableAbility>("Upgrade" + name, shop);
		item.ability = ability;
		// FullName goes into the PlayerPrefs key abilityLevel_ plus that name, so two items for
		// the same ability type share one stored level.
		item.abilityTypeName = ability.GetType().FullName;
		// Three prices, so the levels run from 0 to 3: 20 buys level 1, 40 buys level 2 and 80
		// buys level 3.
		item.levelsPrices = new int[] { 20, 40, 80 };
		item.bar = Bar<Bar>("Bar", item.transform);
		item.priceText = Add<Text>("Price", item.transform);
		item.buyButton = Btn("Buy" + name, item.transform, item.Upgrade).gameObject;
		return item;
	}

	static LevelButton Level(int number, Transform parent)
	{
		Button button = Btn("Level" + number, parent, null);
		LevelButton level = button.gameObject.AddComponent<LevelButton>();
		button.onClick.AddListener(level.LoadLevel);
		level.levelNumber = number;
		level.textLevelNumber = Add<Text>("Number", button.transform);
		level.spriteButtonOpened = Art<Sprite>("levelOpened");
		level.spriteButtonLocked = Art<Sprite>("levelLocked");
		level.locker = Add<Image>("Locker", button.transform);
		level.needInfo = Make("NeedInfo", button.transform);
		level.buyLevel = Make("BuyLevel", button.transform);
		level.starsBack = Make("StarsBack", button.transform);
		level.starsOpened = new GameObject[3];
		level.starsLocked = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			level.starsOpened[i] = Make("StarOpened" + (i + 1), button.transform);
			level.starsLocked[i] = Make("StarLocked" + (i + 1), button.transform);
		}
		// needInfoFlags is true only at index 1, and buyLevelFlags only at index 2.
		level.needInfoFlags = new bool[] { false, true, false };
		level.buyLevelFlags = new bool[] { false, false, true };
		return level;
	}

	// Plain objects

	static GameObject Make(string name, Transform parent = null, Vector3 position = default(Vector3))
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent);
		}
		// The local position is set after parenting, so it is relative to the parent, or to the
		// world for a root object.
		go.transform.localPosition = position;
		return go;
	}

	static T Add<T>(string name, Transform parent = null, Vector3 position = default(Vector3)) where T : Component
	{
		return Make(name, parent, position).AddComponent<T>();
	}

	static T Bar<T>(string name, Transform parent) where T : Bar
	{
		return Add<Image>(name, parent).gameObject.AddComponent<T>();
	}

	static Button Btn(string name, Transform parent, Action click)
	{
		// Every button carries an Image; show prints its sprite for the Grab button.
		Button button = Add<Image>(name, parent).gameObject.AddComponent<Button>();
		if (click != null)
		{
			button.onClick.AddListener(click);
		}
		return button;
	}

	static void Counters(Transform parent)
	{
		foreach (CounterType type in new CounterType[] { CounterType.Scores, CounterType.Crystals, CounterType.Xp })
		{
			// Each counter object is named after its CounterType, e.g. Scores.
			Add<Text>(type.ToString(), parent).gameObject.AddComponent<CounterUpdater>().counterType = type;
		}
	}

	static void Sphere(GameObject go, float radius, bool trigger)
	{
		SphereCollider sphere = go.AddComponent<SphereCollider>();
		sphere.radius = radius;
		sphere.isTrigger = trigger;
	}

	/// <summary>
	/// Art is a blank named Sprite or AudioClip.
	/// </summary>
	static T Art<T>(string name) where T : UnityEngine.Object, new()
	{
		// T needs a parameterless constructor, which holds for Sprite and AudioClip as used here.
		T art = new T();
		art.name = name;
		return art;
	}

	/// <summary>
	/// Sets a private [SerializeField] as the inspector would.
	/// </summary>
	static void Serialize(object target, string field, object value)
	{
		// Looks up a non-public instance field by name on the object's runtime type.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}
}
