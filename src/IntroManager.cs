/*
 * Shows intro panels one at a time. Each Next hides the current panel and shows the following one.
 * After the last panel, it loads startScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroManager : MonoBehaviour {

    public GameObject[] introText;
    int current;

    public string startScene = "Davenport";

    // Use this for initialization
    void Start () {
        current = 0;
        introText[current].SetActive(true);
    }

    public void Next()
    {
        introText[current].SetActive(false);

        current++;
        // With 3 panels, the third call to Next makes current 3, which equals Length, so the scene
        // loads instead.
        if(current == introText.Length)
        {
            SceneManager.LoadScene(startScene);
        } else
        {
            introText[current].SetActive(true);
        }
    }
}
