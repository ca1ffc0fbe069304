/*
 * Button that reports its RecipeIndex through RecipeClicked when clicked; a check passed in by the
 * caller, such as an affordability test, decides whether the button can be pressed.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RecipeButton : MonoBehaviour
{
    public UnityEvent<int> RecipeClicked = new UnityEvent<int>();
    public int RecipeIndex;
    private Button button;

    public void Click()
    {
        RecipeClicked.Invoke(RecipeIndex);
    }

    public void UpdateButtonDisability(Func<int, bool> CanAffordCheck)
    {
        // Awake must already have cached the Button.
        button.interactable = CanAffordCheck.Invoke(RecipeIndex);
    }

    

    private void Awake()
    {
        button = GetComponent<Button>();
    }
}
