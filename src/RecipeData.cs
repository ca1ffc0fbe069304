/// <summary>
/// Holds one tile's spawn time in seconds and its lane key.
/// </summary>
public class RecipeData
{
    public float spawnTime { get; set; }
    public KeyPressId key { get; set; }

    public RecipeData(float spawnTime, KeyPressId key)
    {
        this.spawnTime = spawnTime;
        this.key = key;
    }
}
