/*
 * Exposes an event that a private method raises, passing this component's GameObject to
 * subscribers.
 */
using UnityEngine;
using System;

public class EventDispatcher : MonoBehaviour {

	public delegate void EventHandler(GameObject e); 
    public event EventHandler message;         
    private void SendMessage() { 
        if(message != null)           
            message(gameObject);        
    } 
}
