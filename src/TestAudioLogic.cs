/*
 * Draws a test panel for the AudioLogic API. The left column plays, crossfades, stops and pauses
 * music and a typed clip name. The right column builds and plays playlists, switches scenes and
 * loads a clip library from Resources. Start fills the list that the Testlist playlist is built
 * from. OnEnable and OnDisable add and remove a handler for AudioLogic.onPlayEnd that logs each
 * finished play, and returned play IDs are kept in fields so later buttons can crossfade or stop
 * that play.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestAudioLogic : MonoBehaviour {

public string music1,music2,fx1,fx2,jingle,walkLoop;				//these are used for AudioLogic.Play("fade","mixTotal","loop","category");
public string clipsLibraryResourcesPath = "AudioLogicLibrary"; 	//The full name of the clip library that will be Resource.Load with string as path. This must be a prefab containing the library.

/// <summary>
/// x and y are the layout cursor, reset at the top of every OnGUI pass and advanced after each row.
/// </summary>
private float y,x;
private AudioObj music;
private AudioObj loop;
private AudioObj audioObj;
private List<string> sequence;										//we add clip names in this sequence that would be our music playlist.
public GameObject cube;												//I need a source for the sound so I use the cube prefab that it's a Sphere.
private bool loop1,loopfx1;
private string fxName = string.Empty;
/// <summary>
/// Play IDs returned by AudioLogic; each stays 0 until its button has been pressed.
/// </summary>
private int music1ID,music2ID, playlistPrefix;
private float delay = 2f;
private float fade1 = 1f;
private float volToFade = 1f;
private bool followEmitter = true;
private GUIStyle guiStyle;
/// <summary>
/// Only refreshed when IsPlaying? is pressed, so the button colour shows the last query, not the
/// live state.
/// </summary>
private int fxID_IsPlaying;
	void Start (){
		sequence = new List<string>();
		// This order becomes the Testlist order; entries are added even if a name field is empty.
		sequence.Add(fx2);	sequence.Add(jingle); sequence.Add(fx1); sequence.Add(walkLoop);
		guiStyle = new GUIStyle();
		guiStyle.fontStyle  = FontStyle.Bold;
		guiStyle.normal.textColor = Color.black;
		}
	
	
	/// <summary>
	/// Removing the handler in OnDisable stops the static event from calling this component once it
	/// is disabled.
	/// </summary>
	void OnEnable(){	AudioLogic.onPlayEnd += myDelegate;		}
	void OnDisable(){	AudioLogic.onPlayEnd -= myDelegate;		}
	
	void myDelegate(int playID, string whatsEnd){
		Debug.Log("PlayID:"+playID+" "+whatsEnd+" finish to play.");
    }

	void OnGUI(){
//============================Music control==========================
		x=0;	y=0;
		//fade slider
		GUI.Label(new Rect(5,y,100,50),"Fade time slider");
		// fade1 (0 to 2) is the fade time shared by Play, CrossFade, FadeVolume and PlayDelayed
		// below.
		fade1 = GUI.HorizontalSlider(new Rect(5,y+25,100,30),fade1,0f,2f);
		y+=50;
		if(GUI.Button(new Rect(0,y,100,30),"PlayMusic1") ) {
			music1ID = AudioLogic.Play(music1  ,fade1 ,false);
		}
		if(GUI.Button(new Rect(125,y,200,30),"CrossFade Music1 to Music2")){
			//stop the music playing and start playing other music with crossFade effect.
			music2ID = AudioLogic.CrossFade(music1ID, music2,  fade1 ,false);
			if(music2ID==0){Debug.Log("Error on CrossFade. music1ID not playing or music2 not exists in ClipsLibrary or Playlists");}
			}
		y+=40;
		if(GUI.Button(new Rect(0,y,100,30),"PlayMusic2") ) {
			music2ID = AudioLogic.Play(music2  ,fade1 ,false);
		}
		if(GUI.Button(new Rect(125,y,200,30),"CrossFade Music2 to Music1")){
			// The returned ID replaces music1ID, so the two crossfade buttons can alternate
			// indefinitely.
			music1ID = AudioLogic.CrossFade(music2ID, music1,  fade1 ,false);
			if(music1ID==0){Debug.Log("CrossFade: music1ID not playing or music2 not exists in ClipsLibrary or Playlists");}
		}
		y+=40;
		if(GUI.Button(new Rect(0,y,100,30),"StopMusic") ) {
			// Uses a fixed fade of 1 rather than the slider value.
			AudioLogic.StopChannel(Channel.Music, 1f);
		}
		y+=40;
		if(GUI.Button(new Rect(0,y,100,30),"PauseMusic") ) {
			AudioLogic.PauseChannel(Channel.Music);
		}
		y+=40;
		if(GUI.Button(new Rect(0,y,100,30),"UnPauseMusic") ) {
			AudioLogic.UnPauseChannel(Channel.Music);
		}

//============================FX CONTROL AND VOLUME=======================
		y+=80;
		GUI.Label(new Rect(0,y,70,20),"Clip name: ");
		fxName = GUI.TextField(new Rect(70,y,100,20),fxName);
		loopfx1 = GUI.Toggle(new Rect(180,y-15,80,30),loopfx1,"Force loop");
		followEmitter = GUI.Toggle(new Rect(180,y+10,90,30),followEmitter,"Follow Cube");
		y+=40;
		if(GUI.Button(new Rect(x,y,70,25),"PLAY") ) {
			// With Follow Cube on, the cube's transform is passed as the emitter; otherwise the
			// clip plays with no emitter.
			if(followEmitter){ 
				AudioLogic.Play(fxName, cube.transform, 0f, loopfx1);
			}else{
				AudioLogic.Play(fxName,0f, loopfx1);
			}
		}
		if(GUI.Button(new Rect(x+70,y,70,25),"STOP") ) {	AudioLogic.Stop(fxName);		}
		if(GUI.Button(new Rect(x+140,y,70,25),"PAUSE") ) {	AudioLogic.Pause(fxName);		}
		if(GUI.Button(new Rect(x+210,y,80,25),"UNPAUSE") ) {	AudioLogic.UnPause(fxName);		}
		if(GUI.Button(new Rect(x+290,y,120,25),"Reset Audioset") ) {
			// Replaces the clip's AudioSet with a newly constructed one; GetClip returning null
			// only logs.
			AudioSet auxset = new AudioSet();
			ClipAudio auxClip = AudioLogic.GetClip(fxName);
			if(auxClip!=null){	auxClip.audioSet = auxset; }
			else{ Debug.Log("Clip is not present!"); }
		}
		y+=35;
		GUI.Label(new Rect(140,y,200,50),"Fade volume to");
		volToFade = GUI.HorizontalSlider(new Rect(140,y+25,100,30),volToFade,0f,1f);
		if(GUI.Button(new Rect(0,y,130,30),"FADE TO VOL") ) {
			// A false result is only logged.
			if(!AudioLogic.FadeVolume(fxName,volToFade,fade1)){	Debug.Log(fxName+" FadeVolume failed!"); }
		}
		y+=40;
		GUI.Label(new Rect(140,y,100,50),"Delay[0-5sec]:");
		delay = GUI.HorizontalSlider(new Rect(140,y+25,100,30),delay,0f,5f);
		if(GUI.Button(new Rect(0,y,130,30),"PLAY DELAYED") ) {
			// Waits the delay slider's 0 to 5 seconds; loop is always false here, whatever Force
			// loop shows.
			AudioLogic.PlayDelayed(delay,fxName,fade1,false);
		}
		y+=40;
		// The colour is set before drawing so it tints this button, and reset to white after so
		// later controls are unaffected.
		if (fxID_IsPlaying!=0){ GUI.color = Color.green; } else {GUI.color = Color.red;}
		if(GUI.Button(new Rect(0,y,130,30),"IsPlaying?") ) {
			fxID_IsPlaying = AudioLogic.IsPlaying(fxName);
		}
		GUI.color = Color.white;
		
//=============================================================================
		y+=50;
		if(GUI.Button(new Rect(0,y,100,50),"StopAllAudio") ) {
			AudioLogic.StopAllAudio(false);
		}

//=======================================RIGHT SIDE=============================	
		x = 450; 
		// The right column starts at x 450 with the cursor back at the top.
		y= 0;
		if(GUI.Button(new Rect(x,y,220,30),"CreatePlaylist (name,list)") ) {
			// Built from sequence, so Start must have run first; a null result logs nothing.
			AudioPlaylist list1 = AudioLogic.CreatePlaylist("Testlist",sequence);
			if(list1!=null){	Debug.Log(list1.ToString());		}
		}
		y+=30;
		if(GUI.Button(new Rect(x,y,220,30),"CreatePlaylist(name,prefix)") ) {
			AudioPlaylist prefix = AudioLogic.CreatePlaylist("Prefix","Fx" );
			if(prefix!=null){	Debug.Log(prefix.ToString());		}
		}
		y+=60;
		if(GUI.Button(new Rect(x,y,220,30),"Play playlist Prefix") ) {
			// A playlist is started by name through the same Play call as a clip; the ID is kept
			// for the stop below.
			playlistPrefix = AudioLogic.Play("Prefix",0f,false);
		}
		y+=30;
		if(GUI.Button(new Rect(x,y,220,30),"Stop playlist Prefix") ) {
			// Stops by stored ID, unlike the Testlist buttons, which stop by name.
			AudioLogic.Stop(playlistPrefix);
		}
		y+=60;
		if(GUI.Button(new Rect(x,y,220,30),"Set Testlist to onceContinuous") ) {
			// Option buttons only act once Testlist exists; a null from GetPlaylist leaves
			// everything unchanged.
			AudioPlaylist auxlist = AudioLogic.GetPlaylist("Testlist");
			if(auxlist!=null){	auxlist.option = PlaylistOption.onceContinuous;		}
		}
		y+=30;
		if(GUI.Button(new Rect(x,y,220,30),"Set Testlist to onceRandom") ) {
			AudioPlaylist auxlist = AudioLogic.GetPlaylist("Testlist");
			if(auxlist!=null){	auxlist.option = PlaylistOption.onceRandom;		}
		}
		y+=30;
		if(GUI.Button(new Rect(x,y,220,30),"Set Testlist to continuousRandom") ) {
			AudioPlaylist auxlist = AudioLogic.GetPlaylist("Testlist");
			if(auxlist!=null){	auxlist.option = PlaylistOption.continuousRandom;		}
		}
		y+=60;
		if(GUI.Button(new Rect(x,y,220,30),"Play playlist Testlist") ) {
			AudioLogic.Play("Testlist",0f,false);
		}
		y+=30;
		if(GUI.Button(new Rect(x,y,220,30),"Stop playlist Testlist") ) {
			AudioLogic.Stop("Testlist");
		}
		y+=30;
		if(GUI.Button(new Rect(x,y,220,30),"Stop fade playlist Testlist") ) {
			// Same stop by name, with 2 passed as the fade the label describes.
			AudioLogic.Stop("Testlist",2);
		}
		
//=============================================================================
		y+=40;
		GUI.Label(new Rect(x,y,100,30),"Scene number: "+Application.loadedLevel, guiStyle);
		y+=30;
		if(GUI.Button(new Rect(x,y,150,30),"Load next scene") ) {
			// Scene 0 loads scene 1, and any other scene loads scene 0.
			if(Application.loadedLevel==0){	Application.LoadLevel(1);		}
			else{	Application.LoadLevel(0);		}
		}
		y+=50;
		if(GUI.Button(new Rect(x,y,220,30),"Load Resources AudioLogic library") ) {
			Debug.Log("************Before Loading: ");
			// Profile output is logged before and after loading so memory use can be compared in
			// the console.
			Debug.Log(AudioLogicUtility.Utility.Profile());
			AudioLogic.LoadClipsLibraryFromResources(clipsLibraryResourcesPath);
			Debug.Log("************After Loading: ");
			Debug.Log(AudioLogicUtility.Utility.Profile());
		}
	}
}
