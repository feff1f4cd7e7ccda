// Stand-in for the phone operator's billing SDK, which is not to be had here: it charges nothing and shows no page.
// It answers every purchase unpaid; only a test's own call sets answerPaid.
using System;
using UnityEngine;

public class CmBillingAndroid
{
	public static readonly CmBillingAndroid Instance = new CmBillingAndroid();

	public bool musicEnabled = true;	//the operator's music setting
	public bool answerPaid;
	public bool moreGamesShown;

	public void InitializeApp()
	{
		Console.WriteLine("billing: initialized");
	}

	public bool IsMusicEnabled()
	{
		return musicEnabled;
	}

	public void ShowMoreGames()
	{
		moreGamesShown = true;
		Console.WriteLine("billing: more games page asked for");
	}

	/// <summary>
	/// The SDK's exit dialog, answered yes.
	/// </summary>
	public void ExitWithUI()
	{
		Console.WriteLine("billing: exit dialog asked for");
		Application.Quit();
	}

	/// <summary>
	/// Answers objectName's functionName with "iapId|1" (paid) or "iapId|2" (failed).
	/// </summary>
	public void DoBilling(bool useSms, bool isRepeated, string iapId, string customString, string objectName, string functionName)
	{
		Console.WriteLine("billing: pay code " + iapId + " asked for");
		GameObject.Find(objectName).SendMessage(functionName, iapId + "|" + (answerPaid ? "1" : "2"));
	}
}
