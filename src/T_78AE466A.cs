using System;
using System.Collections.Generic;
using System.IO;
using HollowNest;
using UnityEngine;
using Object = System.Object;

/// <summary>
/// A graphical front end for several atom functions that can only be executed via Console.Write commands.
/// </summary>
/// 
public class T_78AE466A : MonoBehaviour
{
    //Affect the size of the text throughout the screens
    [Header("Info Window Settings")]
    public int m_labelHeight = 20;

    //Voice and Emitter lists
    private CriAtomExVoicePool.UsedVoicesInfo m_voiceUsage;
    private CriAtomExVoicePool.UsedVoicesInfo m_emitterUsage;
    private CriAtomEx.PerformanceInfo m_performance;
    private CriWare.CpuUsage m_cpuUsage;
    private CriSoundInstance m_dynamicVoice;
    private List<dirInfo> m_chosenDirectory;
    private List<dirInfo> m_availableDirectories;
    private const int m_maxDirectories = 8;
    private List<CriAtomEx.CueInfo> m_cues;
    private T_26D5C00E m_headroom;
    private bool m_singleEmitter;

    private bool screen1;
    private bool screen2;
    private bool screen3;
    private bool screen4;

    //scroll position
    private Vector2 scrollPosition1 = Vector2.zero;
    private Vector2 scrollPosition2 = Vector2.zero;
    private Vector2 scrollPosition3 = Vector2.zero;

    //box slider
    private Vector2 windowPos = new Vector2(300, 500);

    private List<ushort> m_comboBoxOpenVoices = new List<ushort>();

    private string m_categoryName = string.Empty;
    private string m_gameSwitchName = string.Empty;
    private string m_gameSwitchValue = string.Empty;
    private Vector2 m_propertyScrollPosition = Vector2.zero;
    private Vector2 m_gameVarScrollPosition = Vector2.zero;
    private Vector2 m_debugWindowScroll = Vector2.zero;
    /// <summary>
    /// Both arrays hold one slot per directory, eight in all.
    /// </summary>
    private float[] m_gameVarSliders = new float[m_maxDirectories];
    private float[] m_gameVarStatus = new float[m_maxDirectories];
    private Vector2 m_nameScrollPosition = Vector2.zero;
    private Vector2 m_directoryScrollPosition = Vector2.zero;

    /// <summary>
    /// Removes itself when it wakes, so none of its other members run.
    /// </summary>
    void Awake()
    {
        // game shipping code gets stripped out in non- logging enabled builds by unity.
        // this code is here to ensure that even if the game is (accidentally) deployed with shipping code it will not have the AS_Debug code in it.
        Debug.LogError("Audio Debug is not enabled. Set AUDIO_DEBUG in unity player settings");
        DestroyImmediate(this);
    }

    void Gui()
    {
		
    }

    private void PauseGame()
    {

    }

    private void ListCues()
    {

    }

    private void Readout()
    {

    }

    private void SetAtomDebugPath(string path)
    {

    }

    private void AddDirectory(string path)
    {

    }

    private void UpdateAssociations()
    {

    }

    /// <summary>
    /// Data that allows us to keep track of directories available on the hard disk. Also, why are we using these, they seem bad
    /// </summary>
    struct dirInfo
    {
        private string m_directoryName;
        private string m_fileName;

        public string fullDirectory
        {
            get
            {
                return m_directoryName;
            }
        }

        public string fileName
        {
            get
            {
                return m_fileName;
            }
            // Ignored unless the path exists on disk; a path with an extension is kept whole and
            // its last name part becomes the file name.
            set
            {
                if (Directory.Exists(value) || File.Exists(value))
                {
                    if (Path.HasExtension(value))
                    {
                        m_directoryName = value;
                        m_fileName = Path.GetFileName(value);
                    }
                    else
                    {
                        m_directoryName = value;
                        m_fileName = (new DirectoryInfo(value)).Name;
                    }
                }
            }
        }
    }
}
