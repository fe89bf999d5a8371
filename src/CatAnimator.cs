using UnityEngine;

/// <summary>
/// Loops Sprites on the same GameObject's SpriteRenderer at speed frames per second.
/// </summary>
public class CatAnimator : MonoBehaviour
{
    //动画纹理信息
    public Sprite[] Sprites;

    //播放速度
    public float speed;
    private SpriteRenderer _spriteRenderer;

    // Use this for initialization
    void Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Time-based index: at speed 12 and 15 frames, t = 2 s gives 24 % 15 = 9. An empty array
        // fails here.
        var i = (int)(Time.time * speed) % Sprites.Length;
        _spriteRenderer.sprite = Sprites[i];
    }
}
