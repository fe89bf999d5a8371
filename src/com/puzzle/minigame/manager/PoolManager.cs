using System.Collections.Generic;
using com.puzzle.minigame.bases;
using UnityEngine;

namespace com.puzzle.minigame.manager
{
    /// <summary>
    /// Cache of the sprites and materials the views load by name: each sprite folder (a sliced
    /// texture or atlas under Resources) is read once, each material once.
    /// </summary>
    public class PoolManager : MonoSingleton<PoolManager>
    {
        /// <summary>
        /// Materials are read from Resources/materials/&lt;name&gt;.
        /// </summary>
        public const string MaterialsPath = "materials/";

        /// <summary>
        /// True once PoolInit has set up the caches; GoldAddEffect waits for it.
        /// </summary>
        public static bool IsReady { get; private set; }

        // folder -> sprite name -> sprite
        private Dictionary<string, Dictionary<string, Sprite>> _spriteFolders;
        private Dictionary<string, Material> _materials;

        protected override void Init()
        {
            CreateCaches();
        }

        protected override void DisInit()
        {
            IsReady = false;
            _spriteFolders = null;
            _materials = null;
        }

        public void PoolInit()
        {
            CreateCaches();
            IsReady = true;
        }

        /// <summary>
        /// The sprite called name among all the sprites at folder, or null.
        /// </summary>
        public Sprite LoadSprite(string folder, string name)
        {
            if (null == folder || null == name)
            {
                return null;
            }
            CreateCaches();

            Dictionary<string, Sprite> sprites;
            if (!_spriteFolders.TryGetValue(folder, out sprites))
            {
                sprites = new Dictionary<string, Sprite>();
                foreach (Sprite sprite in Resources.LoadAll<Sprite>(folder))
                {
                    // When two sprites share a name, the first one loaded is kept.
                    if (null != sprite && !sprites.ContainsKey(sprite.name))
                    {
                        sprites.Add(sprite.name, sprite);
                    }
                }
                _spriteFolders.Add(folder, sprites);
            }

            Sprite result;
            if (!sprites.TryGetValue(name, out result))
            {
                Debug.Log("[PoolManager] no sprite " + name + " in " + folder);
                return null;
            }
            return result;
        }

        /// <summary>
        /// The shared material of that name (callers copy it before changing it), or null.
        /// </summary>
        public Material LoadMaterial(string name)
        {
            if (null == name)
            {
                return null;
            }
            CreateCaches();

            Material material;
            if (_materials.TryGetValue(name, out material) && null != material)
            {
                return material;
            }
            material = Resources.Load<Material>(MaterialsPath + name);
            if (null == material)
            {
                Debug.Log("[PoolManager] no material " + MaterialsPath + name);
                return null;
            }
            _materials[name] = material;
            return material;
        }

        private void CreateCaches()
        {
            if (null == _spriteFolders)
            {
                _spriteFolders = new Dictionary<string, Dictionary<string, Sprite>>();
            }
            if (null == _materials)
            {
                _materials = new Dictionary<string, Material>();
            }
        }
    }
}
