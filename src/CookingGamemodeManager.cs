/*
 * Runs the lane-based cooking rhythm game. A recipe's timed tiles spawn above five lanes and fall
 * on each physics step. The player must hit each tile with the matching key while it overlaps the
 * lane's translucent ghost button. Spawning and movement run only while isCooking is set, and
 * StartRecipe resets the clock and counters. Every removed tile counts toward completion, whether
 * it was hit or fell off. At the recipe's total the manager waits, advances the stage's recipe
 * queue, and raises the next-recipe or stage-complete event. Early presses, presses on empty lanes
 * and fallen tiles each cost the serving player one hitpoint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;


public class CookingGamemodeManager : MonoBehaviour
{
    [SerializeField]
    private int currentStage = 0;
    [SerializeField]
    private int currentRecipeInStage = 0;
    [SerializeField] private TextMeshProUGUI pointsText;
    [SerializeField] private PlayerControllerServe player;
    [SerializeField] private GameObject ButtonPrefab;
    [SerializeField] private GameObject NextRecipeIllustrator; 
    [SerializeField] private float tileSpeed = 1f;
    [field: SerializeField]
    public List<BaseRecipe> recipes { get; set; } = new List<BaseRecipe>();

    /// <summary>
    /// Holds one tile list per lane, indexed by KeyPressId. Tiles are kept in spawn order, so index
    /// 0 is the lowest tile and is the one the key check tests.
    /// </summary>
    private List<List<GameObject>> rows = new List<List<GameObject>> ();
    
    /// <summary>
    /// Half-width of the hit window: a tile counts as hit when its y is within ±0.25 of the ghost's
    /// y.
    /// </summary>
    private const float MIN_DISTANCE_TO_ACCEPT_BUTTON = 0.25f;
    /// <summary>
    /// Tiles spawn this far above the ghost row, so they start at y = 4 while the ghosts sit at -4.
    /// </summary>
    private const float BUTTON_Y_OFFSET = 8;
    private const float GHOST_BUTTON_Y_OFFSET = -4;
    
    /// <summary>
    /// Anchor for each lane's ghost and spawn point, indexed by KeyPressId. Lanes are 2 units
    /// apart, from x -8 to 0.
    /// </summary>
    private Vector2[] POSITION_OF_ROWS = new Vector2[]
    {
        new Vector2(-8, GHOST_BUTTON_Y_OFFSET),
        new Vector2(-6, GHOST_BUTTON_Y_OFFSET),
        new Vector2(-4, GHOST_BUTTON_Y_OFFSET),
        new Vector2(-2, GHOST_BUTTON_Y_OFFSET),
        new Vector2(0, GHOST_BUTTON_Y_OFFSET)
    };

    /// <summary>
    /// Pre-sized to five empty slots so lanes 0–4 can be indexed once the inspector fills them.
    /// </summary>
    [SerializeField]
    private List<Texture2D> ButtonTextures = new List<Texture2D>(new Texture2D[5]);

    /// <summary>
    /// Sprites indexed by recipe index. They are sent with OnCookingFinishedTemp to show the
    /// upcoming dish.
    /// </summary>
    [SerializeField]
    private List<Sprite> Recipes = new List<Sprite>();

    private List<GameObject> ghostButtons = new List<GameObject>();

    public UnityEngine.Events.UnityEvent OnCookingStarted = new UnityEngine.Events.UnityEvent();
    /// <summary>
    /// Raised with the next recipe's sprite at Start and after each finished recipe that is not the
    /// last of its stage.
    /// </summary>
    public CozyGameEvent.GameEvent OnCookingFinishedTemp = new CozyGameEvent.GameEvent();
    public UnityEngine.Events.UnityEvent OnCookingFinished_Completely = new UnityEngine.Events.UnityEvent();
    public UnityEngine.Events.UnityEvent OnCookingFailed = new UnityEngine.Events.UnityEvent();

    private bool isCooking = false;
    private int currentRecipe;
    /// <summary>
    /// Number of removals that ends the recipe: recipeData.Count - 1, because spawning skips entry
    /// 0.
    /// </summary>
    private int totalButtonsToDestroy = 0;
    private int currentButtonsDestroyed = 0;

    /// <summary>
    /// Index of the last spawned recipeData entry; spawning resumes at the entry after it.
    /// </summary>
    private int createdTilesIndex = 0;
    private float timeSinceCookingStart = 0f;

    void Awake()
    {
    }

    /// <summary>
    /// Lanes must exist before ghosts are created. Ghosts start hidden, then the sprite for the
    /// stage's first queued recipe is announced. RecipeQueue returns null for a stage outside 0–2,
    /// which would throw here.
    /// </summary>
    private void Start()
    {
        for (int i = 0; i < 5; i++)
        {
            rows.Add(new List<GameObject>());
        }

        InitializeShadowButtons();
        InitializeRecipes();
        ToggleGhostButtons(false);
        int currentRecipeIndex = RecipeQueue.getQueueForStage(currentStage)[currentRecipeInStage];
        OnCookingFinishedTemp.Invoke(this, this.Recipes[currentRecipeIndex]);
    }

    void FixedUpdate()
    {
        if (isCooking)
        {
            UpdateTimeAndCreateTiles();
            MoveTiles();   
        }
    }

    public void KeyPressed(KeyPressId keyId)
    {
        if (isCooking)
        {
            CheckTileInKeyPressRow(keyId);
        }
    }

    /// <summary>
    /// Moves every tile down at tileSpeed units per second. A tile below y = -5, one unit past the
    /// ghosts, is destroyed, costs a hitpoint and counts toward completion. Removals are collected
    /// and applied after the loops so the lists are not changed while being walked.
    /// </summary>
    public virtual void MoveTiles()
    {
        var removedTiles = new List<(int, int)>();

        for (int i = 0; i < rows.Count; i++)
        {
            for (int j = 0; j < rows[i].Count; j++)
            {
                RectTransform rt = rows[i][j].GetComponent<RectTransform> ();
                rt.position -= new Vector3(0, tileSpeed, 0) * Time.fixedDeltaTime;
                if (rt.position.y < -5)
                {
                    DestroyButton(rows[i][j]);
                    removedTiles.Add((i, j));
                    takeHitpoint();
                }
            }
        }
        foreach(var removedTile in removedTiles)
        {
            rows[removedTile.Item1].RemoveAt(removedTile.Item2);
        }
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed step, so this clock advances in step
    /// with MoveTiles.
    /// </summary>
    private void UpdateTimeAndCreateTiles()
    {
        timeSinceCookingStart += Time.deltaTime;
        // Spawns entries in order until it reaches one whose spawnTime is still ahead. Starting at
        // createdTilesIndex + 1 means entry 0 is never spawned. For example, with spawnSpeed 1 and
        // 2.7 s elapsed, entries 1 (1.5 s) and 2 (2.5 s) spawn and entry 3 (3.5 s) waits.
        for(int i = createdTilesIndex+1; i < recipes[currentRecipe].recipeData.Count; i++)
        {
            if(timeSinceCookingStart < recipes[currentRecipe].recipeData[i].spawnTime)
            {
                break;
            }

            createdTilesIndex = i;

            // Create new tile
            KeyPressId key = recipes[currentRecipe].recipeData[i].key;
            rows[(int)key].Add(createButton(new Color(1f, 1f, 1f, 1f), key, new Vector2(0, BUTTON_Y_OFFSET)));
        }
    }

    /// <summary>
    /// A recipe's position in this list is the recipe index used by RecipeQueue and the Recipes
    /// sprite list. Each constructor builds its chart immediately.
    /// </summary>
    public void InitializeRecipes()
    {
        recipes.Add(new Recipe0());
        recipes.Add(new Recipe1());
        recipes.Add(new Recipe2());
        recipes.Add(new Recipe3());
        recipes.Add(new Recipe4());
        recipes.Add(new Recipe5());
    }

    /// <summary>
    /// Requires InitializeRecipes to have run. The recipe's own tileSpeed replaces the inspector
    /// value.
    /// </summary>
    public void StartRecipe(int recipeIndex)
    {
        isCooking = true;
        currentRecipe = recipeIndex;
        totalButtonsToDestroy = recipes[recipeIndex].recipeData.Count - 1;
        currentButtonsDestroyed = 0;

        timeSinceCookingStart = 0f;
        createdTilesIndex = 0;

        // Set snelheid
        tileSpeed = recipes[recipeIndex].tileSpeed;

        OnCookingStarted.Invoke();
    }

    private void InitializeShadowButtons()
    {
        for (int i = 0; i < 5; i++)
        {
            ghostButtons.Add(createButton(new Color(1f, 1f, 1f, 0.2f), (KeyPressId) i, Vector2.zero));
        }
    }

    /// <summary>
    /// Rewinding first restarts the punch tweens from the ghost's rest scale and position, so rapid
    /// presses do not pile up offsets.
    /// </summary>
    private void CheckTileInKeyPressRow(KeyPressId keyId)
    {
        var ghostButton = ghostButtons[(int)keyId];
        ghostButton.transform.DORewind(true);
        ghostButton.transform.DOPunchScale(new Vector3(0.03f, 0.03f, 0.03f), 0.15f, 10, 1);
        ghostButton.transform.DOPunchPosition(new Vector3(-0.2f, -0.2f, -0.2f), 0.15f, 10, 1, false);

        // Miss if row is empty
        if (rows[(int)keyId].Count <= 0)
        {
            takeHitpoint();
            return;
        }

        // A positive value means the lowest tile is still above the ghost. A tile at y -3.9 gives
        // 0.1, which is hit. A tile at -3.5 gives 0.5, which costs a hitpoint and leaves the tile
        // in place. Below -4.25 the press does nothing and MoveTiles handles the tile.
        float distanceToGhost = rows[(int)keyId][0].GetComponent<RectTransform>().position.y - POSITION_OF_ROWS[(int) keyId].y;
        
        // Missed, should return midden in row
        if(distanceToGhost >= MIN_DISTANCE_TO_ACCEPT_BUTTON)
        {
            takeHitpoint();
        }
        else if(distanceToGhost >= -MIN_DISTANCE_TO_ACCEPT_BUTTON)
        {
            DestroyButton(rows[(int)keyId][0]);
            rows[(int)keyId].RemoveAt(0);
        }
    }

    public int GetExpectedRecipe()
    {
        return RecipeQueue.getQueueForStage(currentStage)[currentRecipeInStage];
    }

    /// <summary>
    /// Shared by hits and fall-offs, so missed tiles also count toward completion. Reaching the
    /// total stops cooking and schedules the finish after one second.
    /// </summary>
    private void DestroyButton(GameObject button)
    {
        Destroy(button);
        
        currentButtonsDestroyed += 1;
        if(currentButtonsDestroyed == totalButtonsToDestroy)
        {
            isCooking = false;
            StartCoroutine(FinishCookingRecipe(1));
        }
    }

    IEnumerator FailedCookingRecipe(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        isCooking = false;
        // The failed recipe's tiles leave the lanes, so none of them count toward the next recipe.
        foreach (List<GameObject> row in rows)
        {
            // Each remaining tile object is destroyed before its list is cleared; clearing alone
            // would leave the objects in the scene.
            row.ForEach(Destroy);
            row.Clear();
        }
        OnCookingFailed.Invoke();
    }

    /// <summary>
    /// Stops spawning immediately. After 0.5 s it advances the stage queue, as a success does, and
    /// empties the lanes.
    /// </summary>
    public void OnEndFail() {
        isCooking = false;
        StartCoroutine(FinishCookingRecipe(0.5f));
        StartCoroutine(FailedCookingRecipe(0.5f));
    }

    /// <summary>
    /// Increments the stage position before comparing it with the queue length. With queue {0,1},
    /// position 0 moves to 1 and announces recipe 1; position 1 moves to 2 and raises
    /// stage-complete.
    /// </summary>
    IEnumerator FinishCookingRecipe(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        currentRecipeInStage++;
        if (currentRecipeInStage < RecipeQueue.getQueueForStage(currentStage).Count)
        {
            int nextRecipeIndex = RecipeQueue.getQueueForStage(currentStage)[currentRecipeInStage];
            OnCookingFinishedTemp.Invoke(this, this.Recipes[nextRecipeIndex]);
        }
        else
        {
            OnCookingFinished_Completely.Invoke();
        }
        
    }

    public void ToggleGhostButtons(bool toggle)
    {
        foreach(GameObject buttonsObject in ghostButtons)
        {
            buttonsObject.SetActive(toggle);
        }
    }

    /// <summary>
    /// Places the button at the lane anchor plus the offset and applies the tint. Builds its sprite
    /// from the lane's texture with a bottom-left pivot (Vector2.zero), then scales it to 0.1.
    /// </summary>
    private GameObject createButton(Color color, KeyPressId keyId, Vector2 offsetPosition)
    {
        GameObject button = Instantiate(ButtonPrefab, POSITION_OF_ROWS[(int) keyId] + offsetPosition, Quaternion.identity);
        SpriteRenderer sr = button.GetComponent<SpriteRenderer>();
        sr.color = color;
        sr.sprite = Sprite.Create(ButtonTextures[(int) keyId], new Rect(0f, 0f, ButtonTextures[(int) keyId].width, ButtonTextures[(int) keyId].height), Vector2.zero);
        button.transform.localScale = new Vector2(0.1f, 0.1f);

        return button;
    }

    /// <summary>
    /// Every miss routes here; the damage goes through the serving player's Damageable.
    /// </summary>
    public void takeHitpoint()
    {
        player.Damageable.InflictDamage(1);
    }
}
