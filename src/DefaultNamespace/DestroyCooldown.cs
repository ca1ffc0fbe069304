/*
 * Destroys its own GameObject _destroyTimer seconds after Start, through a coroutine using
 * WaitForSeconds, which counts scaled time, so a timeScale of 0 holds it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DefaultNamespace
{
    public class DestroyCooldown : MonoBehaviour
    {
        [SerializeField] private float _destroyTimer;
        
        void Start()
        {
            StartCoroutine(Cooldown());
        }

        IEnumerator Cooldown()
        {
            yield return new WaitForSeconds(_destroyTimer);
            Destroy(gameObject);
        }
    }
}
