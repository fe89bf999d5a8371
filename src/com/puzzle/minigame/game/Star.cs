/*
 * A star whose Start spawns a hidden effect at its position under SceneGoods. A trigger from any
 * object whose name contains "Cat" shrinks the star to nothing over one second and shows the
 * effect.
 */
using DG.Tweening;
using com.puzzle.minigame.game;
using UnityEngine;

namespace com.puzzle.minigame.game
{
    public class Star : MonoBehaviour
    {
        private GameObject _starEffect;

        private void Start()
        {
            _starEffect = Instantiate(Resources.Load<GameObject>("effects/Prefabs/Effects_Star"));
            CutGameGit.instance.AddGoods(this._starEffect);
            this._starEffect.SetActive(false);
            this._starEffect.transform.position = transform.position;
        }

        void Update()
        {

        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // The name match is case-sensitive and fires again on every repeated entry.
            if (collision.gameObject.name.Contains("Cat"))
            {
                transform.DOScale(0f, 1f);
                this._starEffect.SetActive(true);
            }

        }
    }
}
