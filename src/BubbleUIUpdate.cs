/*
 * Listens for a sprite sent as event data, shows it in the bubble image and picks a random
 * customer picture to go with it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BubbleUIUpdate : MonoBehaviour
{
    [SerializeField]
    private CookingGamemodeManager _cookingGamemodeManager = null;

    [SerializeField]
    private Image _imageToUpdate;
    [SerializeField]
    private List<Sprite> _customerSprites;
    [SerializeField]
    private Image _customer;

    void Start()
    {

    }

    void Update()
    {
        
    }

    public void UpdateImage(Component sender, object data)
    {
        // Data of any other type is ignored and leaves both images unchanged.
        if (data is Sprite sprite)
        {
            _imageToUpdate.sprite = sprite;
            // The integer Range excludes its upper bound, so the index runs from 0 to Count minus
            // 1.
            _customer.sprite = _customerSprites[Random.Range(0, _customerSprites.Count)];
        }
    }


}
