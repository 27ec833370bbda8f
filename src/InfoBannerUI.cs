/*
 * Rewrites four labels from GameData every frame. Health is shown as a rounded percentage, so a
 * playerHealth of 0.734 reads "Health: 73".
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoBannerUI : MonoBehaviour
{
    public Text day;
    
    public Text hour;

    public Text resources;

    public Text health;

    void Start()
    {
        
    }

    void Update()
    {
        day.text = "Day: " + GameData.daysElapsed;
        hour.text = "Hour: " + GameData.hoursElapsed;
        resources.text = "Resources: " + GameData.playerResource;
        health.text = "Health: " + Mathf.RoundToInt(GameData.playerHealth * 100);
    }
}
