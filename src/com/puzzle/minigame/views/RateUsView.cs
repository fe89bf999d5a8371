/*
 * Shows a five-star rating popup. Check fires the popup event only once: on its first call it
 * stores the current timestamp under the RateUS pref, and it fires on a later call once
 * Utils.DayLapse reports a positive lapse, then marks the pref HasRate. InitView wires each star
 * button to light that many stars, and submitting with all five lit opens the store page for this
 * app.
 */
using UnityEngine;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.manager;
using com.puzzle.minigame.bases;
using UnityEngine.UI;
using Newtonsoft.Json.Converters;
using com.puzzle.minigame.tools;

namespace com.puzzle.minigame.views
{
    public class RateUsView : BaseView<RateUsView>
    {

        private int _curRate = 0;
        private int rateMax = 5;

        private Transform viewRoot;
        private Image[] _starImage;
        private Sprite _heightLightStarIcon;
        private Sprite _defaultStarIcon;

        public override void OnDestroyInstance()
        {
        }

        int CurRate
        {
            // Reads stay within 0..rateMax whatever was stored.
            get { return Mathf.Clamp(_curRate, 0, rateMax); }
            set
            {
                _curRate = value;
            }
        }

        public void Check()
        {
            // PlayerPrefs.GetString returns an empty string for a missing key, which marks the
            // first run.
            string strDate = PlayerPrefs.GetString("RateUS");
            if (strDate == "HasRate")
            {
                return;
            }

            int timeStamp = Utils.GetNowTimeStamp();
            if (strDate == string.Empty)
            {
                PlayerPrefs.SetString("RateUS", timeStamp.ToString());
                PlayerPrefs.Save();
            }
            else
            {
                var dayLapse = Utils.DayLapse(timeStamp.ToString(), strDate);
                if (dayLapse > 0f)
                {
                    CSharpSingletion<EventManager>.Instance.TriggerMiniGameEvent(nameof(RateUsView));
                    PlayerPrefs.SetString("RateUS", "HasRate");
                    PlayerPrefs.Save();
                }
            }
        }

        protected override void InitView()
        {
            PopView();

            viewRoot = ViewRoot.transform;
            _heightLightStarIcon = MonoSingleton<PoolManager>.instance.LoadSprite("views/UI_RateUs", "ui-rateUs-icon-star-1@2x");
            _defaultStarIcon = MonoSingleton<PoolManager>.instance.LoadSprite("views/UI_RateUs", "ui-rateUs-icon-star-0@2x");

            var starGround = viewRoot.Find("BackGround/MessageGround/StarGround");
            // Needs StarGround to have at least rateMax children, or GetChild throws.
            _starImage = new Image[rateMax];
            for (int index = 0; index < rateMax; index++)
            {
                _starImage[index] = starGround.GetChild(index).GetComponent<Image>();
                // A copy made per pass, so each star's listener keeps its own rating of 1 to 5.
                int rate = index + 1;

                var btn = _starImage[index].GetComponent<Button>();
                if (null != btn)
                {
                    btn.onClick.AddListener(() =>
                    {
                        UpdateRate(rate);
                    });
                }
            }

            viewRoot.Find("BackGround/MessageGround/RateButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                OnSubmit();
            });

            viewRoot.Find("BackGround/MessageGround/CloseButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                CloseView();
            });

            // Starts with every star unlit.
            UpdateRate(0);
        }

        void OnSubmit()
        {
            // Only a full five-star rating opens the store page; any other rating only logs and
            // closes.
            if (CurRate == rateMax)
            {
                Application.OpenURL("market://details?id=" + Application.identifier);
            }
            else
            {
                Debug.LogError("Thanks");
            }
            CloseView();
        }

        void UpdateRate(int rate)
        {
            rate = Mathf.Clamp(rate, 0, rateMax);
            CurRate = rate;

            int index = 0;
            // Lights the first `rate` stars and unlights the rest: rate 3 lights indices 0 to 2
            // and unlights 3 and 4.
            for (; index < rate; index++)
            {
                _starImage[index].sprite = _heightLightStarIcon;
            }

            for (; index < _starImage.Length; index++)
            {
                _starImage[index].sprite = _defaultStarIcon;
            }
        }
    }
}
