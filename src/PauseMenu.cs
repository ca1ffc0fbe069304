/*
 * Toggles the pause canvas from a direct call or a game event, and handles the resume and quit
 * buttons.
 */
using CozyGameEvent;
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    [SerializeField]
    private Canvas canvas;

    [SerializeField]
    private GameEvent OnGamePaused;

    public void OnPauseGame()
    {
        Debug.Log(canvas.enabled);
        canvas.enabled = !canvas.enabled;
    }

    public void OnPauseGame(Component sender, object data)
    {
        Debug.Log("Pausing game!");
        canvas.enabled = !canvas.enabled;
    }

    public void Resume()
    {
        // Does not touch the canvas itself; it raises OnGamePaused, the same event the players'
        // menu key raises.
        OnGamePaused.Invoke(this, true);
    }

    public void ExitGameButton()
    {
        Application.Quit();
    }
}
