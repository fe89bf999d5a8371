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
        /// True once PoolInit has run; GoldAddEffect waits for it.
        /// </summary>
        public static bool IsReady { get; private set; }

        // folder -> sprite name -> sprite
        private readonly Dictionary<string, Dictionary<string, Sprite>> _spriteFolders = new Dictionary<string, Dictionary<string, Sprite>>();
        private readonly Dictionary<string, Material> _materials = new Dictionary<string, Material>();

        protected override void Init()
        {
        }

        protected override void DisInit()
        {
            IsReady = false;
        }

        /// <summary>
        /// Empties the caches, so the pool starts from what Resources holds now.
        /// </summary>
        public void PoolInit()
        {
            _spriteFolders.Clear();
            _materials.Clear();
            IsReady = true;
        }

        /// <summary>
        /// The sprite called name among all the sprites at folder, or null.
        /// </summary>
        public Sprite LoadSprite(string folder, string name)
        {
            Dictionary<string, Sprite> sprites;
            if (!_spriteFolders.TryGetValue(folder, out sprites))
            {
                sprites = new Dictionary<string, Sprite>();
                foreach (Sprite sprite in Resources.LoadAll<Sprite>(folder))
                {
                    // When two sprites share a name, the first one loaded is kept.
                    if (!sprites.ContainsKey(sprite.name))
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
            }
            return result;
        }

        /// <summary>
        /// The shared material of that name (callers copy it before changing it), or null.
        /// </summary>
        public Material LoadMaterial(string name)
        {
            Material material;
            if (!_materials.TryGetValue(name, out material))
            {
                material = Resources.Load<Material>(MaterialsPath + name);
                if (null == material)
                {
                    Debug.Log("[PoolManager] no material " + MaterialsPath + name);
                    return null;
                }
                _materials.Add(name, material);
            }
            return material;
        }
    }
}
