/*
 * Drives the player character in an ending scene, choosing one of three behaviours from the scene
 * number parsed out of the loaded level name. Start caches the transform in the static target,
 * hides the img overlays and, for scenes 2 and 3, spawns balls or points. Scene 3 also records the
 * origin and resets Phase3State. Update moves the character per scene until
 * Time.timeSinceLevelLoad passes that scene's endTi, then plays a clear motion; five seconds later
 * it shows THE END and waits for Accel. FadeIn and FadeOut share ImageTarget and imgA to fade one
 * overlay at a time.
 */
using UnityEngine;

public class endCtrl : MonoBehaviour {
	[System.NonSerialized]
static public Transform target;  //target.position,rotationでプレイヤーの位置、回転を取得できます
	public float maxSp; //ドリルの最高速度
	public CharacterController CharacterBody;
	public GUITexture[] txImg;
	public float imgA;
	public int ImageTarget;
	public int ImageCount=5;
	public GUIText txtMes;
 //ステージ２専用
	public int BallCount = 20;
	public Transform[] Balls;
	public float[] TargetX;
	public float[] TargetY;
	public float[] TargetZ;
	public float []VelocityX;
	public float []VelocityY;
	public float []VelocityZ;
	public float SpreadX = 10;
	public float SpreadY = 10;
	public float SpreadZ = 10;	
	public float VerticalSpeed;
	public float LateralSpeed;
	public float ForwardSpeed;
 //ステージ３専用
	public int PointCount=30;
	[System.NonSerialized]
    static public float OriginX = 0;
	[System.NonSerialized]
    static public float OriginY = 0;
	[System.NonSerialized]
    static public float OriginZ = 0;
	public float SpinSpeed;	//落下の回転加速度
	[System.NonSerialized]
static public int Phase3State = 0;	//落下移動したかの判断
 //共用
	[System.NonSerialized]
	static public float[] endTi={58.0f,58.0f,48.0f};

	void Start () {
		target = transform;
		// Reads the character at index 3 of the level name as the scene number; a non-digit there
		// makes int.Parse throw.
		GameMain.PlayerNumber = int.Parse(Application.loadedLevelName.Substring(3,1));

		maxSp = GameMain.maxSp[GameMain.PlayerNumber-1];	//maxSpへ値を反映

		CharacterBody=(CharacterController)GetComponent(typeof(CharacterController));
		txImg = new GUITexture[ImageCount];
		//イメージ
		for(int i=0;i<ImageCount;i++){
			string gn="img"+(i+1);
			txImg[i]=GameObject.Find(gn).guiTexture;
			int ia=0;
			//透過
			Color c = txImg[i].color;
			// ia is 0, so every overlay starts fully transparent until FadeIn raises it.
			c.a = ia;
			txImg[i].color = c;
		}
		ImageTarget=0;

		txtMes.text = "";

		GameObject bbb=null;
		switch (GameMain.PlayerNumber){
			case 2: {
				bbb=GameObject.Find("bal");
				// All seven arrays are sized BallCount and are indexed in parallel by Update.
				Balls=new Transform[BallCount];
				TargetX=new float[BallCount];
				TargetY=new float[BallCount];
				TargetZ=new float[BallCount];
				VelocityX=new float[BallCount];
				VelocityY=new float[BallCount];
				VelocityZ=new float[BallCount];
				for (int i = 0; i< BallCount;i++){
					Balls[i]=Instantiate(bbb.transform, transform.position, transform.rotation)as Transform;
					Balls[i].Rotate(Random.Range(0,359),Random.Range(0,359),Random.Range(0,359));
					// Translate after Rotate works in the ball's own rotated axes, so the offset
					// direction is random.
					Balls[i].Translate(Random.Range(-SpreadX,SpreadX),Random.Range(-SpreadY,SpreadY),Random.Range(-SpreadZ,SpreadZ));
					// Targets are compared with world positions in Update, so they lie within the
					// spread around the world origin, not around the player.
					TargetX[i]=Random.Range(-SpreadX,SpreadX);
					TargetY[i]=Random.Range(-SpreadY,SpreadY);
					TargetZ[i]=Random.Range(-SpreadZ,SpreadZ);
					VelocityX[i]=0;
					VelocityY[i]=0;
					VelocityZ[i]=0;
				}
				break;
			}
			case 3:{
				endCtrl.Phase3State=0;
				LateralSpeed=0;
				VerticalSpeed=0;
				ForwardSpeed=0;
				// Captured once; the clamps below and in end3pnt keep everything inside this box.
				OriginX = target.position.x;
				OriginZ = target.position.z;
				// These override the inspector values, so the player stays within ±2.5 in x and ±2
				// in z.
				SpreadX = 5;
				SpreadZ = 2;
				bbb=GameObject.Find("pnt");
				for (int i = 0; i< PointCount;i++){
					Transform b3=Instantiate(bbb.transform, transform.position, transform.rotation)as Transform;
					// Offsets are in the player's local axes: x within ±5, z from -2 to 20.
					b3.Translate(Random.Range(-SpreadX,SpreadX),0,Random.Range(-SpreadZ,SpreadZ*10));
					b3.Rotate(0,Random.Range(0, 359),0);
				}
				break;
			}
		}
	}

