using UnityEngine;

/// <summary>
/// Two-state button: shows the on graphic while isOn, the off graphic otherwise.
/// </summary>
public class ToggleButton : MonoBehaviour
{
    public bool isOn = true;
    public GameObject onGraphic;
    public GameObject offGraphic;

    private void OnEnable()
    {
        Refresh();
    }

    public void Toggle()
    {
        isOn = !isOn;
        Refresh();
    }

    private void Refresh()
    {
        if (onGraphic != null)
            onGraphic.SetActive(isOn);

        if (offGraphic != null)
            offGraphic.SetActive(!isOn);
    }
}
