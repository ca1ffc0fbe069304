/*
 * Drives the recipe tooltip from pointer events on a RecipeButton: entering shows it for that
 * button's recipe index, moving the pointer repositions it, and leaving or clicking hides it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Utils
{
    public class OnButtonHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerMoveHandler,
        IPointerClickHandler
    {
        [SerializeField] private TooltipManager _tooltipManager;
        int _recipeIndex;
        private void Awake()
        {
            _tooltipManager = FindObjectOfType<TooltipManager>();
            // The index is read once in Awake, so later changes to the button's RecipeIndex are
            // not seen here.
            _recipeIndex = GetComponent<RecipeButton>().RecipeIndex;
        }
        public void OnPointerEnter(PointerEventData eventData)
        {
            _tooltipManager?.ShowToolbox(_recipeIndex);
        }
        public void OnPointerExit(PointerEventData eventData)
        {
            _tooltipManager?.DisableToolbox();
            _tooltipManager?.DestroyContainers();
        }
        public void OnPointerMove(PointerEventData eventData)
        {
            _tooltipManager.UpdateTooltipPosition();
        }
        public void OnPointerClick(PointerEventData eventData)
        {
            _tooltipManager?.DisableToolbox();
        }
    }
}
