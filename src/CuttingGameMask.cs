/*
 * Plays a sprite-mask wipe over ShowNode at a given position. Play picks the enter or exit mask,
 * gives it the sprite for the chapter's target type, activates it and runs its IEffectBase. The
 * _isShown flag stays set until that effect's callback, which may hide ShowNode and then calls the
 * caller's onComplete.
 */
using System;
using UnityEngine;
using DG.Tweening;
using com.puzzle.minigame.game;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.views;

public class CuttingGameMask : MonoBehaviour
{
    //=0 for cat's head ;=1 for cat's body ;=2 for goods
    public Sprite[] MaskList;

    public GameObject ShowNode;
    public SpriteMask EnterMask;
    public SpriteMask ExitMask;

    private bool _isShown;

    /// <summary>
    /// A new call while one is running is dropped and leaves the running wipe as it is;
    /// onComplete never fires for the dropped call.
    /// </summary>
    public void Play(Vector3 targetPos, bool froward = true, bool autoHide = true, Action onComplete = null)
    {
        // A missing ShowNode or mask ends the call without running onComplete.
        var targetMask = froward ? EnterMask : ExitMask;
        if (null == ShowNode || null == targetMask)
        {
            return;
        }
        
        if (_isShown)
        {
            return;
        }

        HideMask();
        _isShown = true;
        // An out-of-range target type keeps the mask's current sprite.
        Sprite sp = GetCurMask();
        if (null != sp)
        {
            targetMask.sprite = sp;
        }

        ShowNode.SetActive(true);

        targetMask.gameObject.SetActive(true);
        targetMask.transform.position = targetPos;
        // World position is applied first and local z is then zeroed, keeping the mask on its
        // parent's plane.
        var localPos = targetMask.transform.localPosition;
        localPos.z = 0;
        targetMask.transform.localPosition = localPos;

        // The mask object must carry an IEffectBase component.
        var effect = targetMask.GetComponent<IEffectBase>();
        effect.Play(true, () =>
        {
            if (autoHide)
            {
                ToggleNodeVisible(false);
            }

            _isShown = false;
            if (null != onComplete)
            {
                onComplete();
            }
        });

    }

    private void HideMask()
    {
        EnterMask.gameObject.SetActive(false);
        ExitMask.gameObject.SetActive(false);
    }

    public void ToggleNodeVisible(bool enbale)
    {
        ShowNode.SetActive(enbale);
    }

    private Sprite GetCurMask()
    {
        var idx = (int)BaseView<CuttingGame>.instance.GetTargetType;
        if (idx < 0 || idx >= MaskList.Length)
        {
            return null;
        }
        return MaskList[idx];
    }
}
