/*
 * Tracks hit points; Awake fills them to the maximum through ResetHealth, and TakeDamage lowers
 * them. Each accepted hit raises OnHit, then OnDie if health is zero or below. It can also open a
 * timed window in which later damage is ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Health : MonoBehaviour
{
    [SerializeField]
    private int maxHealth = 3;

    [field: SerializeField]
    public int CurrentHealth { get; set; }
    [SerializeField]
    private float invincibilityRate;

    [SerializeField]
    private bool canBeInvincible;

    [SerializeField]
    public UnityAction OnDie;
    public UnityAction OnHit;

    private bool _isInvincible;
    
    void Awake()
    {
        ResetHealth();
    }

    public void TakeDamage(int damage)
    {
        // Damage that arrives during the window is dropped completely, and no events are raised.
        if (_isInvincible == false)
        {
            CurrentHealth -= damage;
            OnHit?.Invoke();
            HandleDeath();

            if (canBeInvincible)
            {
                StartCoroutine(Invincibility());
            }
        }
    }

    public void ResetHealth()
    {
        CurrentHealth = maxHealth;
    }

    void HandleDeath()
    {
        if (CurrentHealth <= 0)
        {
            // Clamping between 0 and 0 sets any negative result to 0, e.g. 1 health hit for 3
            // becomes 0, not -2.
            CurrentHealth = Mathf.Clamp(CurrentHealth, 0, 0);
            OnDie?.Invoke();
        }
    }

    private IEnumerator Invincibility()
    {
        _isInvincible = true;
        yield return new WaitForSeconds(invincibilityRate);
        _isInvincible = false;
    }

}
