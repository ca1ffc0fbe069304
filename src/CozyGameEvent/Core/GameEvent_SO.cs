using System;
using System.Collections.Generic;
using UnityEngine;

using CozyGameEvent;

namespace CozyGameEvent.Core
{
    /// <summary>
    /// Shared event asset: every scene object that references it reaches the same listener list.
    /// </summary>
    [CreateAssetMenu(fileName = "Event", menuName = "Events/Event")]
    public class GameEvent_SO : ScriptableObject
    {
        //holding the game event observers, so each object that has a Listener has to go and register with this 
        public List<EventListeners> _listeners = new List<EventListeners>();
        public CustomGameEvent Event = new CustomGameEvent();

        public void Raise(Component sender, object data)
        {
            // Count is re-read on each pass. Listeners must not unregister during Raise, or the
            // list shifts under the index.
            for (int i = 0; i < _listeners.Count; i++)
            {
                _listeners[i].OnEventRaised(sender,data);
            }
        }
        
        //thats why they are public
        public void RegisterListener(EventListeners listener)
        {
            // Each listener is held at most once, so re-enabling never delivers an event twice.
            if(!_listeners.Contains(listener))
                _listeners.Add(listener);
        }

        public void UnregisterListener(EventListeners listener)
        {
            if(_listeners.Contains(listener))
                _listeners.Remove(listener);
        }
    }
}
