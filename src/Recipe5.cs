using UnityEngine;

public class Recipe5 : BaseRecipe
{
    public Recipe5()
    {
        message = "The best vegetable only cake. Only the best Chefs can make it.";
        ingredientsRequired = new int[] { 1, 1, 1, 1, 1, 1, 1, 0 };
        numberOfTiles = 40;
        // 40 tiles at 0.6 s spacing: the last spawns at 23.9 s.
        spawnSpeed = 0.6f;
        tileSpeed = 7.2f;
        Random.InitState(3141521); // Ensure that the recipe is always the same
        setupRecipe();
    }
}
