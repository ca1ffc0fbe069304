using UnityEngine;

public class Recipe1 : BaseRecipe
{
    public Recipe1()
    {
        message = "This salad has more calories than you'd imagine.";
        ingredientsRequired = new int[] { 7, 6, 0, 0, 0, 0, 0, 0 };
        numberOfTiles = 15;
        tileSpeed = 6f;
        // Reseeds the shared generator, so later random calls follow from this seed.
        Random.InitState(8008); // Ensure that the recipe is always the same
        setupRecipe();
    }
}
