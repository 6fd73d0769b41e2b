/*
 * Each frame sets the sprite colour to white, with its alpha taken from the sibling NightFaderSys
 * night density.
 */
using UnityEngine;

public class SprAlphaFromNightlevelSys : MonoBehaviour
{
	private SpriteRenderer spr;
	private NightFaderSys nfs;
	public bool flip;
	
	public SprAlphaFromNightlevelSys ()
	{
	}
	
	void Start()
	{
		nfs = GetComponent<NightFaderSys>();
		spr = GetComponent<SpriteRenderer>();
	}
	
	void Update()
	{
		if (spr && nfs)
		{
			// flip inverts the alpha, e.g. density 0.25 gives 0.75; RGB is reset to white each
			// frame.
			spr.color = new Color(1f, 1f, 1f, this.flip ? (1f - nfs.currentNightDensity) : (nfs.currentNightDensity));
		}
	}
}
