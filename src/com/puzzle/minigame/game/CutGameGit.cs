/*
 * Keeps one SceneGoods container for spawned game objects, finding it by name or creating it on
 * the game view layer. AddGoods parents objects under it and gives them its layer.
 * DestroySceneAllThings removes the container with all its children, and the next access finds or
 * creates a new one.
 */
using com.puzzle.minigame.bases;
using UnityEngine;

namespace com.puzzle.minigame.game
{
    public class CutGameGit : MonoSingleton<CutGameGit>
    {
        private GameObject _mSceneGoods = null;

        GameObject SceneGoods
        {
            get
            {
                // A found container keeps its own layer; only a newly created one is set to the
                // game view layer.
                if (null == this._mSceneGoods)
                {
                    this._mSceneGoods = GameObject.Find("SceneGoods");
                    if (null == this._mSceneGoods)
                    {
                        this._mSceneGoods = new GameObject("SceneGoods");
                        this._mSceneGoods.layer = CameraManager.instance.GameViewLayerNameToInt;

                    }
                }
                return this._mSceneGoods;
            }
            
        }

        public void AddGoods(GameObject go)
        {
            if(null == go)
            {
                return;
            }

            go.transform.SetParent(this.SceneGoods.transform);

            // Every descendant, inactive ones too, is moved to the container's layer so the whole
            // object renders with the game view.
            var allChilds = go.GetComponentsInChildren<Transform>(true);
            foreach (var child in allChilds)
            {
                // Reading SceneGoods above guarantees the cached container is set here.
                child.gameObject.layer = this._mSceneGoods.layer;
            }
        }

        public void DestroySceneAllThings()
        {
            // Only the cached container is removed; if SceneGoods was never read, nothing is
            // destroyed.
            if(null == this._mSceneGoods)
            {
                return;
            }

            GameObject.DestroyImmediate(this._mSceneGoods);
            this._mSceneGoods = null;
        }

        protected override void DisInit()
        {
        }

        protected override void Init()
        {
        }
    }

    
}
