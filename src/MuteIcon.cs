/*
 * Sets the Image sprite from the saved audio setting whenever UpdateIcon runs.
 */
using UnityEngine;  
using UnityEngine.UI;

[RequireComponent(typeof(Image))]  
public class MuteIcon : MonoBehaviour
{
	Image image;
	public Sprite on,off;
	public void UpdateIcon() {
		// Fetched on first call, then cached.
		if (!image) {
			image = GetComponent<Image>();
		}
		image.sprite = !SaveManager.getInstance().audioEnabled 
			? off 
			: on;
	}
}
