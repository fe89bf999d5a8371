using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.views;

/// <summary>
/// On MainView's Hot button: the main menu stays open under the shop and the sale view, so after a
/// purchase the button shows the VIP state again.
/// </summary>
public class VipButtonState : IPurchaseCompletely
{
    public override void OnPurchaseCompletely()
    {
        BaseView<MainView>.instance.UpdateVIPButtonState();
    }
}
