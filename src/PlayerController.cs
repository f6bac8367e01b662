/*
 * Drives the player ship: steering, speed, gravity, lap checkpoints, track triggers and the power
 * that ends the run at zero. Only the object named for the chosen PlayerNumber is kept by Start.
 * It publishes its transform and race values in static fields that CameraController reads for the
 * HUD and camera. Update does nothing during the intro or a pause, and most handlers act only in
 * State 1.
 */
using UnityEngine;
using System;

public class PlayerController : MonoBehaviour {
	public float	VerticalVelocity;
	public float	StartX, StartZ;
	[NonSerialized]
	public static Transform	target;
	[NonSerialized]
	public static float	Speed;
	public GameObject	CamObject;
	public int	isDash;
	[NonSerialized]
	public static int	Lap;
	[NonSerialized]
	public static int	nextLp;
	[NonSerialized]
	public static int	maxLp;
	public AudioClip	sndRun;
	[NonSerialized]
	public static float	Power;
	[NonSerialized]
	public static float	maxPw;
	public float	ImpactTimer;
	public float	maxSp;
	public float	dashSp;
	public float	Acceleration;
	public CharacterController	MoveController;
	public float Recoil;
	public virtual void Start() {
		if(gameObject.name != ("nlship"+GameMain.PlayerNumber)) GameObject.Destroy( GameObject.Find(gameObject.name) );
		else {
			target = transform;
			CamObject = GameObject.Find( "cam" );
			MoveController = (CharacterController)gameObject.GetComponent( typeof( CharacterController ) );
			Speed = 0;
			VerticalVelocity = 0;
			StartX = target.position.x;
			StartZ = target.position.z;
			isDash = 0;
			maxSp = GameMain.maxSp[GameMain.PlayerNumber-1];
			dashSp = GameMain.dashSp[GameMain.PlayerNumber-1];
			Acceleration = GameMain.Accelerations[GameMain.PlayerNumber-1];
			Power = 30;
			maxPw = Power;
			ImpactTimer = 0;
			Lap = 1;
			nextLp = 1;
			maxLp = 3;
		}
	}
	public virtual void Update() {
		if((CameraController.State == 0) || ((CameraController.State == 1) && (GameMain.isPause == 1))) return;
		Vector3 v = Vector3.zero;
		// Turn rate in degrees per second is 120 while braking and 80 while accelerating.
		int uv = 100;
		if(Input.GetButton( "Brake" )) uv = 120;
		else if(Input.GetButton( "Accel" )) uv = 80;
		if(Mathf.Abs( GameMain.axisX() ) > 0.5f) {
			{
				Vector3 angles = transform.eulerAngles;
				angles.y += GameMain.axisX2()*Time.deltaTime*uv;
				transform.eulerAngles = angles;
			}
		}
		int accellf = 0;
		float audioFq;
		// Only one branch changes Speed each frame. After a result, Speed decays to 0, and braking
		// can push it below 0 to reverse. Accel is ignored during a dash, and a dash sheds 0.5 per
		// second until it is back at maxSp.
		if((CameraController.State == 2) || (CameraController.State == 3)) {
			Speed -= Acceleration*1.5f*Time.deltaTime;
			if(Speed < 0) Speed = 0;
		}
		else if(Input.GetButton( "Brake" ) && (CameraController.State == 1)) {
			Speed -= Acceleration*1.5f*Time.deltaTime;
		}
		else if(Input.GetButton( "Accel" ) && (isDash == 0) && (CameraController.State == 1)) {
			Speed += Acceleration*Time.deltaTime;
			accellf = 1;
		}
		else if(isDash == 1) {
			accellf = 1;
			Speed -= 0.5f*Time.deltaTime;
			if(Speed <= maxSp) isDash = 0;
		}
		else if(Speed > 0) {
			Speed -= 0.1f*Time.deltaTime;
			if(Speed < 0) Speed = 0;
		}
		else {
			Speed += 0.1f*Time.deltaTime;
			if(Speed > 0) Speed = 0;
		}
		if(Speed < -maxSp) Speed = -maxSp;
		// Speed stays within ±maxSp, except that a dash may stay above maxSp.
		if((Speed > maxSp) && (isDash == 0)) Speed = maxSp;
		if(accellf == 1) {
			// Accelerating raises the engine pitch, e.g. Speed 2 gives 16 instead of 14.
			audioFq = 10 + Mathf.Abs( Speed*3 );
			sndEngine(audioFq);
		}
		else {
			audioFq = 10 + Mathf.Abs( Speed*2 );
			sndEngine(audioFq);
		}
		VerticalVelocity -= Time.deltaTime*1f;
		v += transform.forward*Speed + transform.up*VerticalVelocity*2;
		// Dividing by 0.016 makes Speed a distance per 60 Hz frame, e.g. Speed 1 covers 62.5 units
		// per second.
		MoveController.Move( v*Time.deltaTime/0.016f );
		// Snapping to y = 0 below 0.2 lets the dmg trigger's exact y == 0 test pass.
		if(target.position.y < 0.2f) {
			VerticalVelocity = 0;
			{
				Vector3 groundPos = target.position;
				groundPos.y = 0;
				target.position = groundPos;
			}
		}
		if(ImpactTimer > 0) {
			ImpactTimer -= Time.deltaTime*0.3f;
			if(ImpactTimer < 0) ImpactTimer = 0;
		}
	}
	public virtual void OnControllerColliderHit(ControllerColliderHit hit) {
		string hitTag = hit.gameObject.tag;
		if(hitTag == "wall") {
			if(CameraController.State != 1) return;
			snd(1);
			// Wall contact drains 8 power and 3 speed per second of contact.
			damage(8*Time.deltaTime);
			if(Speed > 0) {
				Speed -= 3*Time.deltaTime;
				if(Speed < 0) Speed = 0;
			}
			else if(Speed < 0) {
				Speed += 3*Time.deltaTime;
				if(Speed > 0) Speed = 0;
			}
		}
		else if(hitTag == "roof") {
			VerticalVelocity = 0;
		}
	}
	public virtual void OnTriggerEnter(Collider hit) {
		if(CameraController.State != 1) return;
		string hitTag = hit.collider.gameObject.tag;
		if(hitTag == "lap") {
			if(hit.name == ("lap"+nextLp)) {
				nextLp++;
				// Checkpoints lap1 to lap3 must be crossed in order. The third one ends a lap, and
				// ending lap maxLp sets State 3 with Accel locked.
				if(nextLp == 4) {
					nextLp = 1;
					if(Lap == maxLp) {
						CameraController.AccelLocked = 1;
						CameraController.State = 3;
					}
					else {
						Lap++;
						sndShot(10);
					}
				}
			}
		}
		else if(hitTag == "jmp") {
			// VerticalVelocity 0.5 falls by 1 per second, so the jump peaks after half a second.
			VerticalVelocity = 0.5f;
			sndShot(3);
		}
		else if(hitTag == "dash") {
			Speed = dashSp;
			isDash = 1;
			sndShot(4);
		}
		else if(hitTag == "dmg") {
			if(target.position.y == 0) {
				damage(Power);
				Speed = 0;
			}
		}
		else if(hitTag == "sdmg") {
			if(target.position.y < 1) {
				damage(Power);
				Speed = 0;
			}
		}
		else if(hitTag == "warp") {
			sndShot(6);
			// The ship moves to the object named after this trigger plus "o", if such an object
			// exists.
			GameObject dest = GameObject.Find(hit.collider.gameObject.name + "o");
			if(dest) target.position = dest.transform.position;
		}
	}
	public virtual void OnTriggerStay(Collider hit) {
		string hitTag = hit.collider.gameObject.tag;
		if(hitTag == "pwr") {
			// Refills 30 power per second, so an empty gauge fills in one second, in any State.
			Power += 1 * Time.deltaTime * 30;
			sndShot(5);
			if(Power > 30) Power = 30;
		}
	}
	public virtual void sndEngine(float fq) {
		audio.clip = sndRun;
		// SoundVolume is parsed as a float and divided by 10, e.g. "7" gives 0.7.
		audio.volume = UnityScript.Lang.UnityBuiltins.parseFloat( GameMain.SoundVolume ) / 10;
		audio.pitch = fq;
		audio.Play();
	}
	public virtual void snd(int a) {
		((GameMain)CamObject.GetComponent( typeof( GameMain ) )).PlaySound(a);
	}
	public virtual void sndShot(int a) {
		((GameMain)CamObject.GetComponent( typeof( GameMain ) )).sndShot(a);
	}
	public virtual void damage(float dmg) {
		if(CameraController.State != 1) return;
		Power -= dmg;
		if(Power <= 0) {
			Power = 0;
			CameraController.DeathState = 1;
			((CameraController)CamObject.GetComponent( typeof( CameraController ) )).initFail();
			ParticleEmitter found = GameObject.Find("psFireworks").particleEmitter;
			found.transform.position = transform.position;
			found.emit = true;
			sndShot(2);
			GameObject.Destroy( GameObject.Find( "shadow"+GameMain.PlayerNumber ) );
			GameObject.Destroy( gameObject );
		}
	}
}
