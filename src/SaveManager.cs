/*
 * Holds shared player state in one lazily created instance and saves each value under its own
 * PlayerPrefs key, flushing immediately. The rank table is one string of level#score#date entries
 * ending in ';'. saveSCData adds an entry, getSCData rebuilds arrstrAll from the stored string
 * plus that entry, sorts and trims it, and getSCDataStr joins it back for saving.
 */
using System;
using System.Threading;
using UnityEngine;

public class SaveManager
{
	public int       live = 3;//生命数
	public int       liveMax = 3;//生命最大值
	public int       relive;//超时卡
	public string    Level;//菜单数
	public int       score;//分数
	public Thread    thread;//线程
	public ThreadStart threadStart;//线程开始
	public bool      audioEnabled;//开启音乐
	public bool      audioEnabledSound;//开启音效

	///<summary>
	/// 与显示排行榜界面有关的变量
	///</summary>
	public System.Collections.Generic.List<string[]> arrstrAll;

	private static SaveManager saveManager = null;
	
	/// <summary>
	/// Created on first call; every later call returns that same object, so fields set anywhere are
	/// seen everywhere.
	/// </summary>
	public static SaveManager getInstance()
	{
		if( saveManager == null)
		{
			saveManager = new SaveManager();
		}
		return saveManager;
	}
	
	public void saveRelive()
	{						
		PlayerPrefs.SetInt("chuiyongwushiDataRelive", getInstance().relive);
		PlayerPrefs.Save();
	} 
	
	public void saveLive()
	{
		//保存到菜单
		PlayerPrefs.SetInt("chuiyongwushiDataLive", getInstance().live);
		PlayerPrefs.Save();
	}
	
	public void saveScore()
	{
		//保存到菜单
		PlayerPrefs.SetInt("chuiyongwushiDataScore", getInstance().score);
		PlayerPrefs.Save();
	}
	
	public void saveLevel()
	{
		//保存到菜单
		PlayerPrefs.SetString("chuiyongwushiDataLevel", getInstance().Level);
		PlayerPrefs.Save();
	}
	
	public String getLevel()
	{
		//读取数据
		return PlayerPrefs.GetString("chuiyongwushiDataLevel");
	}
	
	public int getScore()
	{
		//读取数据
		return PlayerPrefs.GetInt("chuiyongwushiDataScore");
	}
	
	public int getLive()
	{
		//读取数据
		return PlayerPrefs.GetInt("chuiyongwushiDataLive");
	}
	///<summary>
	/// 读取超效卡的个数
	///</summary>
	public int getRelive()
	{
		//读取数据
		return PlayerPrefs.GetInt("chuiyongwushiDataRelive");
	}
	
	/// <summary>
	/// 游戏积分数据----相应关卡---记录时间 参数Score为分数。 参数level为关卡
	/// </summary>
	/// <param name= "Score">Score 分数</param>
	/// <param name= "level">相应关卡</param>
	public void saveSCData(String Score, String level)
	{
		//判断排行是否首次排序分数记录----相应关卡---记录时间
		if(arrstrAll == null)
		{
			arrstrAll = new System.Collections.Generic.List<string[]>();
		}
		//0.获得已保存的字符串
		string data = PlayerPrefs.GetString("chuiyongwushiDataRCRank");
		if(data == null)
		{
			data = String.Empty;
		}
		// The universal sortable pattern yyyy-MM-dd HH:mm:ssZ loses its Z, and the space becomes a
		// newline, giving date and time on two lines.
		String date = DateTime.Now.ToString("u").Replace('z', ' ').Trim().Replace('Z', ' ').Trim().Replace(' ', '\n').Replace("\n\n", "\n");
		//1.拼成一个字符串
		data = level +"#"+ Score +"#"+ date +";";
		//2.添加并删除后的字符串
		getSCData(data);
		//3.重新拼成数据进行保存
		data = getSCDataStr();
		//4.保存数据
		PlayerPrefs.SetString("chuiyongwushiDataRCRank", data);
		PlayerPrefs.Save();
		//5.清除冗余数据
		data = null;
	}


	///<summary>
	/// 比较函数：分数大的排在前
	///</summary>
	private int Compare(string[] arg0, string[] arg1)
	{
		// Orders by descending score at index 1: a higher score returns -1 and comes first. Null
		// rows, or a score that fails to parse (logged), compare as equal.
		try
		{
			if (arg0 != null && arg1 != null && Int32.Parse(arg0[1]) > Int32.Parse(arg1[1])) 
			{
				return -1;
			}
			else if (arg0 != null && arg1 != null && Int32.Parse(arg0[1]) < Int32.Parse(arg1[1])) 
			{
				return 1;
			}
		}
		catch(Exception e)
		{
			Debug.LogError(e.ToString());
		}
		return 0;
	}
	
	public System.Collections.Generic.List<string[]> getSCData(string data)
	{
		//判断排行是否首次排序分数
		if(arrstrAll == null)
		{
			arrstrAll = new System.Collections.Generic.List<string[]>();
		}
		else
		{
			for(int i = 0; i < arrstrAll.Count; i ++)
			{
				String[] tempObj = arrstrAll[i];
				if(tempObj != null)
				{
					for(int j = 0; j < tempObj.Length; j ++)
					{
						tempObj[j] = null;
					}
					tempObj = null;
				}
			}
			arrstrAll.Clear();
		}
		//1.拼成一个字符串
		data = PlayerPrefs.GetString("chuiyongwushiDataRCRank") + data;
		// The trailing ';' leaves an empty last piece, which splits into one field and is dropped
		// with any malformed entry. E.g. '1#50#d;' plus '1#80#d;' gives two rows, sorted 80 then
		// 50.
		String[] temp = data.Split(new char[]{';'});
		if(temp != null)
		{
			//每个条目都加入列表中
			for(int i = 0; i < temp.Length; i ++)
			{
				String[] temp2 = temp[i].Split(new char[]{'#'});
				if(temp2 != null && temp2.Length == 3)
				{
					arrstrAll.Add(temp2);
				}
				else
				if(temp2 != null) {
					for(int j = 0; j < temp2.Length; j ++)
					{
						temp2[j] = null;
					}
					temp2 = null;
				}
			}
			for(int i = 0; i < temp.Length; i ++)
			{
				temp[i] = null;
			}
			temp = null;
		}
		//排序
		arrstrAll.Sort(Compare);
		
		data = null;
		//删除多余的信息---只取前11条数据
		while(arrstrAll.Count > 11)
		{
			String[] tempObj = arrstrAll[arrstrAll.Count - 1];
			if(tempObj != null)
			{
				for(int j = 0; j < tempObj.Length; j ++)
				{
					tempObj[j] = null;
				}
				tempObj = null;
			}
			arrstrAll.RemoveAt(arrstrAll.Count - 1);
		}
       
		return this.arrstrAll;
	}
	
	public String getSCDataStr()
	{
	    String data = string.Empty;
		// Expects arrstrAll already built by getSCData; an empty list gives an empty string. Rows
		// go out in list order, so the saved string stays sorted.
		if(arrstrAll.Count >= 1)
		{
			for(int i = 0; i < arrstrAll.Count; i ++)
			{
				String[] temp = arrstrAll[i];
				if(temp != null && temp.Length == 3)
				{
					data += temp[0] +"#"+ temp[1] +"#"+ temp[2] +";";
				}
			}
		}
		return data;
	}
}
