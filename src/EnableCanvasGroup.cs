/*
 * Makes a button and its canvas group interactive and raycast-blocking.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnableCanvasGroup : MonoBehaviour
{
    public CanvasGroup cg;
    public Button button;

    public void EnableButton()
    {
        // Without a canvas group, the button stays unchanged.
        if (cg == null)
            return;

        button.interactable = true;
        cg.interactable = true;
        cg.blocksRaycasts = true;
    }
}
