/*
 * After waitTime seconds, destroys every object tagged "manager" and then loads "1.InitScene".
 */
using UnityEngine;
using System.Collections;

public class ReconnectMainMenu : MonoBehaviour {
	
	public float waitTime = 3.0f;
	
	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds(waitTime);
		
		GameObject[] managerObj = GameObject.FindGameObjectsWithTag("manager");
		
		for(int i=0; i < managerObj.Length; i++)
		{
			Destroy(managerObj[i]);
		}
		Application.LoadLevel("1.InitScene");
	}
}
