/*
 * Shows the player's ingredient counts in child text fields and increments one count when an event
 * names its index.
 */
using CozyGameEvent;
using TMPro;
using UnityEngine;

public class InventoryUI : MonoBehaviour
{
    [SerializeField]
    private IngredientsItems playerInventory;

    private TextMeshProUGUI[] _ingredientCounters;
    public GameEvent OnInventoryChanged;

    private void Start()
    {
        // Counters are matched to inventory slots by child order, so the i-th text shows
        // inventory[i].
        _ingredientCounters = GetComponentsInChildren<TextMeshProUGUI>();
        
        for (int i = 0; i < _ingredientCounters.Length; i++)
        {
            _ingredientCounters[i].text = playerInventory.inventory[i].ToString();
        }
    }

    public void UpdateText(Component sender, object data)
    {
        // data must be a boxed int ingredient index; any other type makes this cast throw.
        playerInventory.inventory[(int)data] += 1;
        _ingredientCounters[(int)data].text = playerInventory.inventory[(int)data].ToString();
        OnInventoryChanged.Invoke(this, null);
    }
}
