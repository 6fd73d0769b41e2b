using UnityEngine;
using UnityEngine.UI;

public class CameraBackgroundColorMgr : MonoBehaviour
{
	public Image[] backgroundImages;
	public SpriteRenderer[] inWorldImages;
	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
		// Camera.main is read every frame; each image gets the background colour at full opacity
		// so the scene behind never shows through.
		Color temp = Camera.main.backgroundColor;
		temp.a = 1;
		for (int i = 0; i < backgroundImages.Length; i++)
		{
			backgroundImages[i].color = temp;
		}
		for (int i = 0; i < inWorldImages.Length; i++)
		{
			inWorldImages[i].color = temp;
		}
	}
}
