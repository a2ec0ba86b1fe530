/*
 * Debug button that switches a level optimization A/B test between its A and B funnels and shows
 * the current choice on the button label.
 */
using CoinRush.Components.ABTest;
using UnityEngine;
using UnityEngine.UI;

public class ToggleAB : MonoBehaviour
{
    public Button Button;

    private bool abTestActive;
    
    public void Toggle()
    {
        if (LevelOptimizationConfig.Exists)
        {
            // The local flag is flipped and then pushed to the config, so the label always
            // reflects what was just sent.
            abTestActive = !abTestActive;
            LevelOptimizationConfig.Instance.SetBTest(abTestActive);
            Button.GetComponentInChildren<Text>().text = abTestActive ? "B Funnel" : "A Funnel";
        }
    }

    public void OnEnable()
    {
        if (LevelOptimizationConfig.Exists)
        {
            // Reading the state on enable keeps the button in step with changes made elsewhere.
            abTestActive = LevelOptimizationConfig.Instance.IsABTestActive();
            Button.GetComponentInChildren<Text>().text = abTestActive ? "B Funnel" : "A Funnel";
        }
    }
}
