/*
 * Moves one of the spawned points in the third ending. While endCtrl.Phase3State is 0, it spins,
 * jitters on the ground plane and is held inside a box around endCtrl.OriginX/OriginZ. Once the
 * state changes, it jumps to a random height each frame and drifts sideways by StrafeDirection.
 */
using UnityEngine;

public class end3pnt : MonoBehaviour {
	public float SpreadX = 10;
	public float SpreadY = 10;
	public float SpreadZ = 10;
	public int StrafeDirection;

	void Update () {
		Vector3 pos;
		if(endCtrl.Phase3State==0){
			transform.Rotate(0,60*Time.deltaTime,0);
			// Random.Range with int arguments excludes the upper bound, so this yields -1, 0 or 1.
			transform.Translate(Random.Range(-1,2)*Time.deltaTime,0,Random.Range(-1,2)*Time.deltaTime);
			// Random.Range(0,2) gives 0 or 1, so this is -5 or 5 units per second. It is re-picked
			// every frame in phase 0, so the last pick before the switch fixes the drift.
			StrafeDirection=(Random.Range(0,2)*2-1)*5;
			//左右チェック
			if(transform.position.x < (endCtrl.OriginX-SpreadX/2)){
				pos=transform.position;
				pos.x=endCtrl.OriginX-SpreadX/2;
				transform.position=pos;
			}else if(transform.position.x > (endCtrl.OriginX+SpreadX/2)){
				pos=transform.position;
				pos.x=endCtrl.OriginX+SpreadX/2;
				transform.position=pos;
			}
			//奥行チェック
			if(transform.position.z < (endCtrl.OriginZ-SpreadZ)){
				pos=transform.position;
				pos.z=endCtrl.OriginZ-SpreadZ;
				transform.position=pos;
			}else if(transform.position.z > (endCtrl.OriginZ+SpreadZ*10)){
				pos=transform.position;
				pos.z=endCtrl.OriginZ+SpreadZ*10;
				transform.position=pos;
			}
		}else{
			pos=transform.position;
			pos.y=Random.Range(0.0f,3.0f);
			transform.position=pos;
			pos=transform.position;
			pos.x=transform.position.x+StrafeDirection*Time.deltaTime;
			transform.position=pos;
		}
	}
}
