// One test for each thing the scripts do, through the scene the start builds, then the rules they rest on.
// The engine stand-in, SaveManager and the SDK stand-in hold static state: these tests run one after another.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit builds a new instance for every test, so the constructor runs before each one. It resets
/// the flags on the shared singletons, blanks every saved key, and then builds and starts a scene.
/// </summary>
public class ScriptTests
{
	/// <summary>
	/// These are the PlayerPrefs keys the scripts load from and save to. Tests seed them before a
	/// click and read them afterwards to see what was loaded or written.
	/// </summary>
	const string LiveKey = "chuiyongwushiDataLive", ReliveKey = "chuiyongwushiDataRelive", ScoreKey = "chuiyongwushiDataScore";
	const string LevelKey = "chuiyongwushiDataLevel", RankKey = "chuiyongwushiDataRCRank";

	Scene scene;
	GUIGameManager manager;
	/// <summary>
	/// Both objects are the same instances the scripts use, so a value set here is seen by the
	/// scene. That is also why the constructor must reset their fields before every test.
	/// </summary>
	readonly SaveManager save = SaveManager.getInstance();
	readonly CmBillingAndroid billing = CmBillingAndroid.Instance;

	public ScriptTests()
	{
		// By default purchases fail, music is on, and more-games has not been shown yet. A test
		// that needs something else sets it before acting.
		billing.answerPaid = false;
		billing.musicEnabled = true;
		billing.moreGamesShown = false;
		Application.levelAsked = null;
		Application.quitAsked = false;
		LevelProfile.main = null;
		// Zero counts and empty level and ranking strings mean a start finds no saved game unless
		// a test seeds one first.
		PlayerPrefs.SetInt(LiveKey, 0);
		PlayerPrefs.SetInt(ReliveKey, 0);
		PlayerPrefs.SetInt(ScoreKey, 0);
		PlayerPrefs.SetString(LevelKey, string.Empty);
		PlayerPrefs.SetString(RankKey, string.Empty);
		Restart();
	}

	void Restart()
	{
		// Clearing the flag lets Start set the SDK up again. Without it, the music setting read by
		// an earlier scene would carry over.
		GUIGameManager.isInitMobileSDK = false;
		scene = new Scene();
		manager = scene.manager;
		scene.Start();
	}

	string MusicSprite()
	{
		return manager.butt_Music.GetComponent<SpriteRenderer>().sprite.name;
	}

	Transform RankRows()
	{
		return manager.showRank.transform.FindChild("showRankItem");
	}

	static string RowText(Transform row, string field)
	{
		return row.FindChild(field).GetComponent<TextMesh>().text;
	}

	[Fact]
	public void MenuStartUp()
	{
		// The key is seeded before Restart because the start reads the saved coin count; the 7
		// shows the value came from the key and not from the zero default.
		PlayerPrefs.SetInt(ReliveKey, 7);
		Restart();

		Assert.False(manager.showLonding.activeSelf);
		Assert.True(GUIGameManager.isInitMobileSDK);
		Assert.True(save.audioEnabled);
		Assert.True(manager.bg_music.isPlaying);
		Assert.Equal("music_on", MusicSprite());
		Assert.StartsWith("<水果旋转转>", manager.dir_help.text);
		Assert.Equal(7, save.relive);
	}

	[Fact]
	public void MusicOffAtStartWhenTheSdkSaysSo_AndTheSdkIsSetUpOnce()
	{
		billing.musicEnabled = false;
		Restart();
		Assert.False(save.audioEnabled);
		Assert.False(manager.bg_music.isPlaying);
		Assert.Equal("music_off", MusicSprite());

		billing.musicEnabled = true;
		// This builds a new scene without Restart, so isInitMobileSDK stays set and Start skips
		// the SDK. Audio therefore stays off even though the SDK now reports music on.
		scene = new Scene();
		scene.Start();
		Assert.False(save.audioEnabled);
	}

