/*
 * At startup, picks an SD, HD or SHD atlas from Resources by screen width and sets it as the
 * replacement of ReferenceAtlas, so widgets using the reference draw from the chosen atlas. In the
 * editor it does nothing while disableInEditor is set.
 */
using UnityEngine;

public class ResolutionSwitchController : MonoBehaviour {

	public UIAtlas ReferenceAtlas;

	public string SDAtlasName;
	public string HDAtlasName;
	public string SHDAtlasName;

	// Keeps the graphics from changing while testing in the editor
	public bool disableInEditor = true; 
	
	/// <summary>
	/// Cutoffs are inclusive upper bounds on Screen.width in pixels. For example, width 1136 gets
	/// HD and 1137 gets SHD.
	/// </summary>
	public int SDResolutionCutOff = 480; 
	
	public int HDResolutionCutOff = 1136;
	
	public int SHDResolutionCutOff = 2048;

	private UIAtlas ReplacementAtlas;
	
	void Awake()
	{
		if(disableInEditor && Application.isEditor)
		{
			return;
		}
		else
		{
			int screenWidth = Screen.width;

			if(screenWidth <= SDResolutionCutOff)
			{
				ReplacementAtlas = Resources.Load("iScience_GUI/SD/"+SDAtlasName, typeof(UIAtlas)) as UIAtlas;
			}
			else if(screenWidth <= HDResolutionCutOff)
			{
				ReplacementAtlas = Resources.Load("iScience_GUI/HD/"+HDAtlasName, typeof(UIAtlas)) as UIAtlas;
			}
			else if(screenWidth <= SHDResolutionCutOff)
			{
				ReplacementAtlas = Resources.Load("iScience_GUI/SHD/"+SHDAtlasName, typeof(UIAtlas)) as UIAtlas;
			}
			else
			{
				// Widths above the SHD cutoff fall back to the same SHD atlas.
				ReplacementAtlas = Resources.Load("iScience_GUI/SHD/"+SHDAtlasName, typeof(UIAtlas)) as UIAtlas;
			}
	
			ReferenceAtlas.replacement = ReplacementAtlas;
		}
	}
}
