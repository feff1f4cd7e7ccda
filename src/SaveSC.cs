/*
 * Stores the current score as a rank entry for level "1", ignoring failures.
 */
using UnityEngine;
using System;

public class SaveSC : MonoBehaviour
{	
	public void SaveSCData() {
		try
		{
		SaveManager.getInstance().saveSCData(String.Empty + SaveManager.getInstance().score, "1"); //存储分数
		}catch(Exception){}
	}
}
