/*
 * Runs the main menu of a match-three fruit game: it shows and hides the menu, help, ranking, shop
 * and confirmation panels in response to button presses, and starts or resumes the game scene. A
 * single integer, Layer, works as a gate: each button acts only while Layer is at or below its own
 * threshold, and opening a dialog raises Layer so that buttons underneath stop responding. Start
 * must run first, because it sets the shared instance, the audio flags and the static shop table.
 * Shop purchases go through CmBillingAndroid, and the outcome comes back as a string to
 * OnBillingResult.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// GUI游戏管理器（加载界面和衣单畅游游戏UI）
/// </summary>
public class GUIGameManager : MonoBehaviour
{
	/// <summary>
	/// Gate level for ButtonUp: 0–1 is the main menu, 2 is the ranking, 3 is the shop, 5 is help,
	/// 18–20 are confirmation or prompt dialogs, and 100 blocks every button while a scene loads.
	/// </summary>
	public int Layer;
	/// <summary>
	/// Holds the Layer to restore when a dialog opened over another screen is closed.
	/// </summary>
	public int TempLayer;

	public GameObject    showBackMainMenu;		//显示询问返回主菜单
	public GameObject    showExitGame;			//显示询问退出游戏
	public GameObject    showHelp;				//显示帮助界面
	public GameObject    showMianMenu;			//显示主菜单
	public GameObject    showRank;				//显示排行榜
	public GameObject    showShopMenu;			//显示商店
	public GameObject    showTiShiSys;			//显示提示系统
	public GameObject	 butt_Music;			//音乐的图片
	/// <summary>
	/// Four shop slots; ButtonUp matches their names "shopItem0" to "shopItem3" to choose which
	/// item to buy.
	/// </summary>
	public GameObject[] shopItem;				//商品shopItem0,1,2,3
	/// <summary>
	/// Index 0 is shown while music is enabled and index 1 while it is disabled.
	/// </summary>
	public Sprite[] 	butMusicSprite;			//音乐图片
	public TextMesh text_sc;		//分数
	public TextMesh text_live;		//生命数
	public TextMesh text_relive;	//超时卡个数
	public TextMesh text_level;		//游戏关数
	
	public TextMesh shop_relive;	//超时卡个数 shop
	public TextMesh tishi_dir;		//提示菜单显示的文字 
	
	public TextMesh shoppage;		//分页
	public TextMesh[] shop_name;
	public TextMesh[] shop_gold;
	public TextMesh[] shop_dr;
	
	public TextMesh dir_help;
	
	public GameObject showLonding;	//载入中loading
	
	public GameObject LevleChooseDialog;//选择游戏难度级别
	
	public  AudioSource bg_music;					//游戏背景音乐
	///<summary>
	/// 是否已初始化MobileSDK
	///</summary>
	public static bool isInitMobileSDK = false;

	/// <summary>
	/// 获取唯一实例
	/// </summary>
	static public GUIGameManager getInstance = null;
	
	void Start()
	{			
		getInstance = this;
		//关闭loading图片
		showLonding.SetActive(false);	
		
		// Every time the menu scene starts, the gate is reset to the main menu level.
		TempLayer =	Layer = 0;	
		//初始化MobileSDK
		if (!isInitMobileSDK)
		{
			// These defaults stay in effect if InitializeApp or IsMusicEnabled throws, because the
			// catch block is empty.
			SaveManager.getInstance().audioEnabled      = true;	//游戏开始有音乐
			SaveManager.getInstance().audioEnabledSound = true;	//音效
			try
			{
				CmBillingAndroid.Instance.InitializeApp();
				//初始化后，读取音效是否开启的计费点信息
				SaveManager.getInstance().audioEnabled = CmBillingAndroid.Instance.IsMusicEnabled();
			}
			catch(Exception)
			{
			}
			// The sound-effects flag always copies the music flag, whether the SDK call succeeded
			// or not.
			SaveManager.getInstance().audioEnabledSound = SaveManager.getInstance().audioEnabled;
			isInitMobileSDK = true;
		}
		
		setMusicSprite();//设置音乐的精灵
		
		startMusic();//打开音乐
		
		//帮助信息
		dir_help.text = "<水果旋转转>是一款很休闲的游戏，适合\n打发时间，玩家需要在规定的时间把相同\n的水果组成3个或3个以上一组，水果\n就会消失，然后玩家就会得到相应分数奖\n励，上面的水果会自动掉落下来，当达\n到每关指定的分数时才能通关";
		
		// The table is static and built only once. Column 0 is the name, column 1 the gold text
		// and column 2 the description shown in the shop; column 3 is the billing id; column 6 is
		// the amount added to relive after a purchase.
		if(paylistArray == null)
		{
			paylistArray = new String[][]{
			new String[]{"1个金币",		"10点",		"获得1个金币",	"001", "0", "pay_name_0", "1"},
			new String[]{"15个金币",	"100点",	"获得15个金币",	"002", "0", "pay_name_0", "15"},
			new String[]{"35个金币",	"200点",	"获得35个金币",	"003", "0", "pay_name_0", "35"},
			new String[]{"75个金币",	"400点",	"获得75个金币",	"004", "0", "pay_name_0", "75"},
			new String[]{"95个金币",	"500点",	"获得95个金币",	"005", "0", "pay_name_0", "95"},
			new String[]{"115个金币",	"600点",	"获得115个金币",	"006", "0", "pay_name_0", "115"},
			new String[]{"155个金币",	"800点",	"获得155个金币",	"007", "0", "pay_name_0", "155"},
			new String[]{"175个金币",	"900点",	"获得175个金币",	"008", "0", "pay_name_0", "175"},
			new String[]{"195个金币",	"1000点",	"获得195个金币",	"009", "0", "pay_name_0", "195"},
			new String[]{"235个金币",	"1200点",	"获得235个金币",	"010", "0", "pay_name_0", "235"},
			new String[]{"295个金币",	"1500点",	"获得295个金币",	"011", "0", "pay_name_0", "295"},
			new String[]{"395个金币",	"2000点",	"获得395个金币",	"012", "0", "pay_name_0", "395"},
			new String[]{"495个金币",	"2500点",	"获得495个金币",	"013", "0", "pay_name_0", "495"},
			new String[]{"595个金币",	"3000点",	"获得595个金币",	"014", "0", "pay_name_0", "595"}
			};
		}
		
		pageIndex = 0;								//商店页数
		// Integer ceiling of rows divided by 4, for example 14 rows give 14 % 4 = 2, so 14 / 4 + 1
		// = 4 pages.
		pageMax = paylistArray.Length % 4 == 0 ? paylistArray.Length / 4 : paylistArray.Length / 4 + 1;	//商店列表最大分页值
		
		// Loads the stored relive count into SaveManager's working value.
		SaveManager.getInstance().relive = SaveManager.getInstance().getRelive();
	}
	
	private static String[][] paylistArray;
	private int pageIndex;
	private int pageMax;
	/// <summary>
	/// 设置成当前音乐播放开关的精灵图片
	/// </summary>
	public void setMusicSprite()
	{
		// Does nothing if no music button is assigned; otherwise it picks the sprite that matches
		// audioEnabled.
		if(butt_Music != null)
		{
			//从状态取SpriteRenderer对象
			SpriteRenderer s = butt_Music.GetComponent<SpriteRenderer>();
			if(SaveManager.getInstance().audioEnabled)//打开了音乐
			{
				s.sprite = butMusicSprite[0];
			}
			else
			{
				s.sprite = butMusicSprite[1];
			}
			s = null;
		}
	}
	
	public void startMusic()
	{
		// Brings playback in line with audioEnabled. Pause is used rather than Stop, so playback
		// resumes from the same position when music is turned on again.
		if(SaveManager.getInstance().audioEnabled)
		{
			if(!bg_music.isPlaying)
				bg_music.Play();
		}
		else
		{
			if(bg_music.isPlaying)
				bg_music.Pause();
		}
	}
	
	public void pauseMusic()
	{
		if(bg_music.isPlaying)
			bg_music.Pause();
	}

	/// <summary>
	/// 打开更多游戏的网页版本
	/// </summary>
	public static void moreGame()
	{
		// Hands off entirely to the billing SDK.
		CmBillingAndroid.Instance.ShowMoreGames();
	}

	//GUI游戏管理器（加载界面和衣单畅游游戏UI）
	public void ButtonUp(GameObject obj) {	
				
		// Input is dispatched on the pressed object's name; a name with no matching case and not
		// of the form "shopItemN" does nothing.
		if(obj == null)
		{
			return;
		}			
                 
		switch (obj.name) 
		{
			//提示系统中选按钮大于20，但是是小于游戏中调用退出游戏程序的
			case "but_ok_sys"://返回游戏界面
				// The prompt dialog sets Layer to 20, so only these two buttons pass the gate
				// while it is open; closing it restores the saved layer.
				if(Layer <= 20) {
					EnableDisable(showTiShiSys,	false);
					Layer = TempLayer;
					TempLayer = 0;
				}
				break;
			case "tishi_Back_sys":
				if(Layer <= 20) {
					EnableDisable(showTiShiSys,	false);
					Layer = TempLayer;
					TempLayer = 0;
				}
				break;
			case "but_ExitGame_ok": //真正退出时的操作
				// Application.Quit has no effect in the editor, so there Layer is reset to 0 and
				// the menu stays usable.
				if(Layer <= 19) {
					EnableDisable(showExitGame,	false);
					Application.Quit ();
					//重置层数
					Layer = 0;
				}
			    break;
			case "but_ExitGame_back": //返回退出游戏界面
				if(Layer <= 19) {
					EnableDisable(showExitGame,	false);
					Layer = 0;
				}
				break;
			case "but_BackMainMenu_ok": 
				// Saves live, relive, score and level before returning to the main menu, so that
				// ContinueGame can read them back later.
				if(Layer <= 18) {	
					EnableDisable(showBackMainMenu, false);
					//保存游戏数据
					SaveManager.getInstance().saveLive();
					SaveManager.getInstance().saveRelive();
					SaveManager.getInstance().saveScore();
					SaveManager.getInstance().saveLevel();
					//设置主菜单可见
					EnableDisable(showMianMenu, true);
					//重置层数
					Layer = 0;
					TempLayer = 0;
				}
				break;
			case "but_BackMainMenu_back": 
				if(Layer <= 18) {
					//返回游戏界面
					EnableDisable(showBackMainMenu, false);
					Layer = TempLayer;
					TempLayer = 0;
				}
				break;
			case "MainGameBack": //返回主菜单
				// Saves the current layer and raises Layer to 18, which blocks every screen button
				// until the confirmation is answered.
				if(Layer <= 5) {
					EnableDisable(showBackMainMenu, true);
					//设置回退的层数
					TempLayer = Layer;
					Layer = 18;
				}
				break;
//-- 游戏界面管理--
//门台界面-
			case "shopBack":
				if(Layer <= 3) {
					//通知主菜单页面
					EnableDisable(showShopMenu,	false);
					EnableDisable(showMianMenu,	true);
					//重置层数
					Layer = 0;
				}
				break;
			case "shopPageUp":
				if(Layer <= 3) {
					// Wraps around, for example with pageMax 4, going up from page 0 leads to page
					// 3.
					pageIndex --;
					if(pageIndex < 0)
					{
						pageIndex = pageMax - 1;
					}
					//通知商品列表显示
					showPlayItem();
				}
				break;
			case "shopPageDown":
				if(Layer <= 3) {
					// Wraps forward, for example with pageMax 4, going down from page 3 returns to
					// page 0.
					pageIndex ++;
					if(pageIndex >= pageMax)
					{
						pageIndex = 0;
					}
					//通知商品列表显示
					showPlayItem();
				}
				break;
//帮助界面	
			case "but_help_ok":
				if(Layer <= 5) {
					EnableDisable(showMianMenu,	true);
					EnableDisable(showHelp,			false);
					Layer = 0;
				}
				break;
//排行榜
			case "rankBack":
				if(Layer <= 2) {
					clearRankList();
					EnableDisable(showMianMenu,	true);
					EnableDisable(showRank,		false);
					//重置层数
					Layer = 0;
				}
				break;
				
//游戏难度选择
			case "butt_jiandan": //关卡：第一天
				// These three difficulty buttons are matched but perform no action.
				break;
			case "butt_putong": //关卡2：第一天下
				break;
			case "butt_kunnan": //关卡7：星期天
				break;
			case "LevleChoose_butt_back":
				if(Layer <= 4)
				{
					EnableDisable(LevleChooseDialog,false);
					Layer = 0;
				}
				break;
				
			case "StartGame": //新游戏界面
				if(Layer <= 1) {
					SaveManager.getInstance().relive = SaveManager.getInstance().getRelive();
					showLonding.SetActive(true);
					// Layer 100 is above every threshold, including the shop check of 3 after the
					// switch, so no button responds while the game scene loads.
					GamePauseObject.activeObjectsCount = 2;
					Soomla.Store.SoomlaStore.Initialized = false;
					Application.LoadLevelAsync("game");
					Layer = 100;
				}
				break;
			case "ContinueGame": //继续游戏界面
				if(Layer <= 1) {
					SaveManager.getInstance().live = SaveManager.getInstance().getLive();
					SaveManager.getInstance().relive = SaveManager.getInstance().getRelive();
					SaveManager.getInstance().score = SaveManager.getInstance().getScore();
					SaveManager.getInstance().Level = SaveManager.getInstance().getLevel();
					// A stored level that is null or only whitespace falls back to "Level1", which
					// is the scene name passed to LoadLevelAsync.
					if(SaveManager.getInstance().Level == null)
					{
						SaveManager.getInstance().Level = string.Empty;
					}
					if(SaveManager.getInstance().Level.Trim().Equals(string.Empty))
					{
						SaveManager.getInstance().Level = "Level1";
					}
					
					TempLayer = Layer;
					Layer = 100;
					showLonding.SetActive(true);
					Application.LoadLevelAsync(SaveManager.getInstance().Level);
				}
				break;
			case "RankGame": //排行榜界面
				if(Layer <= 1) {
					EnableDisable(showMianMenu,	false);
					EnableDisable(showRank,	true);
					showRankList(); //显示戴排名
					Layer = 2;
				}
				break;
			case "HelpGame": //帮助界面
				if(Layer <= 1) {
					EnableDisable(showMianMenu,	false);
					EnableDisable(showHelp,			true);
					Layer = 5;
				}
				break;
			case "AboutGame": //关于游戏
				if(Layer <= 1) {
					
				}
				break;

			case "butt_Music"://打开音乐
				if(Layer <= 1) {
					SaveManager.getInstance().audioEnabled = !SaveManager.getInstance().audioEnabled;
					setMusicSprite();
					startMusic();
				}
				break;
			case "MoreGame": //更多游戏
				if(Layer <= 1) {
					moreGame();
				}
				break;
			case "ShopGame": //商店界面
				if(Layer <= 1) {
					showRechargeDialog();
				}
				break;
			case "ExitGame"://直接网页退出
				if(Layer <= 1) {
					CmBillingAndroid.Instance.ExitWithUI();
				}
				break;
		}
		
		// Shop item buttons are handled after the switch and only while Layer is 3 or lower; the
		// slot number N in "shopItemN" is relative to the current page.
		if(Layer <= 3)
		{
			for(int i = 0; i < 4; i++)
			{
				if(obj.name.Equals("shopItem"+ i))
				{
					DoBilling(true, true, i);//计费信息
					return;
				}
			}
		}
	}	
	private void DoBilling(bool useSms, bool isRepeated, int paylistIndex) 
	{
		// Turns the page slot into a table row, for example slot 2 on page 1 gives row 2 + 1 * 4 =
		// 6, and that row's column 3 becomes the billing id.
		String iapId = paylistArray[paylistIndex + pageIndex * 4][3];
		String customString = String.Empty;
		// Names the object and method that receive the billing result; OnBillingResult below has
		// that method name.
		String objNameToReport = "Main Camera";
		String functionNameToReport = "OnBillingResult";
		//开始计费信息
		CmBillingAndroid.Instance.DoBilling(useSms, isRepeated, iapId, customString, objNameToReport, functionNameToReport);
	}

	/// <summary>
	/// 获得快速查找计费代码方式的结果
	/// </summary>
	private void OnBillingResult(string result) 
	{
		print("BillingResult="+result);
		// The result is split on '|'. temp[0] is matched against the billing ids, and temp[1] is
		// the status: 1 means success, 2 means failure and 3 means no action.
		string[] temp = result.Split(new char[]{'|'});

		//1.如果是扣费操作的扣费成功：成功了2
		if("1".Equals(temp[1].Trim()) ||
		   "2".Equals(temp[1].Trim()) )
		{
			//设置提示信息菜单层
			TempLayer = Layer;
			// Both success and failure open the prompt at layer 20, and the prompt's buttons later
			// restore TempLayer.
			Layer = 20;
			EnableDisable(showTiShiSys, true);
		}

		// getresultStr returns "name|amount" for the matching row, so result1[0] is the item name
		// and result1[1] is the amount of relive to add.
		string[] result1 = getresultStr(temp[0]).Split(new char[]{'|'});

		if("3".Equals(temp[1].Trim()))
		{
		}

		else if("1".Equals(temp[1].Trim()))
		{
			//购买后买成功后改变更新数量
			try
			{
				// If the code has no matching row or the amount does not parse, the exception is
				// caught and relive stays unchanged, but it is still saved.
				SaveManager.getInstance().relive += int.Parse(result1[1]);
			}
			catch (Exception)
			{
			}
			SaveManager.getInstance().saveRelive();			
			//更新显示
			try
			{
				if(shop_relive != null)
				{
					shop_relive.text = "购买金币:"+ SaveManager.getInstance().relive;
				}
			}
			catch (Exception)
			{
			}
			//提示窗口--恭喜你购买的道具'道具名称'成功了！返回主菜单！
			if(tishi_dir != null)
			{
				tishi_dir.text = "购买"+ result1[0] +"道具成功！";
			}
		}
		else if("2".Equals(temp[1].Trim()))
		{
			//提示窗口--恭喜你购买的道具'道具名称'失败了！返回主菜单！
			if(tishi_dir != null)
			{
				tishi_dir.text = "购买"+ result1[0] +"道具失败！";
			}
		}

		//clean mem
		if(temp != null)
		{
			// Clears every element and drops the arrays; nothing else reads them after this point.
			for(int i = 0; i < temp.Length; i ++)
			{
				temp[i] = null;
			}
			temp = null;
		}

		if(result1 != null)
		{
			for(int i = 0; i < result1.Length; i ++)
			{
				result1[i] = null;
			}
			result1 = null;
		}
	}

	///<summary>
	/// 根据结果返回计费点的名称和价格字段
	///</summary>
	private string getresultStr(string code)
	{
		// Searches the rows in order, comparing trimmed billing ids, and returns the first match
		// as column 0 and column 6 joined by '|'.
		for(int i = 0; i < paylistArray.Length; i ++)
		{
			if(code.Trim().Equals(paylistArray[i][3].Trim()))
			{
				return paylistArray[i][0] + "|" + paylistArray[i][6];
			}
		}
		return String.Empty;
	}
	
	///<summary>
	/// 使游戏物体可用或不可用
	///</summary>
	public void EnableDisable(GameObject what, bool activate)
	{
		// Throws if what is null, since no check is made before SetActive.
		what.SetActive(activate);
	}
	
	public GameObject showRankObj; //用来显示排名数
	//显示排行数据
	public void showRankList()
	{
		// Each record is an array whose element 1 is the score and element 2 is the time; element
		// 0 is not displayed.
		List<string[]> arr = SaveManager.getInstance().getSCData(String.Empty);
		
		if(arr == null)
		{
			return;
		}
		
		GameObject goFather = showRank.transform.FindChild("showRankItem").gameObject;
		for(int i = 0; i < arr.Count; i ++)
		{
			//组建排行Item
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(showRankObj);
			go.name = "rankScItem"+ i;
			TextMesh name = go.transform.FindChild("name").GetComponentInChildren<TextMesh>();
			TextMesh sc   = go.transform.FindChild("sc").GetComponentInChildren<TextMesh>();
			TextMesh time = go.transform.FindChild("time").GetComponentInChildren<TextMesh>();
			String[] obj  = arr[i];
			if(obj != null)
			{
				name.text = "记录X"+ (i + 1);
				sc.text   = obj[1];
				time.text = obj[2];
				go.transform.parent = goFather.transform;
			}
			else
			{
				name.text = string.Empty;
				sc.text   = string.Empty;
				time.text = string.Empty;
				go.transform.parent = goFather.transform;
			}
			// Rows are stacked 0.5 units apart going down, for example row 3 sits at y = -1.5, and
			// pushed slightly forward in z.
			go.transform.localPosition = new Vector3(0, -0.5f * i, -0.01f);
			go.transform.localScale = new Vector3(1, 1, 1);
		}
		goFather = null;
	}
	//清除排行数据
	public void clearRankList()
	{
		GameObject goFather = showRank.transform.FindChild("showRankItem").gameObject;
		// Destroys the items named rankScItem0 to rankScItem10. A missing child makes FindChild
		// return null, and the resulting exception from .gameObject is caught, so the loop moves
		// on.
		for(int i = 0; i < 11; i ++)
		{
			GameObject go = null;
			try { 
			go = goFather.transform.FindChild("rankScItem"+ i).gameObject;
			if(go != null)
			{
				UnityEngine.Object.Destroy(go);
			}
			} catch(Exception) {}
			
			go = null;
		}
		goFather = null;
	}

	/// <summary>
	/// 显示充值对话框
	/// </summary>
	private void showRechargeDialog()
	{
		// Always opens on page 0 with a freshly loaded relive count, then sets Layer to 3 so that
		// shop and item buttons pass the gate.
		EnableDisable(showShopMenu, true);
		EnableDisable(showMianMenu,	false);
		pageIndex = 0;
		SaveManager.getInstance().relive = SaveManager.getInstance().getRelive();
			//更新显示
			try
			{
				if(shop_relive != null)
				{
					shop_relive.text = "购买金币:"+ SaveManager.getInstance().relive;
				}
			}
			catch (Exception)
			{
			}

		showPlayItem();
		Layer = 3;
	}
	
	///<summary>
	///显示商店的文本及图片
	///</summary>
	private void showPlayItem()
	{
		// Page label uses one-based numbering, for example pageIndex 0 with 4 pages shows "1/4".
		shoppage.text = string.Empty+ (pageIndex + 1) + "/" + pageMax;
		for(int i = 0; i < 4; i ++)
		{
			// Each slot is hidden first and shown again only if it has a row; on the last page of
			// 14 rows only rows 12 and 13 exist, so slots 2 and 3 stay hidden.
			EnableDisable(shopItem[i], false);
			if(i + pageIndex * 4 < paylistArray.Length)
			{
				EnableDisable(shopItem[i], true);
				shop_name[i].text = paylistArray[i + pageIndex * 4][0];
				shop_gold[i].text = paylistArray[i + pageIndex * 4][1];
				shop_dr[i].text = paylistArray[i + pageIndex * 4][2];
			}
		}
	}
}