	[Fact]
	public void NewGame()
	{
		PlayerPrefs.SetInt(ReliveKey, 5);
		// This is set to true so the assertion below can show that starting a game clears it.
		Soomla.Store.SoomlaStore.Initialized = true;

		Assert.True(scene.Click("StartGame"));

		Assert.True(manager.showLonding.activeSelf);
		Assert.Equal(5, save.relive);
		Assert.Equal(2, GamePauseObject.activeObjectsCount);
		Assert.False(Soomla.Store.SoomlaStore.Initialized);
		Assert.Equal("game", Application.levelAsked);
		// The loading state leaves Layer at 100, the highest value any test here sees.
		Assert.Equal(100, manager.Layer);
	}

	[Fact]
	public void ContinueReadsTheSavedGame()
	{
		PlayerPrefs.SetInt(LiveKey, 2);
		PlayerPrefs.SetInt(ReliveKey, 4);
		PlayerPrefs.SetInt(ScoreKey, 300);
		PlayerPrefs.SetString(LevelKey, "Level3");

		scene.Click("ContinueGame");

		Assert.Equal(new object[] { 2, 4, 300, "Level3" }, new object[] { save.live, save.relive, save.score, save.Level });
		Assert.Equal("Level3", Application.levelAsked);
		Assert.True(manager.showLonding.activeSelf);
		Assert.Equal(100, manager.Layer);
	}

	[Fact]
	public void ContinueWithNoSavedLevelLoadsLevel1()
	{
		// A level string of only whitespace counts as no saved level, so continuing falls back to
		// Level1.
		PlayerPrefs.SetString(LevelKey, "  ");
		scene.Click("ContinueGame");
		Assert.Equal("Level1", Application.levelAsked);
	}

	[Fact]
	public void RankingShowsEveryScoreHighestFirst_AndBackRemovesTheRows()
	{
		// This builds "1#10#t1;" up to "1#90#t9;" in rising order. A first row holding 90 and t9
		// therefore proves the list is sorted, not shown in stored order.
		PlayerPrefs.SetString(RankKey, string.Concat(Enumerable.Range(1, 9).Select(i => "1#" + (i * 10) + "#t" + i + ";")));

		scene.Click("RankGame");

		Assert.True(manager.showRank.activeSelf);
		Assert.False(manager.showMianMenu.activeSelf);
		Assert.Equal(9, RankRows().childCount);
		Transform first = RankRows().FindChild("rankScItem0");
		Assert.Equal(new[] { "记录X1", "90", "t9" }, new[] { RowText(first, "name"), RowText(first, "sc"), RowText(first, "time") });
		Assert.Equal("10", RowText(RankRows().FindChild("rankScItem8"), "sc"));

		scene.Click("rankBack");

		Assert.Equal(0, RankRows().childCount);
		// Finding nothing by that name shows the rows are gone from the scene, not just moved out
		// of the list.
		Assert.Null(GameObject.Find("rankScItem8"));
		Assert.True(manager.showMianMenu.activeSelf);
		Assert.False(manager.showRank.activeSelf);
		Assert.Equal(0, manager.Layer);
	}

	[Fact]
	public void HelpShowsThePanelThenTheMenu()
	{
		scene.Click("HelpGame");
		Assert.True(manager.showHelp.activeSelf);
		Assert.False(manager.showMianMenu.activeSelf);

		scene.Click("but_help_ok");
		Assert.False(manager.showHelp.activeSelf);
		Assert.True(manager.showMianMenu.activeSelf);
		Assert.Equal(0, manager.Layer);
	}

	[Fact]
	public void MusicSwitch()
	{
		scene.Click("butt_Music");
		Assert.False(save.audioEnabled);
		Assert.Equal("music_off", MusicSprite());
		Assert.False(manager.bg_music.isPlaying);

		scene.Click("butt_Music");
		Assert.True(save.audioEnabled);
		Assert.Equal("music_on", MusicSprite());
		Assert.True(manager.bg_music.isPlaying);
	}

