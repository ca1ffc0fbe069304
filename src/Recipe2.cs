using UnityEngine;

public class Recipe2 : BaseRecipe
{
    public Recipe2()
    {
        message = "Fried onion rings. Those onions had a family. You monster.";
        ingredientsRequired = new int[] { 2, 1, 9, 8, 6, 0, 0, 0 };
        numberOfTiles = 20;
        // 20 tiles at 0.8 s spacing: the last spawns at 15.7 s.
        spawnSpeed = 0.8f;
        tileSpeed = 6.5f;
        Random.InitState(800816); // Ensure that the recipe is always the same
        setupRecipe();
    }
}
