using UnityEngine;

public class PlayerKillerScript : MonoBehaviour
{
    public Damageable PlayerDamage;
    
    /// <summary>
    /// Serialized for the inspector; nothing in this class reads it.
    /// </summary>
    [SerializeField] private EVegetebyo vegyoType;

    // Update is called once per frame
    void Update()
    {

    }
}
