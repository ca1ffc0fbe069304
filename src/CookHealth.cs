/*
 * Caches the text component on its own object in Awake and keeps a serialized reference to the
 * cooking manager.
 */
using TMPro;
using UnityEngine;

public class CookHealth : MonoBehaviour
{
    [SerializeField]
    private CookingGamemodeManager _cookingGamemodeManager = null;

    private TextMeshProUGUI _textMeshProUGUI;
    private void Awake()
    {
        _textMeshProUGUI = GetComponent<TextMeshProUGUI>();
    }

   
}
