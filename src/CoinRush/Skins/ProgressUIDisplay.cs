/*
 * Shows a current/total pair as text and as a fill ratio, remembering the last pair so re-enabling
 * the object redraws it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Skins
{
    public class ProgressUIDisplay 
    : MonoBehaviour
    {
        public Text uiText;
        public Image fillImage;
        public string format = "{0}/{1}";
        private int _total;
        private int _current;

        public void Set(int current, int total)
        {
            _total = total;
            _current = current;
            uiText.text = string.Format(format,current,total);
            // Float division: Set(3, 10) shows "3/10" and fills 0.3.
            var fillAmount = current * 1.0f / total;
            fillImage.fillAmount = fillAmount;
        }
        void OnEnable()
        {
            Set(_current,_total);
        }
    }
}
