using UnityEngine;

public class ShakeObject : MonoBehaviour {
	
	private float shake;            
    public float shakeAmount = 0.01f;       //how rough shaking
    public float decreaseFactor = 0.3f;     //how fast to stop shake
	
    void Start ()
    {
        shake = 50;
    }
    
    //LateUpdate is last function run by Unity, so is after camera has moved
    void LateUpdate ()
    {
        if (leftRightTimer > 0)
        {
            LeftRightShake();
            return;
        }
        if (shake > 0)
        {
            Vector3 newPos = Random.insideUnitSphere * shakeAmount;
            newPos.y = -250.0f;
            transform.localPosition = newPos;
            
            shake -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shake = 0.0f;
        }
    }

	private float leftRightTime;
	private float leftRightTimer;
	private float leftRightDir;
	public float leftRightAmount = 0.05f;   //how far the left-right shake swings

	// 좌우 흔들기: mTime 초 동안 줄어들며 좌우로 흔든다. mLeft 이면 왼쪽으로 먼저 민다.
	public void StartLeftRightShake(float mTime, bool mLeft)
	{
		leftRightTime = mTime;
		leftRightTimer = mTime;
		leftRightDir = mLeft ? -1f : 1f;
	}

	void LeftRightShake()
	{
		leftRightTimer -= Time.deltaTime;
		Vector3 pos = transform.localPosition;
		if (leftRightTimer <= 0 || leftRightTime <= 0)
		{
			leftRightTimer = 0;
			pos.x = 0;
		}
		else
		{
			float t = 1f - leftRightTimer / leftRightTime;
			pos.x = leftRightDir * leftRightAmount * Mathf.Sin(t * Mathf.PI * 4f) * (1f - t);
		}
		transform.localPosition = pos;
	}
}
