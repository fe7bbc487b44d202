/*
 * Loads the Gameplay scene when the button is clicked, removing the button's listeners first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    [SerializeField]
    private Button btnRestart;
    // Start is called before the first frame update
    void Start()
    {
        btnRestart.onClick.AddListener(() => GoGame());
    }

    private void GoGame()
    {
        btnRestart.onClick.RemoveAllListeners();
        SceneManager.LoadScene("Gameplay");
    }
}
