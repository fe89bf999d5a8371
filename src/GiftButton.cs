/*
 * Runs a timed daily gift coin button. Start disables the open button, takes the bonus from config
 * when it is left at 0, wires the buttons and calls Check once a second. Check waits for
 * CSVTools.isReady, counts down from the last claim time, and enables the open button at zero.
 * Opening shows the gift window; claiming with either the coin button or a rewarded video goes
 * through GetBonus, which records the claim time, adds gold, plays the coin effect and writes the
 * save file.
 */
using UnityEngine;
using UnityEngine.UI;
using com.puzzle.minigame.manager;
using com.puzzle.minigame.tools;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.model;
using System;

public class GiftButton : MonoBehaviour
{

    public bool canGetBonus { get; private set; }

    [SerializeField]
    private GameObject gift_Window;
    [SerializeField]
    private Text giftText;
    [SerializeField]
    private Button btn_OpenGift;
    [SerializeField]
    private Button btn_GetCoin;
    [SerializeField]
    private RewardButton btn_WatchVideo;
    [SerializeField]
    private GoldAddEffect gold_effect;
    [SerializeField]
    private Text bonusTxt;
    [SerializeField]
    private int bonus;

    void Start()
    {
        if (null == giftText)
        {
            giftText = this.GetComponent<Text>();
        }

        // Stays disabled until the first Check that runs after CSV data is ready; until then the
        // button cannot be opened.
        canGetBonus = false;
        ToggleGiftEnable(false);

        if (bonus == 0)
        {
            bonus = ConfigSettings.Configs.instance.shopSetting.DailyGiftCoin;
        }

        InitListener();
        InitButtons();
        this.InvokeRepeating("Check", 0f, 1);
    }

    void UpdateBonusTxt()
    {
        if (null == bonusTxt)
        {
            return;
        }
        //vip x2
        var Mode = Model<MyUserData>.Instance;
        // Shows the VIP doubling that GetBonus applies, e.g. bonus 50 for a VIP reads "GET 50 x
        // 2(vip) COINS".
        string bonusStr = bonus + (Mode.IsVip ? " x 2(vip)" : string.Empty);
        string BonusTxt = "GET " + bonusStr + " COINS";
        bonusTxt.text = BonusTxt;
    }

    void InitButtons()
    {
        if (null != btn_GetCoin)
        {
            btn_GetCoin.onClick.AddListener(() =>
            {
                GetBonus(false);
            });
        }

        if (null != btn_WatchVideo)
        {
            btn_WatchVideo.callBackReward = new Action(() =>
            {
                GetBonus(true);
            });
        }
    }

    void InitListener()
    {
        btn_OpenGift.onClick.AddListener(() =>
        {
            UpdateBonusTxt();
            ToggleGiftWindow(true);
        });

        btn_GetCoin.onClick.AddListener(() =>
        {
            ToggleGiftWindow(false);
        });

        btn_WatchVideo.button.onClick.AddListener(() =>
        {
            ToggleGiftWindow(false);
        });
    }

    void GetBonus(bool doubleBonus)
    {
        ToggleGiftWindow(false);
        Model<MyUserData>.Instance.LastGetDailyGiftCoinTimeStamp = Utils.GetNowTimeStamp();
        GoldBtn.UpdateTexts();

       // Taken before AddGold so the effect animates from the old total to the new one.
       float fromValue = Model<MyUserData>.Instance.Gold;

        //vip account is two time
        bonus = Mathf.Max(0, bonus);
        // Video doubles and VIP doubles again: a bonus of 100 claimed by video on a VIP account
        // adds 400.
        int finalBouns = doubleBonus ? bonus * 2 : bonus;
		if (Model<MyUserData>.Instance.IsVip)
		{
			finalBouns *= 2;
		}
		Model<MyUserData>.Instance.AddGold(finalBouns, 
			new CoinGetArgs(finalBouns, (doubleBonus ? FromType.Rewarded : FromType.Free),
				ViewType.DailyGift));
        if (null != gold_effect)
        {
            gold_effect.ShowEffect(fromValue, Model<MyUserData>.Instance.Gold, FindObjectOfType<GoldBtn>().textCompoent);
        }
        MonoSingleton<CSVTools>.instance.WriteFile();
    }

    void Check()
    {
        if (!CSVTools.isReady)
        {
            return;
        }

        // Time since the last claim; it restarts from the claim time stored in GetBonus, so the
        // countdown begins again right after each claim.
        float elapsed = Utils.GetNowTimeStamp() - Model<MyUserData>.Instance.LastGetDailyGiftCoinTimeStamp;

        // Clamped at 0 so an overdue gift reads READY rather than a negative time: a delay of 3600
        // with 4000 elapsed gives 0.
        int secondsLeft = Mathf.Max(0, ConfigSettings.Configs.instance.shopSetting.DailyGiftSecondDelay - (int)elapsed);
        canGetBonus = secondsLeft == 0;

        if (secondsLeft == 0)
        {
        }

        ToggleGiftEnable(canGetBonus);
        UpdateTextTime(secondsLeft);
    }

    void UpdateTextTime(int second)
    {
        if (null == giftText)
        {
            return;
        }

        if (second == 0)
        {
            giftText.text = "READY";
        }
        else
        {
            giftText.text = Utils.GetTimeMinute(second) + ":" + Utils.GetTimeModMinute(second);
        }
    }

    void ToggleGiftEnable(bool enable)
    {
        if (null == btn_OpenGift)
        {
            return;
        }

        btn_OpenGift.enabled = enable;
    }

    void ToggleGiftWindow(bool enable)
    {
        if (null != gift_Window)
        {
			if (enable)
			{
				UpdateBonusTxt();
			}

            gift_Window.SetActive(enable);
        }
    }

    void OnDestroy()
    {
        // Stops the once-a-second Check started in Start.
        this.CancelInvoke();
    }
}
