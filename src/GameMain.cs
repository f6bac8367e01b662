using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// The game's shared state: three characters with LevelCount stages each, their records, medals and
/// album pictures saved through PlayerPrefs, the sound volume, the sounds, the stick and the placing
/// of images. It sits on the title object and on the race camera (and, in the example, on the album
/// and ending objects, so a run started there reads the saved progress).
/// </summary>
public class GameMain : MonoBehaviour {
	[NonSerialized]
	public static int	PlayerNumber = 1, CurrentLevel, LevelCount = 12;
	[NonSerialized]
	public static float[]	limitTimes = {90, 90, 95, 95, 100, 100, 105, 105, 110, 110, 115, 120};
	[NonSerialized]
	public static float[]	maxSp = {1.0f, 1.2f, 0.9f}, dashSp = {1.8f, 2.0f, 1.7f}, Accelerations = {0.5f, 0.4f, 0.6f};
	[NonSerialized]
	public static int	PlayerLives = 3, isPause, isLoaded, UseSecondJoystick = 1, IsAllUnlocked, alev;
	[NonSerialized]
	public static string	SoundVolume = "8";
	[NonSerialized]
	public static int[]	LevelMedals = new int[3], ProgressRecords = new int[12];
	/// <summary>Hundredths of a second, LevelCount a character; -1 for no record.</summary>
	[NonSerialized]
	public static int[]	HighScores = Enumerable.Repeat(-1, 36).ToArray();
	/// <summary>An album picture is unlocked when its progress record holds this value.</summary>
	[NonSerialized]
	public static int[]	AltLevels = {1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12};
	public AudioClip[]	Sounds;
	private float[] soundEnds = new float[22];
	public virtual void Start() {
		if(isLoaded == 0) {
			load("HighScores", HighScores, -1);
			load("LevelMedals", LevelMedals, 0);
			load("ProgressRecords", ProgressRecords, 0);
			SoundVolume = PlayerPrefs.GetString("SoundVolume", "8");
			isLoaded = 1;
		}
		isPause = 0;
		if(audio) audio.volume = volume();
	}
	public virtual void Update() {
		if((CameraController.State == 1) && Input.GetButtonDown( "Pause" )) {
			isPause = 1 - isPause;
			if(isPause == 0) GetComponent<CameraController>().txtMes.text = "";
		}
	}
	private static void load(string key, int[] values, int none) {
		for(int i = 0; i < values.Length; i++) values[i] = PlayerPrefs.GetInt(key + i, none);
	}
	private static void save(string key, int[] values) {
		for(int i = 0; i < values.Length; i++) PlayerPrefs.SetInt(key + i, values[i]);
	}
	public virtual void saveConf() {
		save("HighScores", HighScores);
		save("LevelMedals", LevelMedals);
		save("ProgressRecords", ProgressRecords);
		PlayerPrefs.SetString("SoundVolume", SoundVolume);
		PlayerPrefs.Save();
	}
	private static float volume() {
		return UnityScript.Lang.UnityBuiltins.parseFloat( SoundVolume ) / 10;
	}
	/// <summary>Sound n once.</summary>
	public virtual void sndShot(int n) {
		audio.PlayOneShot(Sounds[n], volume());
		soundEnds[n] = Time.time + Sounds[n].length;
	}
	/// <summary>Sound n, not started again while it still plays.</summary>
	public virtual void PlaySound(int n) {
		if(Time.time >= soundEnds[n]) sndShot(n);
	}
	public virtual void stopMus() {
		audio.Stop();
	}
	/// <summary>The stick; the second stick counts too while it is in use.</summary>
	private static float stick(string axis) {
		float v = Input.GetAxisRaw(axis);
		float v2 = Input.GetAxisRaw(axis + "2");
		if((UseSecondJoystick == 1) && (Mathf.Abs( v2 ) > Mathf.Abs( v ))) v = v2;
		return v;
	}
	public static float axisX() {
		return stick("Horizontal");
	}
	public static float axisY() {
		return stick("Vertical");
	}
	/// <summary>The steering amount, which callers multiply by a turn rate in degrees per second.</summary>
	public static float axisX2() {
		return axisX();
	}
	/// <summary>Hundredths of a second as m:ss.hh.</summary>
	public virtual string int2time(int t) {
		return (t / 6000) + ":" + (t / 100 % 60).ToString("00") + "." + (t % 100).ToString("00");
	}
	public virtual string spcStr(int n, int width) {
		return n.ToString().PadLeft(width);
	}
	/// <summary>Sizes tx for a w x h image centred on its position.</summary>
	public static void imgScaled(GUITexture tx, float w, float h) {
		tx.pixelInset = new Rect(-w/2, -h/2, w, h);
	}
	/// <summary>Places tx at pixel (x, y) of the image of bs, counted from its top left.</summary>
	public static void putTx(GUITexture tx, GUITexture bs, float x, float y) {
		tx.transform.position = new Vector3(bs.transform.position.x, bs.transform.position.y, tx.transform.position.z);
		Rect inset = tx.pixelInset;
		inset.x = bs.pixelInset.x + x;
		inset.y = bs.pixelInset.y + bs.pixelInset.height - y - inset.height;
		tx.pixelInset = inset;
	}
}