	void Update () {
		Vector3 dir=Vector3.zero;	//dirは単に新しいVector3に名前を付けたものです（初期化）
//move
		const float a=1.5f;
		const float ap=1.5f;
		float sx=0.0f,sy=0.0f,sz=0.0f;	//floatの初期化は、変数名＝0.0f（または0.0）で行います
		int i=0;
		float tim=Time.timeSinceLevelLoad;

		switch (GameMain.PlayerNumber){
			case 1: {
				dir=Vector3.zero;	// (0,0,0)を代入
				dir+=transform.forward*0.4f/0.016f*Time.deltaTime;	//前方にScale.x*0.4f/0.016f（≒25）のスピードで移動
				if(tim > endTi[GameMain.PlayerNumber-1]) dir+=transform.up*2*Time.deltaTime;	//クリア時の上昇
				CharacterBody.Move(dir);
				break;
			}
			case 2: {
				if(tim > endTi[GameMain.PlayerNumber-1]){	//クリア　上昇
					Vector3 pos = transform.position;
					pos.y = transform.position.y+3*Time.deltaTime;
					transform.position = pos;
					// target is this object's own transform, set in Start.
					target.Rotate(0,360*Time.deltaTime,0);	//プレイヤキャラが上昇回転
				}else{
					target.Rotate(0,50*Time.deltaTime,0);	//プレイヤキャラが待機回転
				}

				for(i=0;i< BallCount;i++){
					sx=Balls[i].transform.position.x;
					sy=Balls[i].transform.position.y;
					sz=Balls[i].transform.position.z;
				
				// After the end time this raises every ball's Y velocity each frame, so the balls
				// float up with the character.
				if(tim > endTi[GameMain.PlayerNumber-1])VelocityY[i]=VelocityY[i]+Time.deltaTime*2;	//クリア　浮遊

				// Each ball has a 1 in 32 chance per frame of picking a new target.
				if(Random.Range(0,32)==0){
					TargetX[i]=Random.Range(-SpreadX,SpreadX);
					TargetY[i]=Random.Range(-SpreadY,SpreadY);
					TargetZ[i]=Random.Range(-SpreadZ,SpreadZ);
				}
				
					// Each axis accelerates toward its target only while under the cap, so balls
					// overshoot and swing back, giving a drifting motion.
					if(sx > TargetX[i] && VelocityX[i] > -a) VelocityX[i]=VelocityX[i]-ap*Time.deltaTime;
					if(sx < TargetX[i] && VelocityX[i] < a) VelocityX[i]=VelocityX[i]+ap*Time.deltaTime;
					if(sy > TargetY[i] && VelocityY[i] > -a) VelocityY[i]=VelocityY[i]-ap*Time.deltaTime;
					if(sy < TargetY[i] && VelocityY[i] < a) VelocityY[i]=VelocityY[i]+ap*Time.deltaTime;
					if(sz > TargetZ[i] && VelocityZ[i] > -a) VelocityZ[i]=VelocityZ[i]-ap*Time.deltaTime;
					if(sz < TargetZ[i] && VelocityZ[i] < a) VelocityZ[i]=VelocityZ[i]+ap*Time.deltaTime;
				
					Balls[i].Rotate(90*Time.deltaTime,90*Time.deltaTime,90*Time.deltaTime);
				
					sx=sx+VelocityX[i]*Time.deltaTime;
					sy=sy+VelocityY[i]*Time.deltaTime;
					sz=sz+VelocityZ[i]*Time.deltaTime;
					Vector3 bp = Balls[i].transform.position;
					bp.x=sx;
					bp.y=sy;
					bp.z=sz;
					Balls[i].transform.position=bp;
				}					
				break;
			}
			case 3: {
				Vector3 pos;
				// This eases the yaw back to 0 by the shorter way at 80 degrees per second: angles
				// above 180 increase until they wrap to 0, and angles up to 180 decrease to 0.
				if(endCtrl.Phase3State==1){
					if(target.transform.eulerAngles.y > 180){
						Vector3 rot = target.transform.eulerAngles;
						rot.y+=80*Time.deltaTime;
						if(rot.y > 360) rot.y=0;
						target.transform.eulerAngles = rot;
					}
					if(target.transform.eulerAngles.y > 0){
						if(target.transform.eulerAngles.y <= 180) {
							Vector3 rot = target.transform.eulerAngles;
							rot.y-=80*Time.deltaTime;
							if(rot.y < 0) rot.y=0;
							target.transform.eulerAngles = rot;
						}
					}
					dir=Vector3.zero;
					// Move takes world-space motion; after the 1.5 scale below, the player rises
					// 1.5 and advances 4.5 units per second.
					dir+=new Vector3(LateralSpeed*Time.deltaTime,1.0f*Time.deltaTime,3*Time.deltaTime);
					// Integer range, so the new speed is -50 to 49, re-picked with a 1 in 8 chance
					// per frame.
					if(Random.Range(0,8)==0) LateralSpeed=Random.Range(-50,50);
					CharacterBody.Move(dir*1.5f);	//浮遊時　スピードアップ
					// At the side walls the position is clamped and the lateral speed reversed;
					// with SpreadX 5 the walls are at ±2.5.
					if(target.transform.position.x < (OriginX-SpreadX/2)){
						pos=target.transform.position;
						pos.x=OriginX-SpreadX/2;
						target.transform.position=pos;
						LateralSpeed=-LateralSpeed;
					}else if(target.transform.position.x > (OriginX+SpreadX/2)){
						pos=target.transform.position;
						pos.x=OriginX+SpreadX/2;
						target.transform.position=pos;
						LateralSpeed=-LateralSpeed;
					}
				}else{
					// VerticalSpeed is scaled by 1.5 with the rest of dir, so the effective fall
					// also speeds up.
					VerticalSpeed=VerticalSpeed-1.5f*Time.deltaTime;//落下時の重力
					dir=Vector3.zero;
					dir+=new Vector3(LateralSpeed*Time.deltaTime,VerticalSpeed*Time.deltaTime,ForwardSpeed*Time.deltaTime);
					CharacterBody.Move(dir*1.5f);	//落下スピードアップ

					// Floating starts only after the end time and while below a height of 2, so a
					// high bounce delays it.
					if(tim > endTi[GameMain.PlayerNumber-1] && target.transform.position.y < 2)endCtrl.Phase3State=1;
					target.Rotate(0,SpinSpeed*Time.deltaTime,0);	//ふわふわ回転
					// Below -0.5 the player is snapped up and relaunched with random speeds, the
					// same as hitting a wall.
					if(target.transform.position.y < -0.5f){
						pos=target.transform.position;
						pos.y=-0.5f;
						target.transform.position=pos;
						VerticalSpeed=Random.Range(1.5f,3.0f);
						LateralSpeed=Random.Range(-5.0f,5.0f);
						ForwardSpeed=Random.Range(-5.0f,5.0f);
						SpinSpeed=Random.Range(-90,90);
					}
					//壁で跳ね返り っぽく
					if(target.transform.position.x < (OriginX-SpreadX/2)){	//左右チェック
						pos=target.transform.position;
						pos.x=OriginX-SpreadX/2;
						target.transform.position=pos;
					}else if(target.transform.position.x > (OriginX+SpreadX/2)){
						pos=target.transform.position;
						pos.x=OriginX+SpreadX/2;
						target.transform.position=pos;
					}
					if(target.transform.position.z < (OriginZ-SpreadZ)){	//奥行チェック
						pos=target.transform.position;
						pos.z=OriginZ-SpreadZ;
						target.transform.position=pos;
					}else if(target.transform.position.z > (OriginZ+SpreadZ)){
						pos=target.transform.position;
						pos.z=OriginZ+SpreadZ;
						target.transform.position=pos;
					}
				}
				break;
			}
		}
		// For example, in scene 1 this is 58+5 = 63 seconds after load.
		if (tim > endTi[GameMain.PlayerNumber-1]+5){
			txtMes.text = "THE END";
			//ボタンをおしたら　タイトルへ
			if(Input.GetButtonDown("Accel")){         //ボタンを押したら
				// HighScores is laid out in blocks of LevelCount per character; this checks the last
				// entry of characters 1, 2 and 3. With LevelCount 12 the indices are 11, 23 and 35.
				// Any of them still -1 sends the player back to the title.
				if(GameMain.HighScores[GameMain.LevelCount-1]!=-1 && GameMain.HighScores[GameMain.LevelCount*1+GameMain.LevelCount-1]!=-1 && GameMain.HighScores[GameMain.LevelCount*2+GameMain.LevelCount-1]!=-1)Application.LoadLevel("final");else Application.LoadLevel("tit");
			}
		}
	}

	
	//フェイドイン
	public void FadeIn(int tg){
		// The first call while ImageTarget is 0 picks overlay tg (1-based) and starts its alpha at
		// 0. Later calls ignore tg until FadeOut has brought the alpha back to 0.
		if(ImageTarget==0){
			ImageTarget=tg;
			imgA=0;
		}
		// Alpha rises 0.1 per second and caps at 0.8, so a full fade takes 8 seconds; a tg above
		// ImageCount would index past txImg.
		if(ImageTarget > 0){
			imgA=imgA+0.1f*Time.deltaTime;
			if(imgA > 0.8f )imgA = 0.8f;
			//透過
			float ia=imgA;
			Color c = txImg[ImageTarget-1].color;
			c.a = ia;
			txImg[ImageTarget-1].color = c;
		}
	}

	//フェイドアウト
	public void FadeOut(){
		// The clamp makes imgA exactly 0, which frees ImageTarget for the next FadeIn.
		if(ImageTarget > 0){
			imgA=imgA-0.1f*Time.deltaTime;
			if(imgA < 0 ) imgA = 0;
			float ia=imgA;
			Color c = txImg[ImageTarget-1].color;
			c.a = ia;
			txImg[ImageTarget-1].color = c;
			if(imgA == 0)ImageTarget = 0;
		}
	}

    /// <summary>
    /// Only scene 3 reads these speeds in Update, so in the other scenes a wall hit has no visible
    /// effect.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit) {
        string n = hit.gameObject.tag;
	if(n == "wall"){	//壁判定　跳ね返り
		VerticalSpeed=Random.Range(1.5f,3.0f);
		LateralSpeed=Random.Range(-5.0f,5.0f);
		ForwardSpeed=Random.Range(-5.0f,5.0f);
		SpinSpeed=Random.Range(-90,90);
	}
	}
}
