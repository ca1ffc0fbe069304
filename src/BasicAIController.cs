/*
 * Drives an enemy that chases the player and hurts whatever it touches. Start hooks into its
 * Health events and points the pathfinding destination at the player found in the scene. Update
 * flips the enemy to face that player each frame, and OnTriggerStay2D deals Damage to overlapping
 * Damageables whose tag is listed. When Health reports death, OnDeath raises the death event with
 * the vegetable type, plays an effect and a sound, and destroys the object.
 */
using System.Collections.Generic;
using Utils;
using UnityEngine;

public class BasicAIController : MonoBehaviour, IAttackAble
{
    [field: SerializeField]
    public int Damage { get; set; } = 1;

    [SerializeField]
    private GameObject VFX;

    [field: SerializeField]
    public List<string> DamagableTags { get; set; } = new();

    [HideInInspector] public float Cooldown { get; set; }
    
    private Health _health;
    private PlayerController _playerController;
    public CozyGameEvent.GameEvent OnEnemyDeath;

    [SerializeField]
    private EVegetebyo _vegetebyoType;


    /// <summary>
    /// Start runs after every Awake, so Health has already set its starting value here; a Health, a
    /// PlayerController and an AIDestinationSetter must all exist.
    /// </summary>
    void Start()
    {
        _health = gameObject.GetComponent<Health>();
        _health.OnDie += OnDeath;
        _health.OnHit += OnHit;
        _playerController = FindObjectOfType<PlayerController>();
        GetComponent<Pathfinding.AIDestinationSetter>().target = _playerController.transform;
    }

    /// <summary>
    /// Dealing functions, like death happens here
    /// </summary>
    public void OnDeath()
    {
        // The enum's int value is the event data, e.g. TOMATYO sends 1.
        OnEnemyDeath.Invoke(this, (int)_vegetebyoType);

        ParticleSystem particleEffect;

        particleEffect = Instantiate(VFX, gameObject.transform.position, Quaternion.identity).GetComponent<ParticleSystem>();
        particleEffect.Play();

        // ONYO plays the special sound about one time in five (Range 0 to 4 returning 1); all
        // others play the squirt.
        if (_vegetebyoType == EVegetebyo.ONYO && UnityEngine.Random.Range(0, 5) == 1)
            AudioManager.ActiveInstance.PlaySFX("Ohnyo", false);
        else
            AudioManager.ActiveInstance.PlaySFX("squirt", false);

        Destroy(gameObject);
    }

    

    private void OnTriggerStay2D(Collider2D collision)
    {
        var damagable = collision.GetComponent<Damageable>();

        // This runs every physics step while the overlap lasts, so damage repeats unless the
        // target's Health ignores it.
        if (DamagableTags.Contains(collision.tag) && damagable)
        {
            damagable.InflictDamage(Damage);
        }
    }

    void Update()
    {
        GetDirection();
    }

    private void GetDirection()
    {
        if (gameObject.transform.position.x < _playerController.GetLocation().x)
        {
            // A negative x scale mirrors the enemy while the player is to its right; equal x
            // positions fall to the unmirrored case.
            gameObject.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    void OnHit()
    {

    }
}
