// Stand-in for UnityEngine's Camera: an orthographic view from the camera's transform, filling the screen (or
// its target texture). Screen, viewport and world points convert with the real orthographic math; nothing is
// drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>Half the view's height in world units.</summary>
        public float orthographicSize { get; set; } = 5f;

        public RenderTexture targetTexture { get; set; }

        /// <summary>Width over height of what the camera draws into.</summary>
        public float aspect
        {
            get { return (float)PixelWidth / PixelHeight; }
        }

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera cam in EnabledCameras())
                {
                    if (cam.CompareTag("MainCamera"))
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get { return EnabledCameras().ToArray(); }
        }

        /// <summary>Draws the view into its target; nothing is drawn here, so the target stays blank.</summary>
        public void Render()
        {
        }

        /// <summary>Screen pixels (origin bottom left) and z, the distance in front of the camera, to world.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / PixelWidth, position.y / PixelHeight, position.z));
        }

        /// <summary>Viewport (0..1 across the view) and z, the distance in front of the camera, to world.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographicSize;
            float halfWidth = orthographicSize * aspect;
            Vector3 local = new Vector3((position.x * 2f - 1f) * halfWidth, (position.y * 2f - 1f) * halfHeight,
                position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>World to screen pixels, with z the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = orthographicSize;
            float halfWidth = orthographicSize * aspect;
            return new Vector3((local.x / halfWidth + 1f) * 0.5f * PixelWidth,
                (local.y / halfHeight + 1f) * 0.5f * PixelHeight, local.z);
        }

        private int PixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        private int PixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        private static List<Camera> EnabledCameras()
        {
            List<Camera> cameras = new List<Camera>();
            foreach (Camera cam in FindObjectsOfType<Camera>())
            {
                if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy)
                {
                    cameras.Add(cam);
                }
            }
            return cameras;
        }
    }
}
