/*
 * Builds one button per colour scheme in the layout manager's scheme map by cloning a hidden
 * template, and lets the player pick or clear a scheme override. A click updates the static Scheme
 * and recolours the buttons. It then applies the chosen scheme, or the layout's own ColorScheme
 * when none is chosen, to the fog, the camera background and every placed segment. Awake relies on
 * RunManager.Instance and its LevelLayoutManager already existing.
 */
using CoinRush.Extensions;
using HyperCasual.Extensions;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CoinRush.Data;
using CoinRush.Utilities;
using CoinRush.Logging;

namespace CoinRush.Components
{
    public class ColorSchemeSelection : MonoBehaviour
    {
        public GameObject Template;

        public List<ColorSchemeButton> Buttons;

        /// <summary>
        /// Static, so every instance of this component shares one chosen override; null means no
        /// override is active.
        /// </summary>
        public static ColorSchemeData Scheme { get; private set; }
        public RunManager Run { get { return RunManager.Instance; } }

        public void Awake()
        {
            Template.SetActiveState(false);
            this.GenerateButtons();
        }

        void GenerateButtons()
        {
            this.Buttons = new List<ColorSchemeButton>();

            LevelLayoutManager layout_manager = this.Run.GetComponent<LevelLayoutManager>();
            Transform button_parent = this.Template.transform.parent;
            ColorSchemeMap schemes = layout_manager.SchemeMap;

            for (Int32 index = 0; index < schemes.AvailableSchemes.Count; index += 1)
            {
                ColorSchemeData scheme = schemes.AvailableSchemes[index];
                GameObject button_entity = GameObject.Instantiate<GameObject>(this.Template);
                button_entity.transform.SetParent(button_parent);
                // SetParent keeps the world placement by default, so the clone's local z and scale
                // are forced to match the template afterwards.
                button_entity.transform.SetLocalPositionZ(0);
                button_entity.transform.localScale = this.Template.transform.localScale;
                button_entity.SetActive(true);

                button_entity.AddComponent<ColorSchemeButton>().Initialize(index, scheme);
                // button_entity is declared inside the loop body, so each lambda captures its own
                // button rather than the last one created.
                button_entity.GetComponent<Button>().onClick.AddListener(() => { this.HandleSelected(button_entity); });
                this.Buttons.Add(button_entity.GetComponent<ColorSchemeButton>());
            }
        }

        private void HandleSelected(GameObject sender)
        {
            foreach (var button in this.Buttons)
            {
                Boolean is_current = button.gameObject == sender;

                // Clicking the already selected button clears the override: with Scheme = A,
                // clicking A turns every button white and leaves Scheme null, so SetScheme falls
                // back to the layout's ColorScheme. Clicking B instead keeps Scheme = A while
                // visiting A, then sets it to B and colours B yellow.
                if (is_current && Scheme == button.Scheme)
                {
                    is_current = false;
                    Scheme = null;
                }

                button.GetComponent<Image>().color = is_current ? Color.yellow : Color.white;
                Scheme = is_current ? button.Scheme : Scheme;
            }

            this.SetScheme();
        }

        private void SetScheme()
        {
            LevelLayoutManager layout = this.Run.GetComponent<LevelLayoutManager>();
            ColorSchemeData target_scheme = Scheme ?? layout.ColorScheme;
            RenderSettings.fogColor = target_scheme.FogColor;
            this.Run.GetComponent<LevelCamaraManager>().MainCamera.GetComponent<Camera>().backgroundColor = target_scheme.BackgroundColor;

            foreach (GameObject segment in layout.Layout)
            {
                segment.GetComponent<Segment>().UpdateScheme(target_scheme);
            }
        }
    }
}
