/*
 * Gives static code a way to quit through the scene's ExitGame component, which Start stores in
 * `instance`. OnEndGame listeners run before Application.Quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitGame : MonoBehaviour {

    static ExitGame instance;
    static System.Action OnEndGame;

	// Use this for initialization
	void Start () {
        instance = this;
    }

	public void ReturnToMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

	public void OnExitGame() {
        if(OnEndGame != null)
            OnEndGame();

		Application.Quit();
	}

    /// <summary>
    /// Uses the instance stored by Start, so it depends on an ExitGame having started in the scene.
    /// </summary>
    public static void QuitGame()
    {
        instance.OnExitGame();
    }
}
