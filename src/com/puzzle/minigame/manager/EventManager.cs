using System;
using System.Collections.Generic;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.views;
using UnityEngine;

namespace com.puzzle.minigame.manager
{
    /// <summary>
    /// The one way views are opened: each mini-game event name opens its view and then gives
    /// AdTools the hook of that view, when ads are enabled.
    /// </summary>
    public class EventManager : CSharpSingletion<EventManager>
    {
        /// <summary>
        /// Event name to what it does; built by InitEventCenter.
        /// </summary>
        private Dictionary<string, Action> _miniGameEvents;

        public void InitEventCenter()
        {
            _miniGameEvents = new Dictionary<string, Action>();

            // Each view answers to the name its callers send.
            AddViewEvent<MainView>(nameof(MainView), ads => ads.OnMainView());
            AddViewEvent<ChooseChapter>(nameof(ChooseChapter), ads => ads.OnChooseChapter());
            AddViewEvent<CuttingGame>("EnterGameCut", ads => ads.OnStartGame());
            AddViewEvent<VictoryView>("Victory", ads => ads.OnVictory());
            AddViewEvent<PauseView>(nameof(PauseView), ads => ads.OnPause());
            AddViewEvent<SettingView>(nameof(SettingView), ads => ads.OnSetting());
            AddViewEvent<ShopView>(nameof(ShopView), ads => ads.OnShop());
            AddViewEvent<DressingView>(nameof(DressingView), ads => ads.OnDressing());
            AddViewEvent<SaleView>(nameof(SaleView), ads => ads.OnSaleView());
            AddViewEvent<LotteryView>(nameof(LotteryView), ads => ads.OnLottery());
            AddViewEvent<RateUsView>(nameof(RateUsView), null);
        }

        /// <summary>
        /// Opens the view of the event (see InitEventCenter). An unknown name opens nothing and is
        /// logged.
        /// </summary>
        public void TriggerMiniGameEvent(string eventName)
        {
            if (null == _miniGameEvents)
            {
                InitEventCenter();
            }

            Action miniGameEvent;
            if (null != eventName && _miniGameEvents.TryGetValue(eventName, out miniGameEvent))
            {
                miniGameEvent.Invoke();
            }
            else
            {
                Debug.Log("[EventManager] no view for the event " + eventName);
            }
        }

        private void AddViewEvent<T>(string eventName, Action<AdTools> adHook) where T : BaseView<T>
        {
            _miniGameEvents[eventName] = () =>
            {
                T view = BaseView<T>.instance;
                if (null == view)
                {
                    // BaseView gives no instance when another process holds the view's mutex.
                    Debug.Log("[EventManager] " + eventName + ": the view " + typeof(T).Name + " could not be made");
                    return;
                }
                view.OpenView();
                CallAdHook(adHook);
            };
        }

        /// <summary>
        /// The hooks show ads, so they run only while AdTools is enabled (never in editor mode, nor
        /// before the ad controller is ready).
        /// </summary>
        private static void CallAdHook(Action<AdTools> adHook)
        {
            if (null != adHook && AdTools.enable)
            {
                adHook.Invoke(AdTools.instance);
            }
        }
    }
}
