/*
 * Base for recipe charts: a subclass sets the tile count, spacing and speed, then calls
 * setupRecipe to fill recipeData with timed tiles, each assigned to a lane.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseRecipe
{
    public List<RecipeData> recipeData { get; protected set; }
    public int[] ingredientsRequired { get; protected set; }
    public float tileSpeed { get; set; } = 1.5f;

    protected int numberOfTiles;
    protected float spawnSpeed = 1f;

    protected BaseRecipe()
    {
        recipeData = new List<RecipeData>();
    }

    public string message { get; protected set; }
    public void setupRecipe()
    {
        for (int i = 0; i < numberOfTiles; i++)
        {
            // Lane is i plus a random 0–10 offset, mod 5. For example, i=3 with value 0.42 gives
            // 7.2, and 7 % 5 is lane 2. The result depends on the shared UnityEngine.Random state
            // when this runs.
            int availableKey = ((int) (i + Random.value * 10)) % 5;
            recipeData.Add(
                new RecipeData(
                    0.5f + i * spawnSpeed, // spawnTime
                    (KeyPressId) availableKey // key
                ));
        }
    }
}
