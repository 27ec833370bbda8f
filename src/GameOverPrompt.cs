/*
 * Runs the game-over screen. Start subscribes to GameOver.GameOverEvent and OnDestroy
 * unsubscribes. On game over, the title fades in at once, the respawn prompt after delay seconds
 * and the quit prompt after twice delay. With a delay of 1.5, the prompts appear at 1.5 and 3
 * seconds. The two button handlers forward to the first GameOver found in the scene.
 */
using UnityEngine;

public class GameOverPrompt : MonoBehaviour
{
    public GameObject gameOverText;
    public GameObject respawnPrompt;
    public GameObject quitPrompt;

    public float delay;

    private Animator gameOverAnim, respawnAnim, quitAnim;

    private void Start()
    {
        gameOverAnim = gameOverText.GetComponent<Animator>();
        respawnAnim = respawnPrompt.GetComponent<Animator>();
        quitAnim = quitPrompt.GetComponent<Animator>();
        // Removing the handler in OnDestroy keeps the static event from calling a destroyed
        // prompt.
        GameOver.GameOverEvent += OnGameOver;
    }

    private void OnDestroy()
    {
        GameOver.GameOverEvent -= OnGameOver;
    }

    public void RespawnButtonPress()
    {
        FindObjectOfType<GameOver>().Respawn();
    }
    public void ExitButtonPress()
    {
        FindObjectOfType<GameOver>().ExitGame();
    }

    void OnGameOver()
    {
        FadeInGameOver();
        Invoke("FadeInRespawn", delay);
        Invoke("FadeInQuit", delay * 2);
    }

    void FadeInGameOver()
    {
        gameOverText.SetActive(true);
        gameOverAnim.SetTrigger("FadeIn");
    }

    void FadeInRespawn()
    {
        respawnPrompt.SetActive(true);
        respawnAnim.SetTrigger("FadeIn");
    }

    void FadeInQuit()
    {
        quitPrompt.SetActive(true);
        quitAnim.SetTrigger("FadeIn");
    }
}
