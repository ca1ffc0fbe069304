/*
 * One icon-and-count cell in the recipe tooltip: Awake takes the first child Image and
 * TextMeshProUGUI, makes the text black and stops the icon catching pointer raycasts, and
 * SetupContainer fills in the sprite and the number.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TooltipContainer : MonoBehaviour
{
    public Image VegetableImage;
    public TextMeshProUGUI IngredientCount;
    private void Awake()
    {
        VegetableImage = GetComponentInChildren<Image>();
        IngredientCount = GetComponentInChildren<TextMeshProUGUI>();
        IngredientCount.color = Color.black;
        VegetableImage.raycastTarget = false;
    }
    public void SetupContainer(Sprite image, int ingredientCount)
    {
        VegetableImage.sprite = image;
        IngredientCount.text = ingredientCount.ToString();
    }
}
