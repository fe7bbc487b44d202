/*
 * Shows the kill count that Hero saves to the PlayerPrefs key "score" on death, or 0 if the key is
 * absent, and loads the Menu scene when the button is clicked.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameoverController : MonoBehaviour
{
    [SerializeField]
    private TMP_Text txtScore;
    [SerializeField]
    private Button btnRestart;
    // Start is called before the first frame update
    void Start()
    {
        int score = 0;
        if (PlayerPrefs.HasKey("score"))
        {
            score = PlayerPrefs.GetInt("score");
        }

        txtScore.text = "Enemies Killed\n" + score;

        btnRestart.onClick.AddListener(() => GoMenu());
    }

    private void GoMenu()
    {
        btnRestart.onClick.RemoveAllListeners();
        SceneManager.LoadScene("Menu");
    }
}
