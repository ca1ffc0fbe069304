/*
 * Drives a sword swing. DoAttack flashes the sword sprite to full opacity and fades it back. It
 * also opens a short window in which an overlapping trigger collider with a listed tag and a
 * Damageable takes Damage. RotateWeapon turns the weapon toward the movement direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class PlayerAttack : MonoBehaviour, IAttackAble
{
    [field: SerializeField] public int Damage { get; set; } = 1;
    [field: SerializeField] public List<String> DamagableTags { get; set; } = new List<string>();
    [HideInInspector] public float Cooldown { get; set; } = 1;
    [SerializeField] private SpriteRenderer _swordVFX;

    private bool _canDamage;

    private void Awake()
    {
        _canDamage = false;
    }

    public void DoAttack(EDirection direction, Vector3 pivotPoint)
    {
        DoAttack(direction.GetVectorFromDir(), pivotPoint);
    }

    public void RotateWeapon(Vector2 direction)
    {
        // Angle in degrees from +x, counter-clockwise positive: (0,1) gives 90 and (0,-1) gives
        // -90.
        float angle = Vector2.SignedAngle(Vector2.right, direction);
        var eulerAngles = transform.eulerAngles;
        eulerAngles.z = angle;
        transform.eulerAngles = eulerAngles;
    }

    public void DoAttack(Vector2 direction, Vector3 pivotPoint)
    {
        var currentColor = _swordVFX.color;
        // Set alpha of sword
        Color color = currentColor;
        color.a = 1;
        _swordVFX.color = color;

        // Fades back to the sword's pre-swing color over 0.2 s, restoring its resting alpha.
        DOTween.To(() => _swordVFX.color, x => _swordVFX.color = x, currentColor, 0.2f);

        _canDamage = true;
        // Damage stays allowed for 0.1 s of scaled time.
        StartCoroutine(StopAttackAfterFrames());
    }

    public IEnumerator StopAttackAfterFrames()
    {
        yield return new WaitForSeconds(0.1f);
        _canDamage = false;
    }
    
    private void DealDamage(Collider2D collision)
    {
        Damageable damageable = collision.GetComponent<Damageable>();
        
        if (DamagableTags.Contains(collision.tag) && damageable && _canDamage)
        {
            damageable.InflictDamage(Damage);
        }
    }

    /// <summary>
    /// Fires on each physics step the overlap lasts, so DealDamage runs repeatedly while the window
    /// is open.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        DealDamage(other);
    }
}
