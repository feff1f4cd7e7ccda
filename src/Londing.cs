using UnityEngine;

public class Londing : MonoBehaviour
{
	public int count;//循环纹理标记
	public int index;//小图标图片角度
	// Use this for initialization
	void Start()
	{
		count = 0;//循环纹理
		index = 0;//图片角度
	}
	
	// Update is called once per frame
	void Update() {
		// Turns 2 degrees per frame, so the speed depends on frame rate. The angle resets at -360
		// to stay bounded.
		index -= 2;//图片角度
		if(index <= -360)
		{
			index = 0;
		}
		
		//纹理循环
		count = 0;

		transform.localEulerAngles = new Vector3(0, 0, index);
	}
}
