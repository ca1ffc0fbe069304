/*
 * Passes damage on to the Health on the same object, which Awake finds once.
 */
using UnityEngine;

public class Damageable : MonoBehaviour
{

    private Health _health;

    void Awake()
    {
        _health = GetComponent<Health>();
    }

    public void InflictDamage(int damage)
    {
        _health.TakeDamage(damage);
    }

}
