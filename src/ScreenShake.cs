using UnityEngine;

public class ScreenShake : MonoBehaviour
{
    Transform screenTransform;


    /// <summary>
    /// Remaining shake time; zero or below means idle.
    /// </summary>
    private float shakeDuration = 0f;
    private float shakeMagnitude = 0.2f;
    private float dampingSpeed = 1f;

    private Vector3 initialPosition;
    /// <summary>
    /// Awake wordt aangeroepen wanneer een script instance wordt geladen
    /// </summary>
    void Awake()
    {
        if (screenTransform == null)
        {
            // Cached once so Update does not look up the transform every frame.
            screenTransform = GetComponent<Transform>();
        }
    }

    /// <summary>
    /// OnEnable wordt aangeroepen wanneer het object actief wordt, voordat Start wordt aangeroepen
    /// </summary>
    void OnEnable()
    {
        // Rest position is taken on enable, so moving the object while disabled shifts the shake
        // origin.
        initialPosition = screenTransform.localPosition;
    }

    /// <summary>
    /// Zie documentatie, elke frame wordt Update aangeroepen
    /// </summary>
    void Update()
    {

        if (shakeDuration > 0)
        {
            screenTransform.localPosition = initialPosition + Random.insideUnitSphere * shakeMagnitude;

            // With dampingSpeed 1 the 0.25 s shake lasts 0.25 s; doubling it halves that.
            shakeDuration -= Time.deltaTime * dampingSpeed;
        }
        else
        {
            shakeDuration = 0f;
            // Snaps back every idle frame, so nothing else can move this transform while the shake
            // script is active.
            screenTransform.localPosition = initialPosition;
        }

    }

    public void TriggerShake(Component sender, object data)
    {

        // Only events sent from an object tagged Player shake the screen.
        if(sender.gameObject.tag != "Player") return;

        // Resets rather than adds, so repeated hits never stack past 0.25 s.
        shakeDuration = 0.25f;
    }
}
