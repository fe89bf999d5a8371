using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI version of CatAnimator: loops Sprites on an Image at speed frames per second.
/// </summary>
public class ImageAnimator : MonoBehaviour {

	//动画纹理信息
	public Sprite[] Sprites;
	//播放速度
	public float speed;
	private Image image;

	// Use this for initialization
	void Start () {
        image = GetComponent<Image>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // An empty Sprites array fails here, as in CatAnimator.
        int i = (int)(Time.time * speed) % Sprites.Length;
        image.sprite = Sprites[i];
    }
}
