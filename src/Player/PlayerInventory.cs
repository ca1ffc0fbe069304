/*
 * Keeps per-vegetable counts in a shared IngredientsItems asset, adding one to a slot when a
 * collected EVegetebyo arrives and zeroing every slot on a clear event.
 */
using Player;
using UnityEngine;

namespace Player
{
    public class PlayerInventory : MonoBehaviour
    {
        public IngredientsItems inventorySO;

        void InitalizeInventory(){
            for(int i = 0; i < inventorySO.inventory.Length; i++)
            {
                inventorySO.inventory[i] = 0;
            }
        }
    
        //este metodo es el listener del evento recolectar
        public void UpdateInventory(Component sender,object data)
        {
            // The enum value is the array index, so it must be below the array length; data of any
            // other type is ignored.
            if(data is EVegetebyo)
                inventorySO.inventory[(int)data] += 1;
        }

        public void ClearData(Component sender, object data)
        {
            for(int i = 0; i < inventorySO.inventory.Length; i++)
            {
                inventorySO.inventory[i] = 0;
            }
        }

    }
}
