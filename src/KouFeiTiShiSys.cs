/*
 * Handles the charge-prompt buttons: confirming spends one relive and saves it through
 * SaveManager, while back or the result OK hide their panel. Start publishes the component as the
 * static instance.
 */
using UnityEngine;

public class KouFeiTiShiSys : MonoBehaviour
{
	public GameObject  showKouFei;		//显示扣费提示面板
	public GameObject  showKouFeiTiShiSys;//显示扣费成功或失败的提示
	public TextMesh dir_koufei_dir;	//显示扣费内容
	public TextMesh dir_koufei_sys;	//显示扣费提示内容

	//获得唯一实力
	static public KouFeiTiShiSys instance = null;
	void Start()
	{
		instance = this;
	}
	//按钮事件
	public void ButtonUp(GameObject obj)
	{
		if(obj == null)
		{
			return;
		}
		// Buttons are matched by GameObject name, so any other name does nothing.
		switch (obj.name) 
		{
			case "but_koufei_ok":
				//扣除1个道具
				SaveManager.getInstance().relive -= 1;
				//保存数据
				SaveManager.getInstance().saveRelive();
				//扣费成功ok按钮下去
				showKouFei.SetActive(false);	 //关闭扣费默认显示
				break;
			case "but_koufei_back":
				showKouFei.SetActive(false);	 //关闭扣费默认显示
				break;
			case "but_koufei_ok_sys":
				showKouFeiTiShiSys.SetActive(false);
				break;
		}
	}
}
