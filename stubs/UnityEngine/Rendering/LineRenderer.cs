// Stand-in for UnityEngine's LineRenderer: the world-space points of a line, its widths and texture mode.
using System;

namespace UnityEngine
{
    public enum LineTextureMode
    {
        Stretch = 0,
        Tile = 1
    }

    public sealed class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[0];

        /// <summary>Resizing keeps the points that fit and adds new ones at the origin.</summary>
        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
        }

        /// <summary>Copies the first positionCount points of the array.</summary>
        public void SetPositions(Vector3[] positions)
        {
            if (positions == null)
            {
                return;
            }
            Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
        }

        public float startWidth { get; set; } = 1f;

        public float endWidth { get; set; } = 1f;

        public LineTextureMode textureMode { get; set; } = LineTextureMode.Stretch;
    }
}
