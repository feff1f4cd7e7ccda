/*
 * Shows the current level in the attached Text each time the object is enabled.
 */
using UnityEngine;  
using UnityEngine.UI;

[RequireComponent(typeof(Text))]  
public class LevelCounter : MonoBehaviour
{
	Text label;

	void Awake ()
	{
		label = GetComponent<Text> ();
	}

	void OnEnable ()
	{
		if (LevelProfile.main != null) {
			label.text = "关卡: " + LevelProfile.main.level;
		} else {
			// Cleared so no stale level text stays visible.
			label.text = string.Empty;
		}
	}
}
