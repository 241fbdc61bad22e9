using System.IO;
using UnityEngine;

namespace _167702734
{
    /// <summary>
    /// Writes numbered screenshots for a recording timeline into persistentDataPath/Screenshots.
    /// A capture stays pending until its file exists on disk. A negative EndTime records without
    /// an end.
    /// </summary>
    public class T_7ACC9EC4 : MonoBehaviour
    {
        public float EndTime = -1f;

        public bool m_pendingWrite;

        private string m_filename = "Screenshot.png";

        private int m_superSize = 1;

        private int m_captureIndex;

        private string m_pendingPath;

        public void InitCapture(string filename, int size)
        {
            m_filename = filename;
            m_superSize = size;
        }

        /// <summary>
        /// Returns the path the screenshot is written to; the name carries the capture number.
        /// </summary>
        public string CaptureScreenshot()
        {
            string folder = Path.Combine(Application.persistentDataPath, "Screenshots");
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, string.Format("{0}_{1:D5}{2}", Path.GetFileNameWithoutExtension(m_filename), m_captureIndex, Path.GetExtension(m_filename)));
            m_captureIndex++;
            m_pendingPath = path;
            m_pendingWrite = true;
            ScreenCapture.CaptureScreenshot(path, m_superSize);
            return path;
        }

        private void Update()
        {
            if (m_pendingWrite && File.Exists(m_pendingPath))
            {
                m_pendingWrite = false;
            }
        }
    }
}
