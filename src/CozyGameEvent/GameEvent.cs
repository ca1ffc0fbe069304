/*
 * Serializable field type that raises a shared GameEvent_SO asset and then its own UnityEvent with
 * the same sender and data, so the asset's listeners run first.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using CozyGameEvent.Core;

namespace CozyGameEvent
{
    [Serializable]
    public class GameEvent
    {
        [SerializeField] private GameEvent_SO _gameEvent_SO;
        [SerializeField] private UnityEvent<Component, object> _event = new UnityEvent<Component, object>();

        public void Invoke(Component sender, object data)
        {
            _gameEvent_SO.Raise(sender,data);
            _event.Invoke(sender, data);
        }
    }
}
