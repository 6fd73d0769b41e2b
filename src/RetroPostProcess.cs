/*
 * Applies a retro screen effect to the camera image: scanlines, per-channel color offsets that
 * swing on a sine wave, and random noise. Update reads MenuMgr's RetroCRT setting, where 0 turns
 * the effect off and n picks preset n-1 from the parallel set_ arrays. OnRenderImage builds the
 * material from its shader the first time it is needed and pushes the current parameters every
 * frame.
 */
using UnityEngine;

//!!! Currently requires a camera with this script on it.
public class RetroPostProcess : MonoBehaviour
{
	Material ppMat;

	float scanlinesScale = 1000.0f;
	float scanlinesAlpha = 0.05f;
	Vector3 colorOffsets = new Vector3(-1,1,0);
	Vector3 colorSpeeds = new Vector3(1,1,1);

	float noiseScale = 500.0f;
	float noiseStrength = 0.5f;

	public float[] set_scanlinesScale;
	public float[] set_scanlinesAlpha;
	public Vector3[] set_colorOffsets;
	public Vector3[] set_colorSpeeds;

	public float[] set_noiseScale;
	public float[] set_noiseStrength;

	void Update()
	{
		if (MenuMgr.GetInstance())
		{
			// Example: RetroCRT 2 selects preset 1, and RetroCRT 0 gives -1, which turns the
			// effect off.
			int mgrCrt = MenuMgr.GetInstance().RetroCRT - 1;

			isEnabled = (mgrCrt >= 0);

			//Setup the post procedure defaults.
			if (mgrCrt >= 0 && mgrCrt < set_scanlinesScale.Length)
			{
				// An index past the end of the presets keeps the previous values while the effect
				// stays on.
				scanlinesScale = set_scanlinesScale[mgrCrt];
				scanlinesAlpha = set_scanlinesAlpha[mgrCrt];
				colorOffsets = set_colorOffsets[mgrCrt];
				colorSpeeds = set_colorSpeeds[mgrCrt];
				noiseScale = set_noiseScale[mgrCrt];
				noiseStrength = set_noiseStrength[mgrCrt];
			}
		}
	}
	
	public bool isEnabled = true;

	public int scWidth = 640;
	public int scHeight = 480;

	void OnRenderImage(RenderTexture source, RenderTexture dest)
	{	
		if (!isEnabled)
		{
			// When the effect is off, the image is copied through unchanged.
			Graphics.Blit(source, dest);
			return;
		}

		if (!ppMat)
		{
			Shader shader = Shader.Find("Custom/PostProcess/Retro");
			ppMat = shader ? new Material(shader) : null;

			if (!ppMat)
			{
				// Without the shader the component disables itself, so Unity stops calling
				// OnRenderImage.
				enabled = false;
				Debug.LogWarning("Couldn't create retro post processing material, so the effect is now disabled.");
				return;
			}
		}
		
		// A width or height of zero or less falls back to the real screen size.
		float w = scWidth > 0 ? scWidth : Screen.width;
		float h = scHeight > 0 ? scHeight : Screen.height;

		// The scale is per unit of height, for example 1000 × 480.
		ppMat.SetFloat("_ScanlinesScale", scanlinesScale * h);
		ppMat.SetFloat("_ScanlinesAlpha", scanlinesAlpha);
		// Dividing by the width turns the offsets into UV units: an offset of 1 at width 640
		// swings up to 1/640 either way.
		ppMat.SetVector("_ColorOffset", new Vector4(
			Mathf.Sin(Time.time * colorSpeeds.x) * colorOffsets.x / w,
			Mathf.Sin(Time.time * colorSpeeds.y) * colorOffsets.y / w,
			Mathf.Sin(Time.time * colorSpeeds.z) * colorOffsets.z / w
			));
		ppMat.SetVector("_Noise", new Vector4(
			noiseScale,
			noiseStrength,
			Random.value,
			Random.value
			));

		Graphics.Blit(source, dest, ppMat);
	}
}
