/*
 * Draws a textured "HUD Button" at the top-left and logs each click.
 */
using UnityEngine;

public class GUI_test : MonoBehaviour {
	public Texture2D itemImage;
	public virtual void Start() {
	}
	public virtual void Update() {
	}
	public virtual void OnGUI() {
		if( GUI.Button( new Rect(10f, 10f, 100f, 40f), itemImage, "HUD Button") )
			print( "You clicked the button." );
	}
}
