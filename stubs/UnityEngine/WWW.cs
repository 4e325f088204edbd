// Stand-in for the Unity engine's UnityEngine.WWW (core module): it finishes at once. The
// Android jar URL of a bundled file reads that file from streamingAssetsPath (or dataPath);
// file:// URLs and plain paths read the file; nothing reaches the network.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Reads the whole resolved file in the constructor, so bytes, text and error are fixed before
    /// the first yield. Unity's WWW reports isDone false and partial progress while it loads, but
    /// this one never does, and a failed load gives empty bytes with an error string.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string m_Url;
        readonly byte[] m_Bytes;
        readonly string m_Error;

        public WWW(string url)
        {
            m_Url = url;
            string path = LocalPath(url);
            if (path == null)
            {
                m_Bytes = new byte[0];
                m_Error = "Cannot resolve destination host";
            }
            else if (!File.Exists(path))
            {
                m_Bytes = new byte[0];
                m_Error = "Couldn't open file " + path;
            }
            else
            {
                m_Bytes = File.ReadAllBytes(path);
            }
        }

        static string LocalPath(string url)
        {
            if (string.IsNullOrEmpty(url)) return null;
            const string jar = "jar:file://";
            if (url.StartsWith(jar, StringComparison.Ordinal))
            {
                int bang = url.IndexOf("!/assets/", StringComparison.Ordinal);
                if (bang < 0) return null;
                string file = url.Substring(bang + "!/assets/".Length);
                string inStreaming = Path.Combine(Application.streamingAssetsPath, file);
                return File.Exists(inStreaming) ? inStreaming : Path.Combine(Application.dataPath, file);
            }
            if (url.StartsWith("file://", StringComparison.Ordinal)) return Uri.UnescapeDataString(url.Substring("file://".Length));
            if (url.Contains("://")) return null;
            return url;
        }

        public string url { get { return m_Url; } }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get { return m_Error; } }
        public byte[] bytes { get { return m_Bytes; } }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public override bool keepWaiting { get { return false; } }

        public static string EscapeURL(string s)
        {
            if (s == null) return null;
            StringBuilder sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*')
                    sb.Append(c);
                else if (c == ' ')
                    sb.Append('+');
                else
                    sb.Append('%').Append(((int)b).ToString("x2"));
            }
            return sb.ToString();
        }

        public void Dispose() { }
    }
}
