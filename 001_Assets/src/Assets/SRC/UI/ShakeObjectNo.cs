using UnityEngine;

public class ShakeObjectNo : MonoBehaviour {
	
	private float shake;            
    public float shakeAmount = 0.01f;       //how rough shaking
    public float decreaseFactor = 0.3f;     //how fast to stop shake
	
    void Start ()
    {
        // At the default decreaseFactor this shakes for about 50 / 0.3 = 167 seconds.
        shake = 50;
    }
    
    //LateUpdate is last function run by Unity, so is after camera has moved
    void LateUpdate ()
    {
        if (shake > 0)
        {
            Vector3 newPos = Random.insideUnitSphere * shakeAmount;
            // This replaces localPosition, so offsets centre on the parent's origin.
            transform.localPosition = newPos;
            
            shake -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shake = 0.0f;
        }
    }
}
