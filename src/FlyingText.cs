using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A text with an icon that shows for a moment over the battle.
/// </summary>
public class FlyingText : MonoBehaviour {
	public Text text;
	public Image icon;

	public void Show(string message, Sprite sprite) {
		text.text = message;
		icon.sprite = sprite;
		gameObject.SetActive(true);
	}
}
