/*
 * Publishes itself as the shared instance on Start; Init caches the child background image and its
 * color.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackGroundManager : MonoBehaviour {

	public static BackGroundManager Instance;

	[SerializeField]
	Image bgImage;

	Color defaultColor;

	 void Start () {
		Instance = this;
	}

	void Init() {
		bgImage = GetComponentInChildren<Image>();
		defaultColor = bgImage.color;
	}

	public void Set(bool darkMode = false) {
	}
}
