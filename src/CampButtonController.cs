/*
 * Keeps a camp button's interactable state in step with the shared GameData values. The button is
 * off whenever playerResource is at or below minResource or playerHealth is exactly 1. After a
 * click, the button also stays off until health reaches 1 again, which clears the camping flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampButtonController : MonoBehaviour
{
    public int minResource = 1;

    private Button button;
    private bool isCamping;
    /// <summary>
    /// This flag is static, so only the first instance started in a run begins in the camping
    /// state. Later instances start unlocked.
    /// </summary>
    private static bool firstInstance = true;

    private void Start()
    {
        button = GetComponent<Button>();
        if(firstInstance)
        {
            button.interactable = false;
            // Held like a camp under way, so Update keeps it disabled until health is full.
            isCamping = true;
            firstInstance = false;
        }
    }

    private void Update()
    {
        // The resource check wins over every other case and leaves isCamping unchanged.
        if (GameData.playerResource <= minResource)
        {
            button.interactable = false;
            return;   
        }
        if (GameData.playerHealth == 1)
        {
            button.interactable = false;
            isCamping = false;
        }
        else
        {
            if(isCamping)
            {
                button.interactable = false;
            }
            else
            {
                button.interactable = true;
            }
        }
    }

    public void OnButtonClick()
    {
        isCamping = true;
    }    
}
