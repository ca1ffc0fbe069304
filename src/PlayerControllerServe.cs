/*
 * Passes the serving player's input to the cooking manager and the pause event. On Awake it copies
 * the saved inventory into the live inventory. It re-raises Health's hit and death as game events,
 * carrying current health or null.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CozyGameEvent;

public class PlayerControllerServe : MonoBehaviour
{
    [SerializeField] private PlayerInputAction _playerInputAction;
    [SerializeField] private CookingGamemodeManager gamemode;
    [SerializeField] private IngredientsItems _inventoryData;
    [SerializeField] private IngredientsItems _inventory;
    [SerializeField] private GameEvent OnGamePaused;
    [SerializeField] private PauseMenu pauseMenu;

    public Damageable Damageable { get; set; }
    private Health health;
    public GameEvent OnPlayerDamage = new GameEvent();
    public GameEvent OnPlayerDeath = new GameEvent();
    
    void Awake()
    {
        // Copies element by element over _inventory's length, so _inventoryData needs at least as
        // many slots.
        GetInventoryData();
        _playerInputAction = new PlayerInputAction();
        health = gameObject.GetComponent<Health>();
        Damageable = gameObject.GetComponent<Damageable>();
    }

    void Start()
    {   
        Utils.AudioManager.ActiveInstance.PlayMusic("cookmusic", true);
        health.OnDie += HandlePlayerDeath;
        health.OnHit += HandlePlayerDamage;
    }

    void Update()
    {
        if (_playerInputAction.PlayerServing.Menu.triggered)
        {
            OnGamePaused.Invoke(this, true);
        }
        
        if (_playerInputAction.PlayerServing.ActionKeys.triggered) {
            // The action's float value becomes the lane number, so 2.0 selects KeyPressId 2. A
            // press is passed on only in the frame the action fires.
            gamemode.KeyPressed((KeyPressId) _playerInputAction.PlayerServing.ActionKeys.ReadValue<float>());
        }
    }

    private void OnEnable()
    {
        _playerInputAction.Enable();
    }

    private void OnDisable()
    {
        _playerInputAction.Disable();
    }

    private void GetInventoryData()
    {
        // player inventory updaten met items uit inventory save folder
        for (int i = 0; i < _inventory.inventory.Length; i++)
        {
            _inventory.inventory[i] = _inventoryData.inventory[i];
        }
    }
    private void HandlePlayerDamage()
    {
        // Listeners receive CurrentHealth as it reads when OnHit fires.
        OnPlayerDamage.Invoke(this, health.CurrentHealth);
    }

    private void HandlePlayerDeath()
    {
        OnPlayerDeath.Invoke(this, null);
    }
}
