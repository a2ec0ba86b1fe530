/*
 * Flips a static skins flag and mirrors it in the button label and in PlayerPrefs under
 * unlockedAllSkins, while OnEnable only refreshes the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSkins : MonoBehaviour
{
    public Button Button;
    public static bool IsOn { get; private set; }

    public void Toggle()
    {
        IsOn = !IsOn;
        Button.GetComponentInChildren<Text>().text = IsOn ? "Skins On" : "Skins Off";
        PlayerPrefs.SetInt("unlockedAllSkins", IsOn ? 1 : 0);
    }

    public void OnEnable()
    {
        Button.GetComponentInChildren<Text>().text = IsOn ? "Skins On" : "Skins Off";
    }
}
