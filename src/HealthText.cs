/*
 * Shows an int event value as a count followed by x, e.g. 3 is shown as 3x.
 */
using TMPro;
using UnityEngine;

public class HealthText : MonoBehaviour
{
    private TextMeshProUGUI _text;
    private void Awake() {
        _text = GetComponent<TextMeshProUGUI>();
    }

    public void SetTextHealth(Component sender, object data)
    {
        _text.text = $"{((int)data).ToString()}x";
    }
}
