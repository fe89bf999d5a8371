// Stand-in for UnityEngine's WWW: reads local paths and file:// URLs, done from the next frame on (as a real read,
// it never completes within the frame that starts it); other URLs fail offline.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly byte[] m_Bytes = new byte[0];
        private readonly string m_Path;
        private readonly int m_StartFrame;

        public WWW(string url)
        {
            m_StartFrame = Time.frameCount;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                m_Path = Uri.UnescapeDataString(url.Substring("file://".Length));
            }
            else if (url.Contains("://"))
            {
                error = "Cannot resolve destination host";
                return;
            }
            else
            {
                m_Path = url;
            }
            if (File.Exists(m_Path))
            {
                m_Bytes = File.ReadAllBytes(m_Path);
            }
            else
            {
                error = "Couldn't open file " + m_Path;
            }
        }

        public string error { get; }

        public bool isDone
        {
            get { return Time.frameCount > m_StartFrame; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        // A new texture on each access, sized from the PNG header.
        public Texture2D texture
        {
            get
            {
                Resources.PngSize(m_Bytes, out int w, out int h);
                Texture2D tex = new Texture2D(w, h);
                tex.name = m_Path == null ? "" : Path.GetFileNameWithoutExtension(m_Path);
                return tex;
            }
        }

        public void Dispose()
        {
        }
    }
}
