/*
 * Holds one subscription: a message named ListenFor is broadcast as ForwardToMethod to
 * ForwardToObject and its children.
 */
using UnityEngine;

public class Listener
{
    public string ListenFor; 

    public GameObject ForwardToObject; 
    public string ForwardToMethod; 

    public Listener(string lf, GameObject fo, string fm)
    {
        ListenFor = lf;
        ForwardToObject = fo;
        ForwardToMethod = fm;
    }
}
