/*
 * Each trigger contact costs this object one hit point and adds one to the Score on Player's
 * PlayerControl, refreshing its score text. The renderer flashes white; while hit points remain,
 * hit particles spawn and SavedColor returns after 0.35 seconds. Otherwise the object is
 * deactivated and explosion particles spawn.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AlienColliderShared : MonoBehaviour
{
	public Color SavedColor;
	public GameObject HitParticles;
	public GameObject ExplosionParticles;
	public int HitPoints;
	public GameObject Player;
	public AlienColliderShared()
	{
		// A default of 500 means 500 contacts before the explosion.
		this.HitPoints = 500;
	}

	public virtual void  Start (){
		((Renderer)GetComponent(typeof(Renderer))).material.color = SavedColor;
		ChangeActive(((Component)this.transform).gameObject, true);
	}

	/// <summary>
	/// Unity runs this IEnumerator handler as a coroutine, so the wait does not stall the frame.
	/// </summary>
	public virtual IEnumerator  OnTriggerEnter ( Collider other  ){
		HitPoints--;
		((PlayerControl)(this.Player.GetComponent(typeof(PlayerControl)))).Score = ((PlayerControl)(this.Player.GetComponent(typeof(PlayerControl)))).Score + 1;
		((PlayerControl)(this.Player.GetComponent(typeof(PlayerControl)))).ScoreText.text = "Score: " + ((PlayerControl)(this.Player.GetComponent(typeof(PlayerControl)))).Score;
		((Renderer)GetComponent(typeof(Renderer))).material.color = new Color(1, 1, 1, 1);
		if ((HitPoints > 0))
		{
			Instantiate(HitParticles, this.transform.localPosition, Quaternion.identity);
			yield return new WaitForSeconds(0.35f);
			((Renderer)GetComponent(typeof(Renderer))).material.color = SavedColor;
		}
		else
		{
			ChangeActive(((Component)this.transform).gameObject, false);
			Instantiate(ExplosionParticles, this.transform.localPosition, Quaternion.identity);
		}
	}

	public virtual void  ChangeActive ( GameObject  Obj , bool  State  ){
		Obj.SetActive(State);
	}

	public virtual void  Main (){
	}
}
