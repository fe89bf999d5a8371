/*
 * Holds the state for a frame-by-frame sprite animation on a UI Image. Start reads the Image and
 * the frame count, Update calls Play_ImageAnimation every frame, and Play turns playback on and
 * stores the completion callback. Pause and Stop both only turn playback off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class UGUIAnimation : MonoBehaviour, IEffectBase
{
    public Sprite[] Sprites;

    public float speed;

    private float timer;
    private Image image;

    private bool play_switch;
    private int total_frame;

    public Action OnFinish;

    public bool play_loop;
    private bool only_one;

    public bool isFinish { get; private set; }

    private void Awake()
    {
        isFinish = false;
    }

    // Use this for initialization
    void Start()
    {
        image = GetComponent<Image>();
        total_frame = Sprites.Length;
        // only_one is the inverse of play_loop as read at Start. Later changes to play_loop do not
        // update it.
        only_one = !play_loop;
    }

    // Update is called once per frame
    void Update()
    {
        Play_ImageAnimation();
    }

    public void Play(bool forward, Action onComplete = null)
    {
        Start_ImageAnimation();
        // The callback is replaced on each Play, so a null argument clears any earlier one.
        OnFinish = onComplete;
    }
    
    public void Pause_ImageAnimation()
    {
        play_switch = false;
    }

    public void Stop_ImageAnimation()
    {
        play_switch = false;
    }

    private void Start_ImageAnimation()
    {
        // Turns playback on, looping or not, and before Start has run too.
        play_switch = true;
        if (play_switch)
        {
            isFinish = false;
        }
    }
}
