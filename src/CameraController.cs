/*
 * Runs the race HUD, the timer and the result flow, and places the chase camera each frame. The
 * static State is 0 during the stage intro and becomes 1 after Start's 1.5-second wait. initFail
 * sets it to 2 on a time-out or a destroyed ship, and PlayerController sets it to 3 after the
 * final lap. Update advances the timer, handles a lost life through LoseLife and records a clear
 * through regNewRec, then waits for Accel to leave the scene. LateUpdate follows
 * PlayerController.target with a yaw offset driven by steering.
 */
using UnityEngine;
using System.Collections;
using System;

public class CameraController : MonoBehaviour {
	public GUIText	txtSpeed, txtTime, txtLimit;
	public GUITexture	txPw, txPw2;
	public float	camrr;
	public Component	Game;
	public float	ElapsedTime;
	public GUIText	txtLap, txtMes, txtGpw;
	public float	limitTime;
	[NonSerialized]
	public static int	State;
	public int	Cleared;
	[NonSerialized]
	public static int	DeathState, AccelLocked;
	private bool waitedFlag;
	public float	DeathTime;
	public int	TimedOut;
	public virtual void setTexPos (GUIText item, float x, float y) {
		{
			Vector3  posX = (item).transform.position;
			posX.x = x;
			(item).transform.position = posX;
		}
		{
			Vector3  posY = (item).transform.position;
			posY.y = y;
			(item).transform.position = posY;
		}
	}
	public virtual void setTexPos (GUITexture item, float x, float y) {
		{
			Vector3  posX = (item).transform.position;
			posX.x = x;
			(item).transform.position = posX;
		}
		{
			Vector3  posY = (item).transform.position;
			posY.y = y;
			(item).transform.position = posY;
		}
	}
	public virtual IEnumerator Start() {
		int i = 0;
		setTexPos(txPw, 0.8f, 0.9f);
		setTexPos(txPw2, 0.8f, 0.9f);
		{
			Vector3 gaugePos = txPw2.transform.position;
			gaugePos.z = -1;
			txPw2.transform.position = gaugePos;
		}
		setTexPos(txtGpw, 0.95f, 0.961f);
		setTexPos(txtLap, 0.78f, 0.12f);
		setTexPos(txtLimit, 0.02f, 0.93f);
		setTexPos(txtMes, 0.5f, 0.5f);
		setTexPos(txtSpeed, 0.05f, 0.12f);
		setTexPos(txtTime, 0.02f, 0.98f);
		Game = gameObject.GetComponent( typeof( GameMain ) );
		camrr = 0;
		ElapsedTime = 0;
		limitTime = GameMain.limitTimes[GameMain.CurrentLevel];
		i = (int)(limitTime);
		// The limit is cut to whole seconds and then passed in hundredths, e.g. 90.7 becomes 9000.
		txtLimit.text = ((GameMain)Game).int2time( i*100 );
		txtGpw.text = "" + GameMain.PlayerLives;
		Cleared = 0;
		DeathState = 0;
		AccelLocked = 0;
		State = 0;
		txtMes.text = ("STAGE "+(1+GameMain.CurrentLevel));
		yield return new WaitForSeconds(1.5f);
		State = 1;
		txtMes.text = "";
		TimedOut = 0;
		((GameMain)Game).sndShot( 18+GameMain.PlayerNumber );
	}
	public virtual void Update() {
		int i = 0;
		// A pause while racing skips the whole update, so the timer stops.
		if((State == 1) && (GameMain.isPause == 1)) {
			txtMes.text = "PAUSE";
		}
		else {
			i = (int)(PlayerController.Speed*100);
			if(i < 0) i = 0;
			txtSpeed.text = ((GameMain)Game).spcStr( i, 3 );
			if(State == 1) {
				ElapsedTime += Time.deltaTime;
				i = (int)(ElapsedTime*100);
				txtTime.text = ((GameMain)Game).int2time( i );
				if(ElapsedTime >= limitTime) {
					ElapsedTime = limitTime;
					initFail();
					TimedOut = 1;
				}
			}
			txtLap.text = "" + PlayerController.Lap + "/" + PlayerController.maxLp;
			{
				// Full power of 30 gives a 100-pixel gauge.
				float  gaugeWidth = ((State == 2 ? 0 : PlayerController.Power*100/30));
				{
					Rect gaugeInset = txPw.pixelInset;
					gaugeInset.width = (gaugeWidth);
					txPw.pixelInset = gaugeInset;
				}
			}
			// TimedOut is set just above, so a time-out shows its own text in the same frame.
			// LoseLife sets DeathState to 2 or 3 before its first yield, so it starts only once.
			if((DeathState == 1) || (DeathState == 3)) {
				txtMes.text = (TimedOut == 0 ? "FAILED" : "TIME OVER");
				if(DeathState == 1) StartCoroutine(LoseLife());
			}
			// DeathTime -1 marks the failure sound, played one second after the failure, as done.
			if((State == 2) && (((Time.time - DeathTime) > 1) && (DeathTime != -1))) {
				((GameMain)Game).sndShot( 6+GameMain.PlayerNumber );
				DeathTime = -1;
			}
			if(State == 3) {
				if(Cleared == 0) {
					Cleared = 1;
					if(GameMain.CurrentLevel % GameMain.LevelCount >= GameMain.LevelMedals[-1+GameMain.PlayerNumber] && GameMain.CurrentLevel % GameMain.LevelCount != -1+GameMain.LevelCount) GameMain.LevelMedals[-1+GameMain.PlayerNumber] = GameMain.CurrentLevel + 1;
					// Every third stage copies its AltLevels entry into ProgressRecords, which
					// unlocks an album slot. For player 2 on CurrentLevel 5, that index is 4 + 1 =
					// 5.
					if(GameMain.CurrentLevel % 3 == 2) {
						i = (GameMain.PlayerNumber-1)*4 + (GameMain.CurrentLevel-1)/3;
						GameMain.ProgressRecords[i] = GameMain.AltLevels[i];
					}
					// regNewRec writes HighScores before its first yield, so saveConf already
					// stores the new record.
					StartCoroutine(regNewRec());
					((GameMain)Game).saveConf();
				}
				if(!waitedFlag) txtMes.text = "CLEAR";
			}
			if(State == 2 || State == 3) {
				if(!Input.GetButton( "Accel" )) AccelLocked = 0;
				if(Input.GetButtonDown( "Accel" ) && (AccelLocked == 0)) {
					if(State == 2) {
						if(GameMain.PlayerLives == 0) Application.LoadLevel("tit");
						else Application.LoadLevel(Application.loadedLevelName);
					}
					else if(State == 3) {
						Application.LoadLevel("ev11");
					}
				}
			}
		}
	}
	public virtual IEnumerator regNewRec() {
		int s = (int)(ElapsedTime*100);
		// Records sit in one LevelCount-long block per player. -1 means no record yet, and a lower
		// time replaces the old one.
		var a = GameMain.CurrentLevel + GameMain.LevelCount * (-1 + GameMain.PlayerNumber);
		if (GameMain.HighScores[a] == -1 || GameMain.HighScores[a] > s) {
			waitedFlag = true;
			GameMain.HighScores[a] = s;
			txtMes.text = "NEW RECORD!";
			((GameMain)Game).sndShot( 15+GameMain.PlayerNumber );
			yield return new WaitForSeconds( 2 );
			waitedFlag = false;
		}
		else ((GameMain)Game).sndShot( 12+GameMain.PlayerNumber );
	}
	public virtual void initFail() {
		State = 2;
		AccelLocked = 1;
		DeathState = 1;
		DeathTime = Time.time;
	}
	public virtual IEnumerator LoseLife() {
		GameMain.PlayerLives--;
		if(GameMain.PlayerLives <= 0) {
			GameMain.PlayerLives = 0;
			txtGpw.text = "" + GameMain.PlayerLives;
			DeathState = 2;
			((GameMain)Game).stopMus();
			yield return new WaitForSeconds(2);
			txtMes.text = "GAME OVER";
		}
		else {
			DeathState = 3;
		}
	}
	public virtual void LateUpdate() {
		// The camera stops following once a result is reached.
		if((State == 2) || (State == 3)) return;
		if(Mathf.Abs( GameMain.axisX() ) > 0.5f) camrr += GameMain.axisX2()*Time.deltaTime*10;
		// camrr eases back to 0 from either side at 8 degrees per second.
		if(camrr > 0) {
			camrr -= Time.deltaTime*8;
			if(camrr < 0) camrr = 0;
		}
		if(camrr < 0) {
			camrr += Time.deltaTime*8;
			if(camrr > 0) camrr = 0;
		}
		transform.position = PlayerController.target.position;
		transform.rotation = PlayerController.target.rotation;
		{
			Vector3 angles = transform.rotation.eulerAngles;
			// Clears the roll so the camera stays level.
			Quaternion flatRotation = Quaternion.Euler(angles.x, angles.y, 0);
			transform.rotation = flatRotation;
		}
		// Pitches down 20 degrees and yaws by camrr, then moves back 5 units and up 1.7 in the
		// camera's own axes.
		transform.Rotate(20f, camrr, 0f);
		transform.Translate(0f, 1.7f, -5f);
	}
}