	[Fact]
	public void ShopPagesWrapBothWays_AndTheLastPageHidesTwoPacks()
	{
		PlayerPrefs.SetInt(ReliveKey, 9);
		scene.Click("ShopGame");
		Assert.True(manager.showShopMenu.activeSelf);
		Assert.Equal("购买金币:9", manager.shop_relive.text);
		Assert.Equal("1/4", manager.shoppage.text);
		Assert.Equal(new[] { "1个金币", "10点", "获得1个金币" }, new[] { manager.shop_name[0].text, manager.shop_gold[0].text, manager.shop_dr[0].text });

		// Page up from page 1 wraps to page 4, and page down from 4 wraps back to 1. Page 4 has
		// two packs, so items 2 and 3 are hidden there and shown again on page 1.
		scene.Click("shopPageUp");
		Assert.Equal("4/4", manager.shoppage.text);
		Assert.Equal("595个金币", manager.shop_name[1].text);
		Assert.Equal(new[] { true, true, false, false }, manager.shopItem.Select(item => item.activeSelf));

		scene.Click("shopPageDown");
		Assert.Equal("1/4", manager.shoppage.text);
		Assert.All(manager.shopItem, item => Assert.True(item.activeSelf));

		scene.Click("shopBack");
		Assert.False(manager.showShopMenu.activeSelf);
		Assert.True(manager.showMianMenu.activeSelf);
		Assert.Equal(0, manager.Layer);
	}

	[Fact]
	public void BuyingAPaidPackAddsAndSavesItsCoins()
	{
		PlayerPrefs.SetInt(ReliveKey, 10);
		scene.Click("ShopGame");
		// Page down moves to page 2, whose second pack gives 115 coins: the 10 saved plus 115 make
		// the 125 checked in memory, in the key and on the label.
		scene.Click("shopPageDown");
		billing.answerPaid = true;

		scene.Click("shopItem1");

		Assert.True(manager.showTiShiSys.activeSelf);
		// The result tip sits at Layer 20, and its OK returns to the shop's Layer 3.
		Assert.Equal(20, manager.Layer);
		Assert.Equal("购买115个金币道具成功！", manager.tishi_dir.text);
		Assert.Equal(125, save.relive);
		Assert.Equal(125, PlayerPrefs.GetInt(ReliveKey));
		Assert.Equal("购买金币:125", manager.shop_relive.text);

		scene.Click("but_ok_sys");
		Assert.False(manager.showTiShiSys.activeSelf);
		Assert.Equal(3, manager.Layer);
	}

	[Fact]
	public void AFailedPurchaseLeavesTheCoins()
	{
		scene.Click("ShopGame");
		// answerPaid is still false, so the purchase fails and the coin count stays at 0 in memory
		// and in the key.
		scene.Click("shopItem0");

		Assert.Equal("购买1个金币道具失败！", manager.tishi_dir.text);
		Assert.Equal(0, save.relive);
		Assert.Equal(0, PlayerPrefs.GetInt(ReliveKey));

		scene.Click("tishi_Back_sys");
		Assert.False(manager.showTiShiSys.activeSelf);
		Assert.Equal(3, manager.Layer);
	}

	[Fact]
	public void MoreGamesAndExit()
	{
		scene.Click("MoreGame");
		Assert.True(billing.moreGamesShown);
		scene.Click("ExitGame");
		Assert.True(Application.quitAsked);

		// This is reset so the exit dialog's back button can be shown not to quit, while its OK
		// does.
		Application.quitAsked = false;
		scene.Type("show showExitGame");
		scene.Click("but_ExitGame_back");
		Assert.False(manager.showExitGame.activeSelf);
		Assert.False(Application.quitAsked);

		scene.Type("show showExitGame");
		scene.Click("but_ExitGame_ok");
		Assert.False(manager.showExitGame.activeSelf);
		Assert.True(Application.quitAsked);
	}

