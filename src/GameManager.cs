/*
 * Keeps one static manager per scene, restores a saved position on Start, and stores progress in
 * PlayerPrefs. The "Save" flag is -1 when never written, 1 when a position is stored, and 0 after
 * clearing. The finish flag blocks saving and menu toggling once the game ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public bool finish;
    public bool meua;
    public Transform body;
    public Transform player;
    public Transform hammer;
    public Transform camera1;
    public static GameManager game;
    public GameObject meuaPanel;
    public GameObject FinishPanel;
    public Image buttonSetting;
    public Sprite buttonOff;
    public Sprite buttonOn;

    void Awake()
    {
        // Assigned in Awake so that other scripts reach this scene's instance from Start or from
        // trigger callbacks.
        game = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        int saved = PlayerPrefs.GetInt("Save", -1);
        if (saved != -1)
        {
            // Only flag 1 restores; with 0 the objects keep their scene positions.
            if (saved == 1)
            {
                float x = PlayerPrefs.GetFloat("X");
                float y = PlayerPrefs.GetFloat("Y");
                Vector3 pos = new Vector3(x, y, 0);
                body.position = pos;
                player.position = pos;
                hammer.position = pos;
            }
        }
        Vector3 campos = player.position;
        // The camera takes the player's x but always starts at y -15.
        campos.y = -15;
        camera1.position = campos;
    }

    public static void SaveLog(float x, float y)
    {
        PlayerPrefs.SetInt("Save", 1);
        PlayerPrefs.SetFloat("X", x);
        PlayerPrefs.SetFloat("Y", y);
    }

    public static void ClearLog()
    {
        PlayerPrefs.SetInt("Save", 0);
        PlayerPrefs.SetFloat("X", 0);
        PlayerPrefs.SetFloat("Y", 0);
    }

    public static int GetSaveLog()
    {
        return PlayerPrefs.GetInt("Save", -1);
    }

    public void SavePosition()
    {
        if (!finish)
        {
            float x = player.position.x;
            float y = player.position.y;
            SaveLog(x, y);
        }
    }

   

    public void Button_Seting()
    {
        if (!finish)
        {
            if (meua)
            {
                // Closing the menu shows the buttonOn sprite, and opening it shows buttonOff.
                meua = false;
                buttonSetting.sprite = buttonOn;
            }
            else
            {
                meua = true;
                buttonSetting.sprite = buttonOff;
            }
            meuaPanel.SetActive(meua);
        }
    }
    public void GameFinish()
    {
        if (!finish)
        {
            // Setting finish first turns repeat triggers into no-ops and stops SavePosition from
            // writing again after ClearLog.
            finish = true;
            ClearLog();
            meuaPanel.SetActive(false);
            FinishPanel.SetActive(true);
        }
    }

    public void GameLeave()
    {
        SceneManager.LoadScene(0);
    }

}
