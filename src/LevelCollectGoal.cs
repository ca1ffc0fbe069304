/*
 * Sets how many of each of eight ingredients a level needs and ends the level once the shared
 * inventory asset holds them. Reset fills the inspector list with one zero entry for each
 * vegetable type. Start copies each entry's SingleGoal into Goal, and CheckGoal, called as an
 * event listener, compares the two slot by slot.
 */
using CozyGameEvent;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelCollectGoal : MonoBehaviour
{
    [HideInInspector]
    public int[] Goal;

    [Header("Do not change EVegetebyo type, its for display only, has no effect -> right click and reset, if you fuck up, changes to default")]
    public List<RecipeWrapper> RecipeWrappers = new List<RecipeWrapper>();

    [System.Serializable]
    public struct RecipeWrapper
    {
        [SerializeField]
        public EVegetebyo _EVegetebyo;
        public int SingleGoal;

        public RecipeWrapper(EVegetebyo eVegetebyo, int singleGoal)
        {
            _EVegetebyo = eVegetebyo;
            SingleGoal = singleGoal;
        }
    }


    [SerializeField]
    private IngredientsItems _inventory_SO;

    public GameEvent OnFinishedGoal;
    public void CheckGoal(Component sender, object data)
    {
        for (int i = 0; i < 8; i++)
        {
            // Any slot below its target ends the check early, e.g. 3 onions against a goal of 4.
            if (_inventory_SO.inventory[i] < Goal[i])
            {
                return;
            }
        }

        //Levelent einleiten kommt hier true im um den endscreen zu starten
        Time.timeScale = 0;
        // Time is frozen first, then true is sent to the listeners of the finished goal.
        OnFinishedGoal.Invoke(this, true);
    }

    // Start is called before the first frame update
    void Start()
    {
        Goal = new int[8];

        for (int i = 0; i < 8; i++)
        {
            // The list needs at least eight entries; slots follow list order, not the _EVegetebyo
            // field.
            Goal[i] = RecipeWrappers[i].SingleGoal;
        }
    }

    private void Reset()
    {
        RecipeWrappers = new List<RecipeWrapper>();

        for (EVegetebyo i = EVegetebyo.ONYO; (int)i < 8; i++)
        {
            RecipeWrappers.Add(new RecipeWrapper(i, 0));
        }
    }
}
