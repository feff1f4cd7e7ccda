// The host's part, which Unity plays in the game: it builds the menu scene that the scripts in src/ expect,
// with the names their code uses and their public fields set as the scene file would, runs their lifecycle,
// and hands clicks and messages to them. The tests build their scene with it too.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
	public readonly List<GameObject> objects = new List<GameObject>();
	public readonly List<GameObject> roots = new List<GameObject>();
	public readonly GUIGameManager manager;

	public Scene()
	{
		GameObject camera = Make("Main Camera", null);
		manager = camera.AddComponent<GUIGameManager>();
		manager.bg_music = camera.AddComponent<AudioSource>();

		manager.showMianMenu = Make("showMianMenu", null);
		foreach (string button in new string[] { "StartGame", "ContinueGame", "RankGame", "HelpGame", "AboutGame", "MoreGame", "ShopGame", "ExitGame" })
		{
			Make(button, manager.showMianMenu);
		}
		manager.butt_Music = Make("butt_Music", manager.showMianMenu);
		manager.butt_Music.AddComponent<SpriteRenderer>();
		manager.butMusicSprite = new Sprite[] { new Sprite { name = "music_on" }, new Sprite { name = "music_off" } };

		manager.showShopMenu = Make("showShopMenu", null, false);
		manager.shopItem = new GameObject[4];
		manager.shop_name = new TextMesh[4];
		manager.shop_gold = new TextMesh[4];
		manager.shop_dr = new TextMesh[4];
		for (int i = 0; i < 4; i++)
		{
			manager.shopItem[i] = Make("shopItem" + i, manager.showShopMenu);
			manager.shop_name[i] = Label("name", manager.shopItem[i]);
			manager.shop_gold[i] = Label("gold", manager.shopItem[i]);
			manager.shop_dr[i] = Label("dr", manager.shopItem[i]);
		}
		manager.shoppage = Label("shoppage", manager.showShopMenu);
		manager.shop_relive = Label("shop_relive", manager.showShopMenu);
		Children(manager.showShopMenu, "shopBack", "shopPageUp", "shopPageDown");

		manager.showHelp = Make("showHelp", null, false);
		manager.dir_help = Label("dir_help", manager.showHelp);
		Children(manager.showHelp, "but_help_ok");

		manager.showRank = Make("showRank", null, false);
		Children(manager.showRank, "showRankItem", "rankBack");
		manager.showRankObj = new GameObject("showRankObj");	//the rank row's prefab: not in the scene
		Label("name", manager.showRankObj);
		Label("sc", manager.showRankObj);
		Label("time", manager.showRankObj);

		manager.showTiShiSys = Make("showTiShiSys", null, false);
		manager.tishi_dir = Label("tishi_dir", manager.showTiShiSys);
		Children(manager.showTiShiSys, "but_ok_sys", "tishi_Back_sys");
		manager.showBackMainMenu = Children(Make("showBackMainMenu", null, false), "but_BackMainMenu_ok", "but_BackMainMenu_back");
		manager.showExitGame = Children(Make("showExitGame", null, false), "but_ExitGame_ok", "but_ExitGame_back");
		manager.LevleChooseDialog = Children(Make("LevleChooseDialog", null, false), "butt_jiandan", "butt_putong", "butt_kunnan", "LevleChoose_butt_back");
		manager.showLonding = Make("showLonding", null);
		manager.showLonding.AddComponent<Londing>();
		Make("MainGameBack", null);

		GameObject koufeiSys = Make("KouFeiTiShiSys", null);
		KouFeiTiShiSys koufei = koufeiSys.AddComponent<KouFeiTiShiSys>();
		koufei.showKouFei = Children(Make("showKouFei", koufeiSys, false), "but_koufei_ok", "but_koufei_back");
		koufei.showKouFei.AddComponent<KoufeiSysGone>();
		koufei.showKouFeiTiShiSys = Children(Make("showKouFeiTiShiSys", koufeiSys, false), "but_koufei_ok_sys");

		GameObject muteIcon = Make("MuteIcon", null);
		muteIcon.AddComponent<Image>();
		MuteIcon icon = muteIcon.AddComponent<MuteIcon>();
		icon.on = new Sprite { name = "on" };
		icon.off = new Sprite { name = "off" };
		GameObject music = Make("OpenMusic", null);
		music.AddComponent<AudioSource>();
		music.AddComponent<OpenMusic>();
		GameObject levelCounter = Make("LevelCounter", null);
		levelCounter.AddComponent<Text>();
		levelCounter.AddComponent<LevelCounter>();
		Make("SaveSC", null).AddComponent<SaveSC>();
	}

	GameObject Make(string name, GameObject parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		else
		{
			roots.Add(go);
		}
		objects.Add(go);
		return go;
	}

	GameObject Children(GameObject parent, params string[] names)
	{
		foreach (string name in names)
		{
			Make(name, parent);
		}
		return parent;
	}

	TextMesh Label(string name, GameObject parent)
	{
		return Make(name, parent).AddComponent<TextMesh>();
	}

	/// <summary>
	/// Sends a message to every object of the scene, shown or hidden.
	/// </summary>
	public void Send(string message, object value = null)
	{
		foreach (GameObject go in objects)
		{
			go.SendMessage(message, value);
		}
	}

	/// <summary>
	/// What the engine does before the first frame.
	/// </summary>
	public void Start()
	{
		Send("Awake");
		Send("OnEnable");
		Send("Start");
	}

	/// <summary>
	/// A click on the shown object of that name, handed to the scripts' ButtonUp; false when none is shown.
	/// </summary>
	public bool Click(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go != null)
		{
			Send("ButtonUp", go);
		}
		return go != null;
	}

	/// <summary>
	/// A typed line: "show NAME" opens a dialog that only the game scene opens (the exit, level and prop-result
	/// dialogs); a name of a shown object is a click on it; anything else is a message to every object.
	/// </summary>
	public void Type(string line)
	{
		if (line.StartsWith("show "))
		{
			objects.FindLast(go => go.name == line.Substring(5))?.SetActive(true);
		}
		else if (!Click(line))
		{
			Send(line);
		}
	}
}
