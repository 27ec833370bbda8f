/*
 * Runs one tooltip panel that follows the mouse and is shown or hidden through static calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tooltip : MonoBehaviour {

	static Tooltip instance;

	Text text;

	// Use this for initialization
	void Start () {
        text = GetComponentInChildren<Text>();
        instance = this;
        // The instance is registered before the panel hides itself, so the static calls can still
        // reach it while it is inactive.
        gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
        transform.position = Input.mousePosition;
	}

    public static void ShowTooltip(string t)
    {
        instance.text.text = t;
        instance.gameObject.SetActive(true);
    }

    public static void HideTooltip()
    {
        instance.gameObject.SetActive(false);
    }
}
