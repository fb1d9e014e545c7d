/*
 * On any trigger contact, clears RuntimeAnimateTemp on this object's MousePathShared and moves the
 * shot to local y 2000, until PlayerControl fires it again.
 */
using UnityEngine;

[System.Serializable]
public class ShotColliderShared : MonoBehaviour
{
	public virtual void  OnTriggerEnter ( Collider other  ){
		((MousePathShared)((((GameObject)(((GameObject)(((Component)((Component)this).transform).gameObject)))).GetComponent(typeof(MousePathShared))))).RuntimeAnimateTemp = false;
		int _temp_int_set_0;
		Vector3 _temp_vector3_set_2;
		_temp_int_set_0 = 2000;
		_temp_vector3_set_2 = this.transform.localPosition;
		_temp_vector3_set_2.y = _temp_int_set_0;
		this.transform.localPosition = _temp_vector3_set_2;
	}

	public virtual void  Main (){
	}
}
