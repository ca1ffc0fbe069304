/*
 * Shows a recipe's ingredient tooltip that follows the cursor. ShowToolbox turns the panel on and
 * creates one TooltipContainer for each ingredient with a nonzero cost, laid out in two rows.
 * DisableToolbox destroys those cells and hides the panel. Recipe costs and the message come from
 * CookingGamemodeManager, and each sprite is picked by ingredient slot.
 */
using System.Collections.Generic;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;

public class TooltipManager : MonoBehaviour
{
    List<TooltipContainer> _tooltipContainer = new List<TooltipContainer>();
    [SerializeField] private List<Sprite> _vegetableSprites;
    [SerializeField] private GameObject _ingredienceContainer;
    [SerializeField] private float _offset;
    private RectTransform _rectTransform;
    /// <summary>
    /// The ingredient count at which the layout wraps to a second row.
    /// </summary>
    private static readonly int _ingredientsNewLine = 5;

    CookingGamemodeManager _cookingGamemodeManager;

    private void Awake()
    {
        _cookingGamemodeManager = FindObjectOfType<CookingGamemodeManager>();
        _rectTransform = GetComponent<RectTransform>();
    }

    private void Start()
    {
        // Hidden in Start, after Awake has cached its references, and kept inactive until
        // ShowToolbox.
        gameObject.SetActive(false);
    }
    public void ShowToolbox(int recipeIndex)
    {
        gameObject.SetActive(true);
        SetupIngredientsCount(recipeIndex);
    }

    public void DisableToolbox()
    {
        DestroyContainers();
        // The cached list is cleared separately, because Destroy only marks the objects for
        // removal at the end of the frame.
        _tooltipContainer.Clear();
        gameObject.SetActive(false);
    }
    
    //function to create as many containers of images as vegetables are needed for the dish, and sets the icon and the quantity of it. 
    private void SetupIngredientsCount(int recipeIndex)
    {
        int amountOfIngredients = 0;
        int[] ingrQty = _cookingGamemodeManager.recipes[recipeIndex].ingredientsRequired;

        float offsetX = -20f;
        
        for (int i = 0; i < ingrQty.Length; i++)
        {
            if (ingrQty[i] > 0)
            {
                amountOfIngredients++;
                GameObject container = Instantiate(_ingredienceContainer, this.gameObject.transform);

                // With _offset 40, cells one to four sit at x -20, 20, 60 and 100 with y 0; the
                // fifth resets x to -20, and it and every later cell use y -50.
                if (amountOfIngredients == _ingredientsNewLine) {
                    offsetX = -20f;
                }

                container.transform.localPosition = new Vector3(offsetX,amountOfIngredients< _ingredientsNewLine ? 0 : -50 , 0);
                _tooltipContainer.Add(container.GetComponent<TooltipContainer>());
                // The sprite is picked by ingredient slot i, not by cell count, so
                // _vegetableSprites needs an entry for every slot with a cost.
                container.GetComponent<TooltipContainer>().SetupContainer(_vegetableSprites[i], ingrQty[i]);
                // This writes the same recipe message once for every cell created.
                GetComponentInChildren<TMPro.TextMeshProUGUI>().text = _cookingGamemodeManager.recipes[recipeIndex].message;
                offsetX += _offset;
            }
        }
    }

    //function to destroy all the containers once the tooltip loses scope over the ingredient contoiner (button)
    public void DestroyContainers()
    {
        // GetComponentsInChildren skips inactive objects by default, and Destroy takes effect at
        // the end of the frame.
        TooltipContainer[] containers = GetComponentsInChildren<TooltipContainer>();
        foreach (TooltipContainer container in containers)
        {
            Destroy(container.gameObject);
        }
    }

    public void UpdateTooltipPosition()
    {
        // Copies the cursor's screen-pixel position into anchoredPosition on each pointer move.
        _rectTransform.anchoredPosition = Input.mousePosition; 
    }
}