	[Fact]
	public void BackToTheMainMenuSavesTheGame()
	{
		scene.Click("MainGameBack");
		Assert.True(manager.showBackMainMenu.activeSelf);
		Assert.Equal(18, manager.Layer);
		// These are set after the dialog opens; its OK writes all four values to their keys.
		save.live = 1;
		save.relive = 6;
		save.score = 800;
		save.Level = "Level4";

		scene.Click("but_BackMainMenu_ok");

		Assert.Equal(new object[] { 1, 6, 800, "Level4" }, new object[] { PlayerPrefs.GetInt(LiveKey), PlayerPrefs.GetInt(ReliveKey), PlayerPrefs.GetInt(ScoreKey), PlayerPrefs.GetString(LevelKey) });
		Assert.False(manager.showBackMainMenu.activeSelf);
		Assert.True(manager.showMianMenu.activeSelf);
		Assert.Equal(0, manager.Layer);
	}

	[Fact]
	public void LayersKeepClicksFromWhatLiesUnderAnOpenDialog()
	{
		GameObject startGame = GameObject.Find("StartGame");
		scene.Click("ShopGame");
		// ButtonUp is called with the main menu's StartGame while the shop holds Layer 3. Nothing
		// loads and the layer stays at 3.
		manager.ButtonUp(startGame);
		Assert.Null(Application.levelAsked);
		Assert.Equal(3, manager.Layer);

		// The failed purchase raises the tip to Layer 20, so the shopBack and MainGameBack clicks
		// are ignored until the tip's OK drops back to 3.
		scene.Click("shopItem0");
		scene.Click("shopBack");
		scene.Click("MainGameBack");
		Assert.True(manager.showShopMenu.activeSelf);
		Assert.False(manager.showBackMainMenu.activeSelf);
		Assert.Equal(20, manager.Layer);
		scene.Click("but_ok_sys");
		Assert.Equal(3, manager.Layer);

		// Help opens at Layer 5. Opening the back-to-menu dialog there and cancelling it returns
		// to 5, not 0.
		scene.Click("shopBack");
		scene.Click("HelpGame");
		scene.Click("MainGameBack");
		scene.Click("but_BackMainMenu_back");
		Assert.False(manager.showBackMainMenu.activeSelf);
		Assert.Equal(5, manager.Layer);
	}

	[Fact]
	public void LevelChoiceDialogCloses()
	{
		scene.Type("show LevleChooseDialog");
		// The difficulty button leaves the dialog open; only the dialog's back button closes it
		// and sets Layer 0.
		scene.Click("butt_jiandan");
		Assert.True(manager.LevleChooseDialog.activeSelf);

		scene.Click("LevleChoose_butt_back");
		Assert.False(manager.LevleChooseDialog.activeSelf);
		Assert.Equal(0, manager.Layer);
	}

	[Fact]
	public void UsingAPropTakesOneCoin_AndItsDialogsShowAndHide()
	{
		// The dialog is fetched once from its component so the same object can be checked as it is
		// shown and hidden.
		GameObject dialog = GameObject.Find("KouFeiTiShiSys").GetComponent<KouFeiTiShiSys>().showKouFei;
		// Starting from 5 coins, OK takes one and leaves 4 in memory and in the key. Back and the
		// gone message both leave 4 unchanged.
		save.relive = 5;
		scene.Send("setKoufeiSysVisible");
		Assert.True(dialog.activeSelf);
		scene.Click("but_koufei_ok");
		Assert.Equal(4, save.relive);
		Assert.Equal(4, PlayerPrefs.GetInt(ReliveKey));
		Assert.False(dialog.activeSelf);

		scene.Send("setKoufeiSysVisible");
		scene.Click("but_koufei_back");
		Assert.False(dialog.activeSelf);
		Assert.Equal(4, save.relive);

		scene.Send("setKoufeiSysVisible");
		scene.Send("setKoufeiSysGone");
		Assert.False(dialog.activeSelf);

		scene.Type("show showKouFeiTiShiSys");
		scene.Click("but_koufei_ok_sys");
		Assert.Null(GameObject.Find("showKouFeiTiShiSys"));
	}

