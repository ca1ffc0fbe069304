using TMPro;
using UnityEngine;

public class CountedownTimer : MonoBehaviour
{
    public float currentTime;
    [SerializeField]
    private float startTime;
    [SerializeField]
    private TextMeshProUGUI timeText;

    // Start is called before the first frame update
    void Start()
    {
       currentTime = startTime;
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps falling below zero; nothing here stops at zero.
        currentTime -= 1 * Time.deltaTime;

        // Format "0" rounds, so 2.6 shows as 3.
        timeText.text = currentTime.ToString("0");
    }


}
