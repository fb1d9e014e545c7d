/*
 * Keeps the player under the mouse and fires shots from a fixed pool of GameObjects, each moved by
 * its MousePathShared. Start caches and initializes those path components, so Update depends on
 * Start having run and on Shots being assigned. While the left button is held, a shot fires
 * whenever more than 12.5 ms have passed since the last one. Trigger contacts cost lives and
 * update the lives text, ending in game over and deactivation. Score is also raised by
 * AlienColliderShared.
 */
using UnityEngine;

[System.Serializable]
public class PlayerControl : MonoBehaviour
{
	public GameObject[]  Shots;
	public GameObject HitParticles;
	public GameObject ExplodeParticles;
	public int HitPoints;
	public GUIText HitPointText;
	public GUIText ScoreText;
	public int Score;

	private MousePathShared[]  MousePaths;
	private int CurrentShot;
	private int NumberOfShots;
	private float LastShotTime;
	private Vector3 MousePos;

	public PlayerControl()
	{
		this.HitPoints = 5;
	}
	
	public virtual void  Start (){
		Cursor.visible = false;
		Score = 0;
		Physics.IgnoreLayerCollision(0, 1, true);
		Physics.IgnoreLayerCollision(1, 1, true);
		Physics.IgnoreLayerCollision(4, 4, true);
		NumberOfShots = (((System.Array)(Shots))).Length;
		MousePaths = (new MousePathShared[NumberOfShots]);
		for (int ictr = 0; (ictr < NumberOfShots); ictr++)
		{
			MousePaths[ictr] = (MousePathShared)((((GameObject)(Shots[ictr])).GetComponent(typeof(MousePathShared))));
			MousePaths[ictr].InitializeMousePathShared();
		}
		LastShotTime = Time.realtimeSinceStartup;
	}

	public virtual void  Update (){
		// The z value of 20 is the distance from the camera used for projection; only x and y are
		// kept below.
		MousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 20));
		this.transform.position = new Vector3(MousePos.x, MousePos.y, 0);
		// 12.5f / 1000 is 0.0125 seconds, measured in real time, so Time.timeScale does not affect
		// the fire rate.
		if ((Input.GetMouseButton(0) && !((LastShotTime + 12.5f / 1000) >= Time.realtimeSinceStartup)))
		{
			LastShotTime = Time.realtimeSinceStartup;
			// Zeroing the offsets and runtime coordinates restarts the shot's path from its
			// beginning. The parent is moved to the mouse x and y, and the angle is taken from the
			// path's VisualAngle.
			MousePaths[CurrentShot].DemoObjectOffset = 0;
			MousePaths[CurrentShot].DemoObjectOffsetFloat = 0;
			float _temp_float_clip_0;
			float _temp_float_clip_1;
			Vector3 _temp_vector3_set_2;
			float _temp_float_clip_3;
			Vector3 _temp_vector3_set_4;
			_temp_float_clip_0 = MousePos.x;
			_temp_vector3_set_2 = Shots[CurrentShot].transform.parent.localPosition;
			_temp_vector3_set_2.x = _temp_float_clip_0;
			Shots[CurrentShot].transform.parent.localPosition = _temp_vector3_set_2;
			_temp_float_clip_1 = MousePos.y;
			_temp_vector3_set_4 = Shots[CurrentShot].transform.parent.localPosition;
			_temp_vector3_set_4.y = _temp_float_clip_1;
			Shots[CurrentShot].transform.parent.localPosition = _temp_vector3_set_4;
			MousePaths[CurrentShot].RuntimeCoordX = 0;
			MousePaths[CurrentShot].RuntimeCoordY = 0;
			MousePaths[CurrentShot].RuntimeCoordAngle = MousePaths[CurrentShot].MousePathScript.VisualAngle;
			MousePaths[CurrentShot].SharedMousePathResume();
			// The pool is used round-robin: with three shots, CurrentShot cycles 0, 1, 2, 0, so
			// the oldest shot is reused.
			CurrentShot++;
			if ((CurrentShot >= NumberOfShots))
			{
				CurrentShot = 0;
			}
		}
	}

	public virtual void  OnTriggerEnter ( Collider other  ){
		HitPoints--;
		if ((HitPoints > 0))
		{
			HitPointText.text = "Lives: " + HitPoints;
			Instantiate(HitParticles, this.transform.localPosition, Quaternion.identity);
		}
		else
		{
			HitPointText.text = "GAME OVER";
			ChangeActive(((Component)this.transform).gameObject, false);
			Instantiate(ExplodeParticles, this.transform.localPosition, Quaternion.identity);
		}
	}

	public virtual void  ChangeActive ( GameObject  Obj , bool  State  ){
		Obj.SetActive(State);
	}

	public virtual void  Main (){
	}
}
