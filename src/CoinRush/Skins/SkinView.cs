using CoinRush.Data;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Skins
{
    /// <summary>
    /// One skin on the skins screen: its icon, a lock while not owned, a mark while worn; a click
    /// selects it.
    /// </summary>
    public class SkinView : MonoBehaviour
    {
        public SkinConfig Data;

        public Image icon;
        public GameObject lockedMark;
        public GameObject selectedMark;

        public SkinView Initialize(SkinConfig data, SkinsManager manager)
        {
            Data = data;
            name = data.id;

            if (icon != null)
                icon.sprite = data.icon;

            GetComponent<Button>().onClick.AddListener(() => manager.SelectSkin(this));

            return this;
        }

        public void Refresh(SkinConfig current)
        {
            if (lockedMark != null)
                lockedMark.SetActive(!Data.Unlocked);

            if (selectedMark != null)
                selectedMark.SetActive(Data == current);
        }
    }
}
