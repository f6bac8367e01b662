/*
 * Places the ending camera after the player has moved each frame, by scene number. Scene 1 follows
 * behind and above the player until the end time. Scene 2 orbits as CameraRotX grows 20 degrees
 * per second, then slowly turns in place. Scene 3 takes one fixed position.
 */
using UnityEngine;

public class endcamCtrl : MonoBehaviour {
	public float CameraRotX=0;
	public int CameraRotY=0;
	public int CameraRotZ=0;
	public int MoveRotX=0;
	public int  MoveRotY=0;
	public int  MoveRotZ=0;
	public int MoveState=0;

	public float wrapValue(float r) {
		   return r % 360;
		  }
	
	void Start () {
		CameraRotX=100;
		CameraRotY=200;
		CameraRotZ=300;
		MoveState=0;
	}
	
	void LateUpdate () {
		switch(GameMain.PlayerNumber){
			case 1:
			if (Time.timeSinceLevelLoad < endCtrl.endTi[GameMain.PlayerNumber-1]){
				transform.position = endCtrl.target.position;
				transform.rotation = endCtrl.target.rotation;
				transform.Rotate(20,0,0);
				transform.Translate(0,1.7f,-5);
			}
			break;
			
			case 2:
			if (Time.timeSinceLevelLoad < endCtrl.endTi[GameMain.PlayerNumber-1]){
				CameraRotX += 20*Time.deltaTime;
				transform.position = endCtrl.target.position;
				transform.rotation = endCtrl.target.rotation;
				transform.Rotate(10,CameraRotX,0);
				transform.Translate(0,2,-7);
			}else{transform.Rotate(-1*Time.deltaTime,5*Time.deltaTime,0);}	//クリア時注視（プレイヤの回転値は自動で取得してしまう）
			break;
			case 3:
			// MoveState makes this placement run only on the first frame, so the camera then stays
			// still while the player moves.
			if(MoveState==0){
				MoveState=1;
				transform.position = endCtrl.target.position;
				transform.rotation = endCtrl.target.rotation;
				transform.Rotate(20,0,0);
				transform.Translate(0,1.7f,-8);
			}
			break;
		}
	}
}
