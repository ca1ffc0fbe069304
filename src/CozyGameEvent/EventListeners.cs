/*
 * Subscribes to its GameEvent_SO while enabled and unsubscribes when disabled; when the asset
 * raises, the sender and data pass straight to the Response UnityEvent set in the Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using CozyGameEvent.Core;

namespace CozyGameEvent
{
    [Serializable]
    public class CustomGameEvent : UnityEvent<Component, object>{}
    public class EventListeners : MonoBehaviour
    {
        [Tooltip("Event to register with.")]
        public GameEvent_SO Event;
    
        [Tooltip("Response to invoke when Event is raised.")]
        public CustomGameEvent Response;

        private void OnEnable()
        {
            // Event must be assigned before the component is enabled; a repeat registration is
            // ignored by the asset's Contains check.
            Event.RegisterListener(this);
        }

        private void OnDisable()
        {
            Event.UnregisterListener(this);
        }
        
        public void OnEventRaised(Component sender, object data)
        {
            Response.Invoke(sender, data);
        }
    }
}
