/*
 * Builds every scene of the game in code. Register makes the assets shared by all scenes and
 * registers a builder under each of the three fight-level and three cooking-scene names; each
 * builder only reads those assets, so Register has to run before any scene is loaded. Much of the
 * wiring goes through the GameEvent_SO assets: Raise gives a script a GameEvent bound to one
 * asset, and Listen adds an EventListeners component on an object that answers the same asset. Set
 * writes serialized fields by reflection, so each name in its tuples has to match a field of the
 * script or of one of its base classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CozyGameEvent;
using CozyGameEvent.Core;
using DefaultNamespace;
using Pathfinding;
using Player;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;

/// <summary>
/// The game's scenes, each built in code as its scene file holds it: objects, serialized fields and the
/// inspector's event wiring. Art and audio are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Both arrays are indexed by stage. A fight level's win canvas loads the cooking scene of the
    /// same stage, and a cooking scene's complete canvas loads the fight level of the next stage,
    /// wrapping around: Level1, CookingScene, Level2, CookingScene2, Level3, CookingScene3, then
    /// Level1 again.
    /// </summary>
    public static readonly string[] FightLevels = { "Level1", "Level2", "Level3" };
    public static readonly string[] CookingScenes = { "CookingScene", "CookingScene2", "CookingScene3" };

    // Assets: the same objects in every scene.
    public static IngredientsItems Inventory, InventoryData;
    /// <summary>
    /// Each asset stands for one game event. Every Raise call makes a new GameEvent bound to the
    /// asset, so several scripts can raise the same event, and every Listen call adds a separate
    /// listener for it.
    /// </summary>
    private static GameEvent_SO _enemyDeath, _inventoryChanged, _goalReached, _playerDamaged, _playerDeath, _gamePaused, _recipeAnnounced;

    /// <summary>
    /// Every call replaces the inventories and event assets with new ones, so a restarted game
    /// starts from zeroed counts and carries no bindings from the run before.
    /// </summary>
    public static void Register()
    {
        // These are two separate eight-slot assets. The fight HUD, the collect goal and the
        // player's inventory use Inventory, while RestartData, GameFlow and the serving player are
        // given both of them.
        Inventory = Inventory8();
        InventoryData = Inventory8();
        _enemyDeath = ScriptableObject.CreateInstance<GameEvent_SO>();
        _inventoryChanged = ScriptableObject.CreateInstance<GameEvent_SO>();
        _goalReached = ScriptableObject.CreateInstance<GameEvent_SO>();
        _playerDamaged = ScriptableObject.CreateInstance<GameEvent_SO>();
        _playerDeath = ScriptableObject.CreateInstance<GameEvent_SO>();
        _gamePaused = ScriptableObject.CreateInstance<GameEvent_SO>();
        _recipeAnnounced = ScriptableObject.CreateInstance<GameEvent_SO>();
        // The loop registers three stages, and stage s pairs FightLevels[s] with CookingScenes[s].
        for (int stage = 0; stage < 3; stage++)
        {
            // The for variable is shared by every iteration. Without this copy, all six lambdas
            // would read it after the loop had ended at 3, and indexing FightLevels[3] would
            // throw.
            int s = stage;
            Engine.RegisterScene(FightLevels[s], () => Fight(s));
            Engine.RegisterScene(CookingScenes[s], () => Cooking(s));
        }
    }

    /// <summary>What the stage's recipes need, slot by slot.</summary>
    public static int[] Goal(int stage)
    {
        // This manager is built only to read its recipe table and is never put into a scene.
        var recipes = new CookingGamemodeManager();
        recipes.InitializeRecipes();
        // For each of the eight slots, the goal adds up what every recipe in the stage's queue
        // needs of that ingredient. For example, if the queue holds recipes 0 and 2, and they need
        // 2 and 1 of slot 1, then goal[1] is 3.
        return Enumerable.Range(0, 8)
            .Select(i => RecipeQueue.getQueueForStage(stage).Sum(r => recipes.recipes[r].ingredientsRequired[i])).ToArray();
    }

    private static void Fight(int stage)
    {
        // The screen shakes whenever the player is damaged.
        GameObject camera = Camera();
        var shake = camera.AddComponent<ScreenShake>();
        Listen(camera, _playerDamaged, shake.TriggerShake);
        Audio();

        GameObject player = Go("Player");
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<CircleCollider2D>();
        player.AddComponent<SpriteRenderer>();
        // A plain int or bool value is stored only if the field has exactly that type. Set
        // converts an int only when the field is an enum.
        Set(player.AddComponent<Health>(), ("maxHealth", 3), ("canBeInvincible", true), ("invincibilityRate", 1f));
        player.AddComponent<Damageable>();
        // Go parents without keeping the world position, so the sword sits at the player's origin
        // and moves with the player.
        GameObject sword = Go("Sword", player.transform);
        var swordSprite = sword.AddComponent<SpriteRenderer>();
        // The sword's sprite starts fully transparent, so show lists it with alpha 0.
        swordSprite.color = new Color(1, 1, 1, 0);
        // This attack damages only colliders tagged Enemy.
        Set(sword.AddComponent<PlayerAttack>(), ("DamagableTags", new List<string> { "Enemy" }), ("_swordVFX", swordSprite));
        var reach = sword.AddComponent<CircleCollider2D>();
        // The reach circle sits one unit along the sword's local x axis. With no rotation, that
        // puts it at the player's position plus (1, 0), with a radius of 0.8.
        reach.offset = new Vector2(1, 0);
        reach.radius = 0.8f;
        // The Animator and Animation are added inside the argument list, so they sit on the player
        // as well as in the controller's fields. The attack clip lasts half a second.
        var controller = Set(player.AddComponent<PlayerController>(), ("playerSpeed", 5f), ("animator", player.AddComponent<Animator>()),
            ("_animation", player.AddComponent<Animation>()), ("attackAnimationClip", new AnimationClip { name = "Attack", length = 0.5f }),
            ("OnGamePaused", Raise(_gamePaused)), ("OnPlayerDeath", Raise(_playerDeath)), ("OnPlayerDamaged", Raise(_playerDamaged)));
        var playerInventory = player.AddComponent<PlayerInventory>();
        playerInventory.inventorySO = Inventory;
        // When the player dies, the shared Inventory is cleared.
        Listen(player, _playerDeath, playerInventory.ClearData);

        int[] goal = Goal(stage);
        GameObject vfx = Go("VFX");
        vfx.AddComponent<SpriteRenderer>();
        vfx.AddComponent<ParticleSystem>();
        Set(vfx.AddComponent<DestroyCooldown>(), ("_destroyTimer", 1f));
        Engine.MakePrefab(vfx);
        // Only slots with a nonzero goal get an enemy type. For example, a goal of {0, 2, 0, 1, 0,
        // 0, 0, 0} gives types [1, 3], so only those two vegetables spawn.
        List<int> types = Enumerable.Range(0, 8).Where(i => goal[i] > 0).ToList();
        // Each enemy template is built by Enemy, which makes it a prefab that the spawner then
        // clones.
        var spawner = Set(Go("Spawner").AddComponent<Spawner>(), ("_objectsToSpawn", types.Select(i => Enemy((EVegetebyo)i, vfx)).ToList()),
            ("_spawnRate", 0.5f), ("_maxEnemies", 4));
        // An entry of n spawns n + 1, so these spawn exactly the goal.
        if (stage == 1) Set(spawner, ("_spawnType", 1), ("_countsOfObjectsToSpawn", types.Select(i => goal[i] - 1).ToList()));

        // A new game: RestartData clears the counts before the HUD's Start shows them.
        if (stage == 0) Set(Go("RestartData").AddComponent<RestartData>(), ("_inventoryData", InventoryData), ("_inventory", Inventory));
        // The counters, timer and pause and debug buttons all sit under this one canvas.
        GameObject hud = Canvas("HUD");
        GameObject counters = Go("Inventory", hud.transform, typeof(RectTransform));
        var inventoryUI = Set(counters.AddComponent<InventoryUI>(), ("playerInventory", Inventory));
        // The counter script holds the raiser of _inventoryChanged, which the collect goal listens
        // to below.
        inventoryUI.OnInventoryChanged = Raise(_inventoryChanged);
        // The eight counter texts are named after the EVegetebyo values 0 to 7, in slot order, and
        // each starts at "0".
        for (int i = 0; i < 8; i++) Text(((EVegetebyo)i).ToString(), counters.transform, "0");
        // When an enemy dies, the counter texts are updated.
        Listen(counters, _enemyDeath, inventoryUI.UpdateText);

        GameObject goalObject = Go("LevelCollectGoal");
        var collectGoal = Set(goalObject.AddComponent<LevelCollectGoal>(), ("_inventory_SO", Inventory));
        // A wrapper is made for every slot, including slots whose goal is 0, in the same order as
        // the inventory.
        collectGoal.RecipeWrappers = Enumerable.Range(0, 8).Select(i => new LevelCollectGoal.RecipeWrapper((EVegetebyo)i, goal[i])).ToList();
        // Reaching the goal raises _goalReached. GameFlow's win handler and the win canvas below
        // both respond to it.
        collectGoal.OnFinishedGoal = Raise(_goalReached);
        Listen(goalObject, _inventoryChanged, collectGoal.CheckGoal);

        GameFlow flow = Flow();
        Listen(flow.gameObject, _goalReached, flow.OnPlayerWin);
        Listen(flow.gameObject, _playerDeath, flow.OnPlayerDeath);

        TextMeshProUGUI timer = Text("Timer", hud.transform, "");
        // The countdown starts at 120 seconds and writes into the timer's own text.
        Set(timer.gameObject.AddComponent<CountedownTimer>(), ("startTime", 120f), ("timeText", timer));
        Button("Pause", hud.transform, controller.PauseMenu);
        Button("DebugNext", hud.transform, flow.DebugGoNextLevel);
        // The fight scene gets a pause canvas but does not keep its menu. Pausing reaches the menu
        // only through _gamePaused, which the controller raises.
        PauseCanvas();

        GameObject debugDamage = Go("DebugDamage");
        // The debug object is a circle of radius 1 placed at (6, -3).
        debugDamage.transform.position = new Vector3(6, -3);
        debugDamage.AddComponent<SpriteRenderer>();
        debugDamage.AddComponent<CircleCollider2D>().radius = 1;
        debugDamage.AddComponent<DebugDamage>();

        // The win canvas is built hidden and is shown only when _goalReached is raised.
        GameObject win = NextCanvas("WinCanvas", CookingScenes[stage]);
        Listen(flow.gameObject, _goalReached, (sender, data) => win.SetActive(true));
    }

    /// <summary>
    /// Builds the template for one vegetable enemy. It is named after its enum value, tagged Enemy,
    /// has 2 health and damages only objects tagged Player.
    /// </summary>
    private static GameObject Enemy(EVegetebyo type, GameObject vfx)
    {
        GameObject enemy = Go(type.ToString());
        enemy.tag = "Enemy";
        enemy.AddComponent<SpriteRenderer>();
        enemy.AddComponent<CircleCollider2D>();
        Set(enemy.AddComponent<Health>(), ("maxHealth", 2));
        enemy.AddComponent<Damageable>();
        // The destination setter's target is not set here.
        enemy.AddComponent<AIDestinationSetter>();
        var ai = Set(enemy.AddComponent<BasicAIController>(), ("DamagableTags", new List<string> { "Player" }), ("_vegetebyoType", type), ("VFX", vfx));
        // Each enemy death raises _enemyDeath, which is what the HUD counters listen to.
        ai.OnEnemyDeath = Raise(_enemyDeath);
        Engine.MakePrefab(enemy);
        return enemy;
    }

    private static void Cooking(int stage)
    {
        Camera();
        Audio();
        // The Tile template is made a prefab and handed to the manager as its ButtonPrefab.
        GameObject tile = Go("Tile", null, typeof(RectTransform), typeof(SpriteRenderer));
        Engine.MakePrefab(tile);
        GameObject managerObject = Go("CookingGamemodeManager");
        // Five lane textures, Lane0 to Lane4, match the five lane keys 1 to 5, whose values are
        // lanes 0 to 4. There is one sprite for each of the six recipes.
        var manager = Set(managerObject.AddComponent<CookingGamemodeManager>(), ("currentStage", stage), ("ButtonPrefab", tile),
            ("ButtonTextures", Enumerable.Range(0, 5).Select(i => new Texture2D(64, 64) { name = $"Lane{i}" }).ToList()),
            ("Recipes", Enumerable.Range(0, 6).Select(i => Blank($"Recipe{i}")).ToList()));
        // Finishing a recipe raises _recipeAnnounced. The bubble and ServeInventory both answer it
        // below.
        manager.OnCookingFinishedTemp = Raise(_recipeAnnounced);

        GameObject playerObject = Go("Player");
        playerObject.tag = "Player";
        Set(playerObject.AddComponent<Health>(), ("maxHealth", 3));
        playerObject.AddComponent<Damageable>();
        // The serving player needs the manager and the manager needs the player, so the manager's
        // player field is set afterwards with a second Set.
        var player = Set(playerObject.AddComponent<PlayerControllerServe>(), ("gamemode", manager), ("_inventoryData", InventoryData),
            ("_inventory", Inventory), ("OnGamePaused", Raise(_gamePaused)));
        player.OnPlayerDamage = Raise(_playerDamaged);
        player.OnPlayerDeath = Raise(_playerDeath);
        Set(manager, ("player", player));
        // When the player dies, the cooking round ends as a failure, which shows the failed
        // canvas.
        Listen(managerObject, _playerDeath, (sender, data) => manager.OnEndFail());

        GameObject ui = Canvas("UI");
        GameObject panel = Go("RecipePanel", ui.transform, typeof(RectTransform));
        GameObject serveObject = Go("ServeInventory", ui.transform, typeof(RectTransform));
        var serve = Set(serveObject.AddComponent<ServeInventory>(), ("_buttonsParent", panel));
        serve.Inventory = Inventory;
        for (int i = 0; i < 8; i++) serve.ButtonsTexts.Add(Text(((EVegetebyo)i).ToString(), serveObject.transform, "0"));
        // Six recipe buttons are made, one for each of the manager's Recipes entries, with
        // RecipeIndex matching the position in that list.
        for (int i = 0; i < 6; i++)
        {
            // The button is created with no click action. Its click is routed through the
            // RecipeButton instead.
            Button button = Button($"Recipe{i}", panel.transform, null);
            var recipeButton = button.gameObject.AddComponent<RecipeButton>();
            recipeButton.RecipeIndex = i;
            // A click is routed like this: Button, then RecipeButton.Click, then RecipeClicked,
            // then ServeInventory.BuyRecipe. Whenever the ingredients change, ServeInventory calls
            // every button's UpdateButtonDisability.
            button.onClick.AddListener(recipeButton.Click);
            button.gameObject.AddComponent<OnButtonHover>();
            serve.OnIngredientsChangedPred.AddListener(recipeButton.UpdateButtonDisability);
            recipeButton.RecipeClicked.AddListener(serve.BuyRecipe);
        }

        GameObject tooltip = Go("Tooltip", ui.transform, typeof(RectTransform), typeof(Image));
        Text("TooltipMessage", tooltip.transform, "");
        // The ingredient container has no parent. It becomes a prefab with an Icon image and a
        // Count text, and the tooltip fills it in.
        GameObject container = Go("IngredientContainer", null, typeof(RectTransform));
        Go("Icon", container.transform, typeof(RectTransform), typeof(Image));
        Text("Count", container.transform, "");
        container.AddComponent<TooltipContainer>();
        Engine.MakePrefab(container);
        // The vegetable sprites are named after EVegetebyo in slot order, one for each of the
        // eight slots.
        Set(tooltip.AddComponent<TooltipManager>(), ("_vegetableSprites", Enumerable.Range(0, 8).Select(i => Blank(((EVegetebyo)i).ToString())).ToList()),
            ("_ingredienceContainer", container), ("_offset", 40f));

        Image bubble = Go("Bubble", ui.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        Image customer = Go("Customer", ui.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        // There are three customer sprites, Customer0 to Customer2, for the customer image to
        // switch between.
        var bubbleUI = Set(Go("BubbleUI").AddComponent<BubbleUIUpdate>(), ("_cookingGamemodeManager", manager), ("_imageToUpdate", bubble),
            ("_customer", customer), ("_customerSprites", Enumerable.Range(0, 3).Select(i => Blank($"Customer{i}")).ToList()));
        Listen(bubbleUI.gameObject, _recipeAnnounced, bubbleUI.UpdateImage);
        Listen(serveObject, _recipeAnnounced, serve.CookingFinished);

        // The text starts at "3x", matching the player's maxHealth of 3, and is rewritten when
        // _playerDamaged is raised.
        TextMeshProUGUI health = Text("HealthText", ui.transform, "3x");
        var healthText = health.gameObject.AddComponent<HealthText>();
        Set(health.gameObject.AddComponent<CookHealth>(), ("_cookingGamemodeManager", manager));
        Listen(health.gameObject, _playerDamaged, healthText.SetTextHealth);

        // Unlike in the fight scene, the serving player keeps a direct reference to the pause
        // menu.
        Set(player, ("pauseMenu", PauseCanvas()));
        // Flow is created here only for its _gamePaused listener, so the returned object is not
        // kept.
        Flow();
        // The next fight level wraps around: stage 2 leads back to Level1.
        GameObject complete = NextCanvas("CompleteCanvas", FightLevels[(stage + 1) % 3]);
        manager.OnCookingFinished_Completely.AddListener(() => complete.SetActive(true));
        // The failed canvas has no buttons, only its text, and is shown when OnCookingFailed
        // fires.
        GameObject failed = Canvas("FailedCanvas");
        Text("Failed", failed.transform, "Failed!");
        failed.SetActive(false);
        manager.OnCookingFailed.AddListener(() => failed.SetActive(true));
    }

    /// <summary>
    /// The MainCamera tag is what Camera.main looks for. A z of -10 keeps the camera in front of
    /// the 2D scene, and an orthographic size of 5 shows five units above and below its centre.
    /// </summary>
    private static GameObject Camera()
    {
        GameObject camera = Go("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 5;
        return camera;
    }

    /// <summary>
    /// Every scene gets the same two music tracks and five sound effects.
    /// </summary>
    private static void Audio()
    {
        var audio = Go("AudioManager").AddComponent<AudioManager>();
        audio.musicArray = Sounds("fightmusic", "cookmusic");
        audio.soundArray = Sounds("Dash", "grunt", "waw", "squirt", "Ohnyo");
    }

    /// <summary>
    /// Each sound's clip takes the sound's own name, so a sound that plays is reported by that
    /// name.
    /// </summary>
    private static AudioManager.Sound[] Sounds(params string[] names) =>
        names.Select(n => new AudioManager.Sound { name = n, _audioClip = new AudioClip { name = n } }).ToArray();

    /// <summary>
    /// Builds the GameFlow used by both kinds of scene. It holds both inventories and slows or
    /// restores game time when _gamePaused is raised.
    /// </summary>
    private static GameFlow Flow()
    {
        var flow = Set(Go("GameFlow").AddComponent<GameFlow>(), ("_inventoryData", InventoryData), ("_inventory", Inventory));
        Listen(flow.gameObject, _gamePaused, flow.PauseGameDilatation);
        return flow;
    }

    private static PauseMenu PauseCanvas()
    {
        // Only the Canvas component is disabled; the object stays active. Its listener therefore
        // stays on an active object, and show leaves the buttons out until the canvas is enabled
        // again.
        GameObject pause = Canvas("PauseCanvas");
        pause.GetComponent<Canvas>().enabled = false;
        var menu = Set(pause.AddComponent<PauseMenu>(), ("canvas", pause.GetComponent<Canvas>()), ("OnGamePaused", Raise(_gamePaused)));
        Button("Resume", pause.transform, menu.Resume);
        Button("Exit", pause.transform, menu.ExitGameButton);
        Listen(pause, _gamePaused, menu.OnPauseGame);
        return menu;
    }

    /// <summary>A hidden canvas whose Next button loads the scene and whose Quit button ends the game.</summary>
    private static GameObject NextCanvas(string name, string sceneName)
    {
        // The whole object is deactivated only after the buttons and logic are added. This keeps
        // it, and everything under it, out of show and out of lookups by name until it is
        // activated.
        GameObject canvas = Canvas(name);
        var logic = Set(canvas.AddComponent<NextLevelCanvasLogic>(), ("sceneName", sceneName));
        Button("Next", canvas.transform, logic.NextButtonClick);
        Button("Quit", canvas.transform, logic.QuitButtonClick);
        canvas.SetActive(false);
        return canvas;
    }

    /// <summary>
    /// There is one slot for each EVegetebyo value, 0 to 7, and every slot starts at 0.
    /// </summary>
    private static IngredientsItems Inventory8()
    {
        var items = ScriptableObject.CreateInstance<IngredientsItems>();
        items.inventory = new int[8];
        return items;
    }

    /// <summary>
    /// The texture's name becomes the sprite's name, and that name is what show prints for the
    /// sprite.
    /// </summary>
    private static Sprite Blank(string name) => Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero);

    /// <summary>
    /// Go parents without keeping the world position, so a child starts at its parent's origin. A
    /// RectTransform in the component list makes the object's transform a UI transform.
    /// </summary>
    private static GameObject Go(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Canvases are always created at the root, with no parent.
    /// </summary>
    private static GameObject Canvas(string name) => Go(name, null, typeof(RectTransform), typeof(Canvas));

    private static TextMeshProUGUI Text(string name, Transform parent, string text)
    {
        var label = Go(name, parent, typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A null onClick leaves the button with no listener, for callers that wire the click
    /// themselves.
    /// </summary>
    private static Button Button(string name, Transform parent, UnityAction onClick)
    {
        var button = Go(name, parent, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    private static GameEvent Raise(GameEvent_SO asset) => Set(new GameEvent(), ("_gameEvent_SO", asset));

    /// <summary>
    /// Each call adds its own EventListeners component, so one object can answer several events, as
    /// GameFlow does.
    /// </summary>
    private static void Listen(GameObject go, GameEvent_SO asset, UnityAction<Component, object> response)
    {
        var listener = go.AddComponent<EventListeners>();
        listener.Event = asset;
        listener.Response = new CustomGameEvent();
        listener.Response.AddListener(response);
    }

    /// <summary>Sets serialized fields, private ones too, as Unity's scene loader does.</summary>
    public static T Set<T>(T target, params (string Name, object Value)[] values)
    {
        // Both public and private instance fields are searched, because serialized fields are
        // often private.
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        foreach ((string name, object value) in values)
        {
            FieldInfo field = null;
            // The search climbs from the runtime type through its base classes, trying the plain
            // field and then an auto-property's backing field. A name found in no class runs the
            // type down to null and throws a NullReferenceException.
            for (Type type = target.GetType(); field == null; type = type.BaseType)
                field = type.GetField(name, flags) ?? type.GetField($"<{name}>k__BackingField", flags);
            // An int is converted only for enum fields. For example, ("_spawnType", 1) becomes the
            // enum value 1. Every other value is stored as it is, so it has to fit the field's
            // type.
            field.SetValue(target, field.FieldType.IsEnum && value is int i ? Enum.ToObject(field.FieldType, i) : value);
        }
        return target;
    }
}
