/*
 * Runs the main menu. Continue is disabled unless the save flag is 1. New clears the save and
 * loads scene 1; Continue loads it whenever any flag has been written.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MeuaManager : MonoBehaviour
{
    public Button contiue;
    // Start is called before the first frame update
    void Start()
    {
        if(GameManager.GetSaveLog() != 1)
        {
            contiue.interactable = false;
        }
    }

    public void GameNew()
    {
        GameManager.ClearLog();
        SceneManager.LoadScene(1);
    }

    public void GameContinue()
    {
        if (GameManager.GetSaveLog() != -1)
        {
            SceneManager.LoadScene(1);
        }
    }
    public void QuitGame()
    {
        Application.Quit();
    }

}
