/*
 * Scene-level flow control: toggles pause through Time.timeScale, logs a player death, copies one
 * inventory asset into another on a win, and loads a scene by name.
 */
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameFlow : MonoBehaviour
{
    [SerializeField] string sceneName;
    
    [SerializeField] private bool _isPaused;
    
    [SerializeField] private IngredientsItems _inventoryData;
    [SerializeField] private IngredientsItems _inventory;
        
    // Start is called before the first frame update
    void Start()
    {
        // Ticking _isPaused in the Inspector starts the scene frozen, and the next toggle resumes
        // it.
        if (_isPaused) Time.timeScale = 0;
    }
 
    public void OnPlayerDeath(Component sender, object data)
    {
        if (data is bool b && b)
        {
            Debug.Log("Player died! Onyo!");
        }
    }

    public void OnPlayerWin(Component sender, object data)
    {
        SetInventory();
    }

    //Method to go to the next level. Provisional 
    public void DebugGoNextLevel()
    {
        SceneManager.LoadScene("CookingScene");
    }


    /// <summary>
    /// Each call flips the state: the first sets timeScale to 0, freezing scaled time, and the next
    /// sets it back to 1; sender and data are ignored.
    /// </summary>
    public void PauseGameDilatation(Component sender, object data)
    {
        if (_isPaused == false)
        {
            _isPaused=true;
            Time.timeScale = 0;
        }
        else
        {
            _isPaused = false;
            Time.timeScale = 1;
        }
    }

    public void PauseGameDilatation()
    {
        if (_isPaused == false)
        {
            _isPaused=true;
            Time.timeScale = 0;
        }
        else
        {
            _isPaused = false;
            Time.timeScale = 1;
        }
    }

    void SetInventory()
    {
        // Copies by index over _inventory's length, so _inventoryData must be at least as long or
        // the loop throws IndexOutOfRangeException.
        for(int i = 0; i < _inventory.inventory.Length; i++)
        {
            _inventoryData.inventory[i] = _inventory.inventory[i];
        }
    }
}
