/*
 * Base component that finds the MessageManager on the object named World at Start, logs an error
 * if that component is absent, then calls OnStart for subclasses.
 */
using UnityEngine;

public class MessageBehaviour : MonoBehaviour
{
    protected MessageManager Messenger;

    public void Start()
    {
    	Messenger = GameObject.Find("World").GetComponent<MessageManager>();
        if (!Messenger)
        {
            Debug.LogError("World.MessageManager could not be found.  Insure there is a World object with a MessageManager script attached."); 
        }
        OnStart(); 
    }

    protected virtual void OnStart()
    {
    }
}
