using UnityEngine;

public class KoufeiSysGone : MonoBehaviour
{
	/// <summary>
	/// Refers to the last instance that ran Start; it is null before that.
	/// </summary>
	static public KoufeiSysGone instance = null;
    // Use this for initialization
	void Start()
	{
		instance = this;
	}

	/// <summary>
	/// 设置扣费的对话框可见
	/// </summary>
	public void setKoufeiSysVisible()
	{
		gameObject.SetActive(true);
	}

	/// <summary>
	/// 设置扣费的对话框不可见
	/// </summary>
	public void setKoufeiSysGone()
	{
		gameObject.SetActive(false);
	}
}
