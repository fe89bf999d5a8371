/*
 * Shows the settings popup with sound and music toggles bound to AudioManager and the version from
 * config. CloseView puts Time.timeScale back to 1 before the base close.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.manager;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.tools;

namespace com.puzzle.minigame.views
{
    public class SettingView : BaseView<SettingView>
    {
        #region override
        public override void OnDestroyInstance()
        {
        }

        public override void OnCreateInstance()
        {
        }
        #endregion

        void UpdateText()
        {
            GoldBtn.UpdateTexts();
            viewRoot.Find("versionText").GetComponent<Text>().text = ConfigSettings.Configs.instance.GetVersion.ToString();
        }

        public override void CloseView()
        {
            Time.timeScale = 1;
            base.CloseView();
        }

        private Transform viewRoot;

        protected override void InitView()
        {
            PopView();

            viewRoot = GameObject.Find("SettingView_ui").transform;
			Button backButton = viewRoot.Find("Back").GetComponent<Button>();
		    backButton.onClick.AddListener(CloseView);


            // The initial state is set before any listener is added, so showing the current value
            // does not write back to AudioManager.
            viewRoot.Find("Sounds").GetComponent<Toggle>().isOn = MonoSingleton<AudioManager>.instance.UseSounds;
            viewRoot.Find("Sounds").GetComponent<Toggle>().onValueChanged.AddListener(b =>
            {
                MonoSingleton<AudioManager>.instance.UseSounds = b;
            });

            viewRoot.Find("Music").GetComponent<Toggle>().isOn = MonoSingleton<AudioManager>.instance.UseMusic;
            viewRoot.Find("Music").GetComponent<Toggle>().onValueChanged.AddListener(b =>
            {
                MonoSingleton<AudioManager>.instance.UseMusic = b;
            });

            UpdateText();
            // Registered each time the view is initialised, as in the other views.
            Purchase.AddListener();
        }

    }
}