	[Fact]
	public void LevelLabel()
	{
		Text label = GameObject.Find("LevelCounter").GetComponent<Text>();
		Assert.Equal(string.Empty, label.text);

		// With no level profile the label stays empty. After one is set, sending OnEnable again
		// fills the label from its level.
		LevelProfile.main = new LevelProfile { level = 3 };
		scene.Send("OnEnable");
		Assert.Equal("关卡: 3", label.text);
	}

	[Fact]
	public void LoadingSpinnerTurnsTwoDegreesAFrame()
	{
		// Each Update turns the spinner 2 degrees. One frame gives -2, and 180 frames make -360,
		// which reads back as 0.
		scene.Send("Update");
		Assert.Equal(-2, manager.showLonding.transform.localEulerAngles.z);
		for (int frame = 1; frame < 180; frame++)
		{
			scene.Send("Update");
		}
		Assert.Equal(0, manager.showLonding.transform.localEulerAngles.z);
	}

	[Fact]
	public void MuteIconFollowsTheMusicSetting()
	{
		Image image = GameObject.Find("MuteIcon").GetComponent<Image>();
		scene.Send("UpdateIcon");
		Assert.Equal("on", image.sprite.name);

		// The music button switches the saved setting, and the next UpdateIcon picks the matching
		// sprite.
		scene.Click("butt_Music");
		scene.Send("UpdateIcon");
		Assert.Equal("off", image.sprite.name);
	}

	[Fact]
	public void SceneMusicPlaysOnlyWhenMusicIsOn()
	{
		GameObject music = GameObject.Find("OpenMusic");
		Assert.True(music.GetComponent<AudioSource>().isPlaying);

		// Start checks the setting each time it runs, so running it again with audio off ends with
		// the source not playing.
		save.audioEnabled = false;
		music.SendMessage("Start");
		Assert.False(music.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void SaveScoreAddsItToTheRanking()
	{
		save.score = 420;
		scene.Send("SaveSCData");

		// getSCData returns each entry as its fields: the first field, the score, and a timestamp
		// written as date, newline, time.
		string[] entry = save.getSCData(string.Empty).Single();
		Assert.Equal(new[] { "1", "420" }, entry.Take(2));
		Assert.Matches(@"^\d{4}-\d\d-\d\d\n\d\d:\d\d:\d\d$", entry[2]);
		Assert.StartsWith("1#420#", PlayerPrefs.GetString(RankKey));
	}

	[Fact]
	public void RankingKeepsTheElevenHighestScores_AndDropsMalformedEntries()
	{
		// "oops" and "1#2" are malformed and get dropped. Then i*37%13*10 for i from 1 to 12 gives
		// each of 10 through 120 once; for example, i=1 gives 110 and i=7 gives 120.
		PlayerPrefs.SetString(RankKey, "oops;1#2;" + string.Concat(Enumerable.Range(1, 12).Select(i => "1#" + (i * 37 % 13 * 10) + "#t;")));

		// Adding 1000 makes 13 valid scores, and keeping the eleven highest drops 20 and 10. The
		// second argument becomes the entry's first field, so the stored string starts "2#1000#".
		save.saveSCData("1000", "2");

		string[] scores = save.getSCData(string.Empty).Select(entry => entry[1]).ToArray();
		Assert.Equal(new[] { "1000", "120", "110", "100", "90", "80", "70", "60", "50", "40", "30" }, scores);
		Assert.StartsWith("2#1000#", PlayerPrefs.GetString(RankKey));
	}
}
