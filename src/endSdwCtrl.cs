/*
 * Keeps a shadow under the player: each shadow object except the one named for the current scene
 * number deletes itself. The survivor copies the player's x, z and rotation after movement, at a
 * fixed height of -0.9.
 */
using UnityEngine;

public class endSdwCtrl : MonoBehaviour {
	void Start () {
		if(name != "shadow"+GameMain.PlayerNumber){
			Destroy(GameObject.Find(name));
		}
	}

void LateUpdate () {
		//自分のx軸の座標を取得
        float g = endCtrl.target.position.x;
        //影のx軸の座標に代入
        Vector3 pos = transform.position;
        pos.x = g;
        transform.position = pos;

        //自分のz軸の座標を取得
        g = endCtrl.target.position.z;
        //影のz軸に座標を代入
        pos = transform.position;
        pos.z = g;
        transform.position = pos;

        //影のy軸に-0.9の座標を代入
        g = -0.9f;
        pos = transform.position;
        pos.y = g;
        transform.position = pos;

        //影の回転角を取得した回転角へ変更
        transform.rotation = endCtrl.target.rotation;

    }
}
