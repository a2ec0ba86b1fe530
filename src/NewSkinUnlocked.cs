/*
 * On enable, shows the last skin returned by the unlock refresh, or hides the button if there is
 * none; a click selects that skin, saves it in preferences, reloads the player and opens the skin
 * screen.
 */
using CoinRush.Data;
using CoinRush.Skins;
using CoinRush.UIComponents;
using UnityEngine;
using UnityEngine.UI;
using CoinRush.Enums;

using CoinRush.Components;

public class NewSkinUnlocked : MonoBehaviour
{
    public SkinUnlockedButton newSkinUnlocked;
    private SkinConfig unlockedSkin;

    public RunManager Run => RunManager.Instance;

    public void OnEnable()
    {
        ShowUnlockedSkin();
    }

    private void ShowUnlockedSkin()
    {
        var skins = SkinsState.instance.RefreshUnlockConditions();
        if (skins != null && skins.Count > 0)
        {
            // Keeping the last entry lets the click handler select the same skin that was shown.
            unlockedSkin = skins[(skins.Count) - 1];
            newSkinUnlocked.Show(skins[(skins.Count) - 1]);        
        }
        else
        {
            newSkinUnlocked.Hide();
        }
    }

    public void NewSkinUnlockedClicked(Button button)
    {
        SkinsData.CurrentSkinId = unlockedSkin.id;
        PlayerPrefs.SetString("selected_screen", unlockedSkin.id);
        RunManager.Instance.LoadPlayer();
        LevelInterfaceManager.Instance.HandleSkinScreen(ScreenPushMode.KeepPreviousActive);
    }
}
