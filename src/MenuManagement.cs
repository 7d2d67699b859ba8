using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManagement : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void ChangeToPlayScene()
    {
        // Additive loading keeps the menu scene loaded next to Fight.
        SceneManager.LoadScene("Fight", LoadSceneMode.Additive);
    }

    public void ClickStopGame()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
}
