using UnityEngine;

/// <summary>
/// Frame stepping of UGUIAnimation: shows Sprites on the Image one after another at speed frames
/// per second while playback is switched on.
/// </summary>
public partial class UGUIAnimation
{
    /// <summary>
    /// Called every Update. A looping animation wraps to the first frame; a one-shot animation
    /// stops on its last frame, sets isFinish and calls OnFinish once, and the next Play starts it
    /// again from the first frame.
    /// </summary>
    private void Play_ImageAnimation()
    {
        if (!play_switch)
        {
            return;
        }

        timer += Time.deltaTime;
        int frame = Mathf.Max(0, (int)(timer * speed));
        if (frame >= total_frame)
        {
            if (play_loop && total_frame > 0)
            {
                // Keep the timer within one round so it does not grow without end.
                timer %= total_frame / speed;
                frame %= total_frame;
            }
            else
            {
                if (total_frame > 0 && image != null)
                {
                    image.sprite = Sprites[total_frame - 1];
                }
                timer = 0f;
                play_switch = false;
                isFinish = true;
                if (OnFinish != null)
                {
                    OnFinish();
                }
                return;
            }
        }

        if (image != null)
        {
            image.sprite = Sprites[frame];
        }
    }
}
