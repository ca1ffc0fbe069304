using UnityEngine;

public class Recipe3 : BaseRecipe
{
    public Recipe3()
    {
        message = "Skewered vegetables. Still breathing.";
        ingredientsRequired = new int[] { 4, 4, 2, 7, 3, 0, 0, 0 };
        numberOfTiles = 23;
        // 23 tiles at 0.8 s spacing: the last spawns at 18.1 s.
        spawnSpeed = 0.8f;
        tileSpeed = 7f;
        Random.InitState(6969); // Ensure that the recipe is always the same
        setupRecipe();
    }
}
