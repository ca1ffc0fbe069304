using UnityEngine;

public class Recipe4 : BaseRecipe
{
    public Recipe4()
    {
        message = "Ratatouille. No rats in it.";
        ingredientsRequired = new int[] { 2, 3, 0, 4, 6, 8, 10, 0 };
        numberOfTiles = 28;
        // 28 tiles at 0.7 s spacing: the last spawns at 19.4 s.
        spawnSpeed = 0.7f;
        tileSpeed = 7f;
        Random.InitState(420); // Ensure that the recipe is always the same
        setupRecipe();
    }
}
