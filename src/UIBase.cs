/*
 * Asset type that pairs an EVegetebyo with a UI Image, created from the New UI menu.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "UI", menuName = "New UI")]
public class UIBase : ScriptableObject
{
    public EVegetebyo vegetebyoType;
    public Image image;
}
