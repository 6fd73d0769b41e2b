/*
 * Applies a brightness and contrast screen effect: Update copies both values from MenuMgr when
 * that is enabled, and OnRenderImage builds the shader material on first use, then draws each
 * rendered camera image through it.
 */
using UnityEngine;

public class BrightnessPostProcess : MonoBehaviour 
{
	public float brightness;
	Material ppMat;
	public float contrast = 1f;
	public bool readSettingsFromMenuMgr = true;
	
	// Update is called once per frame
	void Update () 
	{
		if (MenuMgr.GetInstance() && readSettingsFromMenuMgr)
		{
			brightness = MenuMgr.GetInstance().Brightness;
			contrast = MenuMgr.GetInstance().Contrast;
		}
	}
	void OnRenderImage(RenderTexture source, RenderTexture dest)
	{

		if (!ppMat)
		{
			Shader shader = Shader.Find("Custom/PostProcess/Brightness");
			ppMat = shader ? new Material(shader) : null;
			if (!ppMat)
			{
				// Turning the component off stops further shader lookups on every frame.
				enabled = false;
				Debug.LogWarning("Couldn't create brightness post processing material, so the effect is now disabled.");
				return;
			}
		}
		ppMat.SetFloat("_Brightness", brightness);
		ppMat.SetFloat("_Contrast", contrast);
		Graphics.Blit(source, dest, ppMat);

	}
}
