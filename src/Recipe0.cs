using UnityEngine;

public class Recipe0 : BaseRecipe
{
    public Recipe0 ()
    {
        message = "Made from the life fluids of the Tomato. Metal.";
        // One count per ingredient slot, eight slots.
        ingredientsRequired = new int[] { 5, 8, 0, 0, 0, 0, 0, 0 };
        numberOfTiles = 15;
        tileSpeed = 5f;
        // The seed is set just before setupRecipe so the lane order repeats each build; it also
        // resets the shared random state.
        Random.InitState(1234); // Ensure that the recipe is always the same
        setupRecipe();
    }
}
