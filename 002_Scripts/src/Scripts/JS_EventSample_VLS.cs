/*
 * Declares a component with only an empty Main method.
 */
using UnityEngine;

[System.Serializable]
public class JS_EventSample_VLS : MonoBehaviour
{
	public virtual void  Main (){
	}
}
