/*
 * Controls the top-down fighting player. It handles movement on the physics step, facing and
 * weapon rotation, and clamping to the screen. An attack freezes movement for most of its
 * animation. A hit triggers a damage flash and a brief freeze, and an ambient sound recurs.
 * Movement input is ignored while isAttacking is set, which Attack and AttackCooldown toggle.
 * Health's OnDie and OnHit are forwarded to the death and damage game events.
 */
using CozyGameEvent;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    [Header("Data")]
    [SerializeField] private PlayerInputAction _playerInputAction;
    [SerializeField] private float playerSpeed;
    [SerializeField] private Animator animator; 
    [SerializeField] private Animation _animation;
    [SerializeField] private AnimationClip attackAnimationClip;

    [Space(10f)]
    [Header("Events")]
    [SerializeField] private GameEvent OnGamePaused;
    [SerializeField] private GameEvent OnPlayerDeath;
    [SerializeField] private GameEvent OnPlayerDamaged;

    private EDirection facingDirection = EDirection.Right;
    private float animDuration;
    private PlayerAttack playerAttack;
    private Rigidbody2D rb;
    private bool isAttacking;
    private bool randomSound = false;
    private Vector2 _screenBounds;
    public Color DamagedColor = Color.red;
    private Health _health;

    /// <summary>
    /// Awake wordt aangeroepen wanneer een script instance wordt geladen
    /// </summary>
    void Awake()
    {
        // Replaces any serialized value with a fresh action set. Awake runs before OnEnable, so
        // the set exists when OnEnable enables it.
        _playerInputAction = new PlayerInputAction();

        rb = GetComponent<Rigidbody2D>();
        playerAttack = GetComponentInChildren<PlayerAttack>();
        _health = GetComponent<Health>();
        
        
        // Cached clip length sets how long AttackCooldown locks movement.
        animDuration = attackAnimationClip.length;
        StartCoroutine(ActivateRandomNoise());
    }

    /// <summary>
    /// Start wordt aangeroepen voordat het eerste frame wordt bijgewerkt.
    /// </summary>
    void Start() {
        _health.OnDie += OnDeath;
        _health.OnHit += OnHitEffect;
        Utils.AudioManager.ActiveInstance.PlayMusic("fightmusic", true);
        
        // World position of the top-right screen corner. LateUpdate uses its x and y as symmetric
        // limits around the world origin.
        _screenBounds = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, Camera.main.transform.position.z));
    }

    /// <summary>
    /// Runs after the frame's movement, so the clamped position is what gets rendered.
    /// </summary>
    void LateUpdate()
    {
        Vector3 viewPos = transform.position;
        viewPos.x = Mathf.Clamp(viewPos.x, -_screenBounds.x, _screenBounds.x);
        viewPos.y = Mathf.Clamp(viewPos.y, -_screenBounds.y, _screenBounds.y);
        transform.position = viewPos;
    }

    /// <summary>
    /// Zie documentatie, elke frame wordt Update aangeroepen
    /// </summary>
    void Update()
    {
        // triggered is true only in the frame the action fired, so checking it every frame catches
        // each press once.
        if (_playerInputAction.Player.Attack.triggered)
            Attack();
    }

    private void FixedUpdate()
    {
        if (!isAttacking)
        {
            var dir = _playerInputAction.Player.Movement.ReadValue<Vector2>();
            rb.velocity = dir * playerSpeed;

            // Facing changes only for input above 0.1 magnitude, so releasing the stick keeps the
            // last direction for the idle animation.
            if(dir.sqrMagnitude > 0.01f)
            {
                facingDirection = dir.GetDirectionFromMovementVector();
                playerAttack.RotateWeapon(dir);
            }
            
            animator.SetFloat("Horizontal", facingDirection.GetVectorFromDir().x);
            animator.SetFloat("Vertical", facingDirection.GetVectorFromDir().y);
            animator.SetFloat("Speed", dir.sqrMagnitude);
        }

        // Random sound systeem
        if(randomSound == true)
        {
            // Clearing the flag and restarting the timer replays the sound every 10–24 seconds,
            // because the integer Random.Range excludes its upper bound.
            randomSound = false;
            Utils.AudioManager.ActiveInstance.PlaySFX("waw", false);
            StartCoroutine(ActivateRandomNoise());
        }
    }

    void OnDeath()
    {
        
        Debug.Log("Player Died!");
        OnPlayerDeath.Invoke(this, true);
    }

    private void OnEnable()
    {
        _playerInputAction.Enable();
    }

    private void OnDisable()
    {
        _playerInputAction.Disable();
    }

    /// <summary>
    /// Ignored while a previous attack still locks movement.
    /// </summary>
    private void Attack() {
        if (!isAttacking) {
            Utils.AudioManager.ActiveInstance.PlaySFX("Dash", false);
            playerAttack.DoAttack(facingDirection, GetLocation());
            _animation.Play();
            isAttacking = true;
            StartCoroutine(AttackCooldown());
        }
    }

    public Vector3 GetLocation()
    {
        return gameObject.transform.position;
    }

    public void PauseMenu()
    {
        OnGamePaused.Invoke(this, true);
    }

    /// <summary>
    /// Zeroes velocity and holds the attack pose for 80% of the clip; a 0.5 s clip locks movement
    /// for 0.4 s.
    /// </summary>
    IEnumerator AttackCooldown() {

        animator.SetBool("IsAttacking", true);
        rb.velocity = Vector2.zero;
        isAttacking = true;

        yield return new WaitForSeconds(animDuration * 0.8f);

        isAttacking = false;
        animator.SetBool("IsAttacking", false);
    }

    public void OnHitEffect()
    {
        OnPlayerDamaged.Invoke(this, null);
        StartCoroutine(HitPause());
        Utils.AudioManager.ActiveInstance.PlaySFX("grunt", false);
        
        SpriteRenderer s = GetComponent<SpriteRenderer>();
        var currentColor = s.color;

        // Tints the sprite to DamagedColor, then tweens it back to its pre-hit color over 0.5 s.
        s.color = DamagedColor;
        DOTween.To(() => s.color, x => s.color = x, currentColor, 0.5f);
    }

    /// <summary>
    /// Freezes scaled time for four rendered frames (i = 3 down to 0). End-of-frame waits ignore
    /// timeScale, whereas a scaled WaitForSeconds would never finish here.
    /// </summary>
    private IEnumerator HitPause()
    {
        Time.timeScale = 0;
        for (int i = 3; i >= 0; i--)
        {
            yield return new WaitForEndOfFrame();
        }

        Time.timeScale = 1;
    }

    IEnumerator ActivateRandomNoise() {
        // krijgt een random nummer tussen 10 en 25
        yield return new WaitForSeconds(UnityEngine.Random.Range(10, 25));
        // na die tijd moetde random sound weer worden geactiveert
        randomSound = true;
    }
}
