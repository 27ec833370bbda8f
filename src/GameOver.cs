/*
 * Runs the end-of-life flow. A player death schedules OnGameOver after gameOverDelay seconds.
 * OnGameOver drops resources collected since the last confirmation, shows the cursor and raises
 * GameOverEvent. Respawn and ExitGame then either reload the current scene or reset all data and
 * load the first scene.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameOver : MonoBehaviour
{
    public static System.Action GameOverEvent;

    bool gameOver;
    public float gameOverDelay = 2;

    void Start()
    {
        PlayerHealth.OnPlayerDeath += OnPlayerDeath;
    }

    private void OnDestroy()
    {
        PlayerHealth.OnPlayerDeath -= OnPlayerDeath;
    }

    public void Respawn()
    {
        GameData.playerHealth = 1;

        // Reloads the active scene with health restored; resources and the clock are kept.
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    public void ExitGame()
    {
        GameData.Reset();

        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    void OnPlayerDeath()
    {
        Invoke("OnGameOver", gameOverDelay);
    }

    void OnGameOver()
    {
        gameOver = true;

        // Resources picked up during this attempt are lost.
        GameData.ClearResources();

        Cursor.visible = true;

        if (GameOverEvent != null)
            GameOverEvent();
    }
}
