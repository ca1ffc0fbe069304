/*
 * Deals one point of damage on every physics step to any Damageable inside this 2D trigger, and
 * logs an error each step.
 */
using UnityEngine;

public class DebugDamage : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D col)
    {
    }

    private void OnTriggerStay2D(Collider2D other) {

        Debug.LogError("Damaging Circle!");

        Damageable damagable = other.GetComponent<Damageable>();

        if (damagable) {
            damagable.InflictDamage(1);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
    }
}
