/*
 * Turns the first Cat contact into the win sequence. While AllowIntoVictoryView is on, it disables
 * every Button under the cutting view, plays the win sound and starts a coroutine that waits for
 * the screenshot and then runs Victory. Victory places the pair and the love effect, plays the
 * exit wipe and fires the Victory event once the wipe's callback arrives. Any later Cat contact,
 * or one while victory is disallowed, freezes both bodies in place.
 */
using System.Collections;
using System.Collections.Generic;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.game;
using com.puzzle.minigame.manager;
using com.puzzle.minigame.views;
using DG.Tweening;
using DG.Tweening.Core.Enums;
using UnityEngine;
using UnityEngine.UI;

public class Fish : MonoBehaviour
{
    //是否允许奖励界面可以进入
    public static bool AllowIntoVictoryView = true;

    bool hasTriggerVictory = false;
    GameObject _curCollisionGo;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Contacts with anything but a Cat are ignored.
        if (!collision.gameObject.GetComponent<Cat>()) return;
        if (AllowIntoVictoryView && !hasTriggerVictory)
        {
            hasTriggerVictory = true;
            _curCollisionGo = collision.gameObject;
            var allButtons = BaseView<CuttingGame>.instance.ViewRoot.GetComponentsInChildren<Button>();
            foreach (var btn in allButtons)
            {
                btn.enabled = false;
            }

            MonoSingleton<AudioManager>.instance.PlayEffectMusic("Sfx_Win", true);
            // Started by name, so renaming SavePicFunction silently breaks it.
            StartCoroutine(nameof(SavePicFunction));
        }
        else
        {
            var r2D = collision.gameObject.GetComponent<Rigidbody2D>();
            if (null != r2D)
                r2D.constraints = RigidbodyConstraints2D.FreezeAll;
            r2D = GetComponent<Rigidbody2D>();
            if (null != r2D)
                r2D.constraints = RigidbodyConstraints2D.FreezeAll;
        }
    }

    private void TryFreezeR2D(GameObject go)
    {
        // Static bodies are skipped, such as a fish the Cat already made static on contact.
        var r2D = go.GetComponent<Rigidbody2D>();
        if (null != r2D)
        {
            if (r2D.bodyType != RigidbodyType2D.Static)
                r2D.constraints = RigidbodyConstraints2D.FreezeAll;
        }
    }

    //播放Love的Vertorys动画
    private void PlayWinAnim()
    {
        if (null == _curCollisionGo) return;
        var catGo = _curCollisionGo;
        var fishGo = this.gameObject;
        Vector3 fishPos = fishGo.transform.position;
        TryFreezeR2D(catGo);
        TryFreezeR2D(fishGo);
        var effectGo = Resources.Load<GameObject>("effects/Prefabs/WIN_love");
        Vector3 yOffset = Vector2.up * 0.5f;
        if (null != effectGo)
        {
            effectGo = GameObject.Instantiate(effectGo);
            // The effect is registered with CutGameGit alongside the level goods.
            MonoSingleton<CutGameGit>.instance.AddGoods(effectGo);
            effectGo.transform.position = fishPos + yOffset;
            var particleL = effectGo.GetComponent<ParticleSystem>();
            if (null != particleL)
            {
                particleL.Play();
            }
        }

        catGo.transform.rotation = Quaternion.identity;
        fishGo.transform.rotation = Quaternion.identity;
        // Upright again, the pet is placed 0.3 left and the fish 0.3 right of the fish's old
        // position.
        catGo.transform.position = fishPos - new Vector3(0.3f, 0f, 0f);
        fishGo.transform.position = fishPos + new Vector3(0.3f, 0f, 0f);
    }

    private IEnumerator Victory()
    {
        // Expects a CuttingGameMask in the scene; the wipe runs in the exit direction and hides
        // its node when done.
        var mask = FindObjectOfType<CuttingGameMask>();
        PlayWinAnim();
        var complete = false;
        mask.Play(transform.position, false, true, () =>
        {
            complete = true;
        });
        
        yield return new WaitUntil(() =>
        {
            return complete;
        });

        CSharpSingletion<EventManager>.Instance.TriggerMiniGameEvent("Victory");
        hasTriggerVictory = true;
    }

    private IEnumerator SavePicFunction()
    {
        // The screenshot is taken before Victory starts the win animation and the wipe.
        yield return MonoSingleton<CameraManager>.instance.SaveGameScreenShot();
        yield return Victory();
    }
}
