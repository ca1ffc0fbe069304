/*
 * Button handlers. Next sets time scale back to 1, which a finished level had set to 0, then loads
 * the named scene; Quit closes the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NextLevelCanvasLogic : MonoBehaviour
{

    [SerializeField]
    private string sceneName;

    public void NextButtonClick()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(sceneName);
    }

    public void QuitButtonClick()
    {
        Application.Quit();
    }
}
