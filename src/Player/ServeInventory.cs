/*
 * Spends collected ingredients on recipes in the cooking mode. Counts live in the Inventory asset,
 * indexed by EVegetebyo, and costs come from CookingGamemodeManager.recipes. BuyRecipe checks that
 * the player can afford the recipe. If it is the recipe the manager expects, it spends the
 * ingredients and starts cooking; otherwise it takes a hitpoint. After a spend, two events send an
 * affordability predicate and the new counts, and the counts also refresh the button labels.
 */
using System;
using System.Collections.Generic;
using Player;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    public class ServeInventory : MonoBehaviour
    {
        private CookingGamemodeManager _cookingGamemodeManager;
        [SerializeField] private GameObject _buttonsParent;
        public List<TextMeshProUGUI> ButtonsTexts = new List<TextMeshProUGUI>();
        public IngredientsItems Inventory;
        /// <summary>
        /// Carries the CanAfford(int) method, so listeners can test any recipe index without
        /// holding a reference to this class.
        /// </summary>
        public UnityEvent<Func<int,bool>> OnIngredientsChangedPred = new UnityEvent<Func<int,bool>>();
        public UnityEvent<int[]> OnIngredientsChangedInv = new UnityEvent<int[]>();
        private static int[] intArray;
        
        ServeInventory(){}

        private void Awake()
        {
            // Looked up in Awake so Start and the button callbacks can rely on it; the scene must
            // contain a CookingGamemodeManager.
            _cookingGamemodeManager = FindObjectOfType<CookingGamemodeManager>();
            LoadIngredients();
        }

        void Start()
        {
            // UpdateButtons is added before the first Invoke so the labels show the starting
            // counts at once.
            OnIngredientsChangedInv.AddListener(UpdateButtons);
            OnIngredientsChangedInv.Invoke(GetAllIngredienceCounts());
            OnIngredientsChangedPred.Invoke(CanAfford);
        }
        void UpdateButtons(int[] inv)
        {
            // Stops at the shorter of the counts and the labels, so any extra labels keep their
            // old text.
            for (int i = 0; i < inv.Length && i < ButtonsTexts.Count; i++)
            {
                ButtonsTexts[i].text = inv[i].ToString();
            }
        }

        public void CookingFinished(Component sender, object data)
        {
            _buttonsParent.SetActive(true);
            _cookingGamemodeManager.ToggleGhostButtons(false);
        }
        public int[] GetAllIngredienceCounts()
        {
            int[] array = new int[8];
            // Reads indices up to 7 from ONYO onward, so the inventory array needs at least eight
            // entries.
            for (EVegetebyo i = EVegetebyo.ONYO; (int)i < 8; i++)
            {
                array[(int)i] = GetIngredienceCount(i);
            }

            return array;
        }

        public int GetIngredienceCount(EVegetebyo eVegetebyo)
        {
            return Inventory.inventory[(int)eVegetebyo];
        }

        public void SetIngredientValue(EVegetebyo eVegetebyo, int newValue)
        {
            Inventory.inventory[(int)eVegetebyo] = newValue;
        }

        int[] GetCostFromIdx(int recipeIdx)
        {
            return _cookingGamemodeManager.recipes[recipeIdx].ingredientsRequired;
        }

        public bool CanAfford(int recipeIdx)
        {
            return CanAfford(GetCostFromIdx(recipeIdx));
        }

        public bool CanAfford(int[] recipeCost)
        {
            // Compares each cost entry with the count at the same index: cost {2,0,1} against
            // counts {2,5,0} fails at index 2; slots past the cost's length are not checked.
            for (int i = 0; i < recipeCost.Length; i++)
            {
                if (recipeCost[i] > GetIngredienceCount((EVegetebyo)i))
                    return false;
            }
            return true;
        }

        public void BuyRecipe(int recipeIdx)
        {
            // An unaffordable click does nothing; an affordable but unexpected recipe takes a
            // hitpoint and spends nothing.
            if (CanAfford(recipeIdx))
            {
                if (recipeIdx == _cookingGamemodeManager.GetExpectedRecipe())
                {
                    Spend(recipeIdx);
                    _cookingGamemodeManager.StartRecipe(recipeIdx);
                    // The recipe buttons stay hidden until CookingFinished turns them back on.
                    _buttonsParent.SetActive(false);
                    _cookingGamemodeManager.ToggleGhostButtons(true);
                }
                else
                {
                    _cookingGamemodeManager.takeHitpoint();
                }
            }
        }

        void Spend(int recipeIdx)
        {
            Spend(GetCostFromIdx(recipeIdx));
        }

        void Spend(int[] recipeCost)
        {
            for (int i = 0; i < recipeCost.Length; i++)
            {
                // Subtracts in place; callers check CanAfford first, so no count drops below zero.
                SetIngredientValue((EVegetebyo)i, GetIngredienceCount((EVegetebyo)i) - recipeCost[i]);
            }
            
            OnIngredientsChangedPred.Invoke(CanAfford);
            OnIngredientsChangedInv.Invoke(GetAllIngredienceCounts());
        }

        public void LoadIngredients()
        {
            intArray =
                JsonUtility.FromJson<int[]>(PlayerPrefs.GetString("MyArrayKey"));
        }
    }
}
