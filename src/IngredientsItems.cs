/*
 * Asset that holds an int count for each slot; data saved under the old name vegetebyos still
 * loads into inventory.
 */
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu]
public class IngredientsItems : ScriptableObject
{
    [FormerlySerializedAs("vegetebyos")]
    public int[] inventory;

    public IngredientsItems(int size)
    {
        inventory = new int[size];
    }
}
