/*
 * Keeps registered listeners and, for each message, broadcasts it to every listener whose
 * ListenFor equals the message name; a listener registered twice receives it twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageManager : MonoBehaviour
{
    List<Listener> listeners = new List<Listener>();

    public void RegisterListener(Listener l)
    {
        listeners.Add(l);
    }

    public void SendToListeners(Message m)
    {
        foreach (Listener listener in listeners.FindAll(delegate (Listener l)  { return l.ListenFor == m.MessageName;}))
        {
            listener.ForwardToObject.BroadcastMessage(listener.ForwardToMethod, m, SendMessageOptions.DontRequireReceiver); 
        }
    }
}
