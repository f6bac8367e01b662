/*
 * Builds a grid of album slots from saved progress and lets the stick move a highlight over the
 * selectable ones. Start unlocks each of the first SlotCount-1 slots whose GameMain.AltLevels
 * entry equals its GameMain.ProgressRecords entry. It keeps one of the slot's two scene objects
 * and lays the slots out four to a row. The last slot is the back entry and is always selectable.
 * nextAlbtn moves Cursor past locked slots, and Update places a cursor texture and opens the
 * chosen scene or "tit".
 */
using UnityEngine;

public class AlbumController : MonoBehaviour {
	public GUIText	txtBack;
	public GUITexture	txCur1, txCur2;
	public int SlotCount = 13;
	public GUITexture[]	SlotTextures;
	public  int[]	aflg;
	public  int StickLocked, AccelLocked, Cursor;
	public virtual void Start() {
		int i = 0;
		string txName = null;
		SlotTextures = new GUITexture[SlotCount];
		aflg = new int[SlotCount];
		// The back entry stays at 1, so nextAlbtn's skip loop always has a slot to stop on.
		aflg[-1+SlotCount] = 1;
		for(i = 0; i < -1+SlotCount; i++) {
			if(GameMain.AltLevels[i] == GameMain.ProgressRecords[i]) {
				aflg[i] = 1;
				txName = ("ev"+(i+1));
				SlotTextures[i] = GameObject.Find(txName).guiTexture;
				GameObject.Destroy( GameObject.Find("eb"+(i+1)) );
			}
			else {
				aflg[i] = 0;
				txName = ("eb"+(i+1));
				SlotTextures[i] = GameObject.Find(txName).guiTexture;
				GameObject.Destroy( GameObject.Find("ev"+(i+1)) );
			}
			GameMain.imgScaled(SlotTextures[i],135,135);
			{
				Vector3 slotPosX = SlotTextures[i].transform.position;
				// Four columns: slot 5 gets x = 0.155 + 1*0.23 = 0.385 and y = 0.76 - 1*0.26 =
				// 0.50.
				slotPosX.x = 0.155f+(i%4)*0.23f;
				SlotTextures[i].transform.position = slotPosX;
			}
			{
				Vector3 slotPosY = SlotTextures[i].transform.position;
				slotPosY.y = 0.76f-(i/4)*0.26f;
				SlotTextures[i].transform.position = slotPosY;
			}
		}
		GameMain.imgScaled(txCur1,135,135);
		// AccelLocked stays 1 until a frame with no new Accel or Brake press, so a press carried
		// into this scene does not select.
		AccelLocked = 1;
		StickLocked = 0;
		Cursor = GameMain.alev;
		// A zero step with forward skipping moves a restored cursor off a locked slot.
		nextAlbtn(0, 1);
	}
	public virtual void nextAlbtn(int x, int xx) {
		// From the back slot, moving back reaches the slot before it and moving forward wraps to
		// 0. Elsewhere any step past either end lands on the back slot, e.g. 9 + 4 = 13 becomes
		// 12.
		if(Cursor == -1+SlotCount) {
			if(xx < 0) Cursor--;
			else if(xx > 0) Cursor = 0;
		}
		else {
			Cursor += x;
			if(Cursor < 0) Cursor = -1+SlotCount;
			if(Cursor > -2+SlotCount) Cursor = -1+SlotCount;
		}
		while(aflg[Cursor] == 0) {
			Cursor += xx;
			if(Cursor == -1) Cursor = -1+SlotCount;
			if(Cursor == SlotCount) Cursor = 0;
		}
	}
	public virtual void Update() {
		{
			float stickX = GameMain.axisX();
			{
				float stickY = GameMain.axisY();
				// StickLocked allows one move per tilt and clears only when both axes are back
				// inside 0.5.
				if((Mathf.Abs( stickX ) < 0.5f) && (Mathf.Abs( stickY ) < 0.5f)) StickLocked = 0;
				if(!Input.GetButtonDown( "Accel" ) && !Input.GetButtonDown( "Brake" )) AccelLocked = 0;
				if((stickX < -0.5f) && (StickLocked == 0)) {
					StickLocked = 1;
					nextAlbtn(-1, -1);
				}
				if((stickX > 0.5f) && (StickLocked == 0)) {
					StickLocked = 1;
					nextAlbtn(1, 1);
				}
				if((stickY > 0.5f) && ((StickLocked == 0) && (Cursor > 3))) {
					StickLocked = 1;
					nextAlbtn(-4, -1);
				}
				if((stickY < -0.5f) && ((StickLocked == 0) && (Cursor != 12))) {
					StickLocked = 1;
					nextAlbtn(4, 1);
				}
			}
		}
		if(Cursor == -1+SlotCount) {
			{
				Color cur1Color = txCur1.color;
				cur1Color.a = 0;
				txCur1.color = cur1Color;
			}
			{
				Color cur2Color = txCur2.color;
				cur2Color.a = 0.5f;
				txCur2.color = cur2Color;
			}
			{
				Vector3 cur2PosX = txCur2.transform.position;
				cur2PosX.x = txtBack.transform.position.x;
				txCur2.transform.position = cur2PosX;
			}
			{
				Vector3 cur2PosY = txCur2.transform.position;
				cur2PosY.y = txtBack.transform.position.y;
				txCur2.transform.position = cur2PosY;
			}
		}
		else {
			{
				Color cur1Color = txCur1.color;
				cur1Color.a = 0.5f;
				txCur1.color = cur1Color;
			}
			{
				Color cur2Color = txCur2.color;
				cur2Color.a = 0;
				txCur2.color = cur2Color;
			}
			{
				Vector3 cur1PosX = txCur1.transform.position;
				cur1PosX.x = SlotTextures[Cursor].transform.position.x;
				txCur1.transform.position = cur1PosX;
			}
			{
				Vector3 cur1PosY = txCur1.transform.position;
				cur1PosY.y = SlotTextures[Cursor].transform.position.y;
				txCur1.transform.position = cur1PosY;
			}
		}
		if(Input.GetButtonDown( "Accel" ) && (AccelLocked == 0)) {
			if(Cursor == -1+SlotCount) {
				Application.LoadLevel("tit");
			}
			else {
				{
					GameMain.IsAllUnlocked = 1;
					GameMain.alev = Cursor;
				}
				// The scene name encodes row and column, e.g. Cursor 6 loads "ev23".
				Application.LoadLevel("ev"+(1+Cursor/4)+(1+Cursor%4));
			}
		}
		else if(Input.GetButtonDown( "Brake" ) && (AccelLocked == 0)) {
			Application.LoadLevel("tit");
		}
	}
}
