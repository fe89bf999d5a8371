/*
 * Shows the in-game pause menu. Opening it freezes the game through Utils.FreezeGame, and each of
 * its buttons unfreezes it while closing the view, with restart, home and chapter selection then
 * handed to the CuttingGame view. The sound and music toggles read and write AudioManager settings
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;
using com.puzzle.minigame.model;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.manager;
using com.puzzle.minigame.bases;

namespace com.puzzle.minigame.views
{
    public class PauseView : BaseView<PauseView>
    {
        public override void OnDestroyInstance()
        {
        }

        public override void OnCreateInstance()
        {
        }

        protected override void InitView()
        {
            PopView();
            // The freeze lasts until a button leads to ExitPauseView or ToMenu.
            Utils.FreezeGame(true);
            Transform viewRoot = GameObject.Find("PauseView_ui").transform;
            //返回ChooseChapter

            viewRoot.Find("BackGround/PauseView/CloseButton").GetComponent<Button>().onClick.AddListener(ExitPauseView);
            viewRoot.Find("BackGround/PauseView/ButtonGrid/ContinueButton").GetComponent<Button>().onClick.AddListener(ExitPauseView);
            viewRoot.Find("BackGround/PauseView/ButtonGrid/ChapterButton").GetComponent<Button>().onClick.AddListener(ToMenu);
            viewRoot.Find("BackGround/PauseView/ButtonGrid/RestartButton").GetComponent<Button>().onClick.AddListener(ClickRestartButton);
            viewRoot.Find("BackGround/PauseView/ButtonGrid/HomeButton").GetComponent<Button>().onClick.AddListener(ClickHomeButton);

            //声音相关
            viewRoot.Find("BackGround/PauseView/ControllerGrid/ToggleGrid/Sound").GetComponent<Toggle>().isOn = AudioManager.instance.UseSounds;
            // isOn was set before this listener is added, so the initial sync does not trigger it
            // and write the setting back.
            viewRoot.Find("BackGround/PauseView/ControllerGrid/ToggleGrid/Sound").GetComponent<Toggle>().onValueChanged.AddListener((b) => { AudioManager.instance.UseSounds = b; });

            viewRoot.Find("BackGround/PauseView/ControllerGrid/ToggleGrid/Music").GetComponent<Toggle>().isOn = AudioManager.instance.UseMusic;
            viewRoot.Find("BackGround/PauseView/ControllerGrid/ToggleGrid/Music").GetComponent<Toggle>().onValueChanged.AddListener( (b) => { AudioManager.instance.UseMusic = b; });
        }

        /// <summary>
        /// Unfreezes and closes the pause view first, so CuttingGame restarts an unfrozen game;
        /// ClickHomeButton keeps the same order.
        /// </summary>
        private void ClickRestartButton() //点击重新开始游戏按钮
        {
            ExitPauseView();
            BaseView<CuttingGame>.instance.RestartFunction();
        }

        private void ClickHomeButton() //点击主界面按钮-返回主菜单
        {
            ExitPauseView();
            BaseView<CuttingGame>.instance.ToMainMenu();
        }

        public void ExitPauseView()
        {
            Utils.FreezeGame(false);
            CloseView();
        }

        /// <summary>
        /// Closes before unfreezing, the reverse of ExitPauseView, then asks CuttingGame to return
        /// to chapter selection.
        /// </summary>
        private void ToMenu()
        {
            CloseView();
            Utils.FreezeGame(false);
            BaseView<CuttingGame>.instance.ReturnChooseFunction();
        }
    }
}
