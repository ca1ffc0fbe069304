/*
 * On Start, sets every slot of both inventory assets to zero, using the first asset's length; the
 * second asset needs at least as many slots.
 */
using UnityEngine;

public class RestartData : MonoBehaviour
{
    [SerializeField]
    private IngredientsItems _inventoryData;

    [SerializeField]
    private IngredientsItems _inventory;

    private void Start()
    {
        //change checkpoint to new values
        for (int i = 0; i < _inventoryData.inventory.Length; i++)
        {
            _inventoryData.inventory[i] = 0;
            _inventory.inventory[i] = 0;
        }
    }
}
