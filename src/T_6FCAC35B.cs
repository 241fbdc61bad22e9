using UnityEngine;
using System;
using System.Globalization;
using _1A25B0A83;

/// <summary>
/// A trigger zone that sends its text command to every registered emitter handler when the main
/// character enters.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class T_6FCAC35B : MonoBehaviour
{
    /// <summary>
    /// Perameters specifying an action to take. Format is [Callback Name] [Emitter Name] [Play,Stop,Volume,Perams] [Optional:Float, String]. Significantly more than 2 perams allows for better floating behavior. 
    /// Example:  Cue [Emitter Name] Volume [aisac value][Optional:String] Shatter 
    /// </summary>
    [Tooltip("Event Perameters:Emitter [Emitter Name] [Play,Stop,Volume,Perams] [Optional]")]
    public string m_perams;
    private Vector3 m_Position = new Vector3(0, 0, 0);
    private Vector3 m_Rotation = new Vector3(0, 0, 0);
    private Color m_color;
    public const string c_callbackName = "Emitter";

    public bool m_anchor;

    private CriAudioEmitter m_parentEmitter;

    void Start()
    {
        m_parentEmitter = transform.GetComponentInParent<CriAudioEmitter>();

        if (m_parentEmitter == null)
        {
            T_EF48DC26.WarningMsg(name + " must exist under an Emitter");
            // Start keeps running after Destroy, so the callback is still registered until
            // OnDestroy removes it.
            Destroy(gameObject);
        }

        GetComponent<BoxCollider>().isTrigger = true;
        m_color = Color.grey;
        m_Position = transform.position;
        m_Rotation = transform.eulerAngles;
        
        //HACK quick fix for marathon
        if (T_A6E913D1.Instance != null)
        {
            if (T_A6E913D1.Instance.m_eventManager != null)
                T_A6E913D1.Instance.m_eventManager.RegisterCallback(c_callbackName, EmitterTriggerHit);
        }      
    }

    void OnDestroy()
    {
        if (T_A6E913D1.Instance != null)
        {
            if (T_A6E913D1.Instance.m_eventManager != null)
                T_A6E913D1.Instance.m_eventManager.RemoveCallback(c_callbackName, EmitterTriggerHit);
        }
    }
    /// <summary>
    /// When we hit the trigger, send over the perams to take an action.
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        if (T_A6E913D1.Instance != null)
        {
            if (T_A6E913D1.Instance.m_mainCharacter != null)
            {
                if (other.gameObject == T_A6E913D1.Instance.m_mainCharacter.gameObject)
                {
                    if (T_A6E913D1.Instance.m_eventManager != null)
                        T_A6E913D1.Instance.m_eventManager.FireCallbacks(c_callbackName, m_perams);
                }
            }
        }
    }

    /// <summary>
    /// Update the perameter if Atom has a dynamic element for us to modify
    /// </summary>
    /// <param name="_perams"></param>
    public void setPerams(string _perams)
    {
        m_perams = _perams;
    }

    /// <summary>
    /// Take the perams and execute the proper function call
    /// </summary>
    /// <param name="_perams"></param>
    public void EmitterTriggerHit(string _perams)
    {
        // The command is split on single spaces, so two spaces side by side give an empty token
        // that shifts the fields.
        string[] tokens = _perams.Split(' ');
        // At least a tag, an emitter name and an action are needed; the tag is matched without
        // case and the emitter name with case.
        if ((tokens.Length > 2) && tokens[0].Equals(c_callbackName, StringComparison.OrdinalIgnoreCase))
        {
            CriAudioEmitter emitter = null;
            for (int i = 0; i < CriAudioEmitter.s_emitters.Count; i++)
            {
                if (CriAudioEmitter.s_emitters[i].name.Equals(tokens[1]))
                {
                    emitter = CriAudioEmitter.s_emitters[i];
                    break;
                }
            }

            if (emitter != null)
            {
                // The action ignores case, and unknown actions do nothing.
                string x = tokens[2].ToUpper();
                switch (x)
                {
                    case "PLAY":
                        //Signaling a cue play, get the optional parameter float value for the fade, -1 is just cut to the sound immediately
                        if (tokens.Length > 3)
                        {
                            float fade;
                            if (float.TryParse(tokens[3], NumberStyles.Float, CultureInfo.InvariantCulture, out fade))
                            {
                                // A fade of -1 cuts straight to the sound, which is also used when
                                // the fade text does not parse.
                                emitter.PlayCriSound(false, fade);
                            }
                            else
                            {
                                emitter.PlayCriSound(false, -1f);
                            }
                        }
                        //No optional parameters, just play the sound
                        else
                        {
                            emitter.PlayCriSound(false, -1f);
                        }
                        break;
                    case "STOP":

                        //Signaling a cue stop, get the optional parameter float value for the fade, -1 is just cut the sound immediately
                        if (tokens.Length > 3)
                        {
                            float fade;
                            if (float.TryParse(tokens[3], NumberStyles.Float, CultureInfo.InvariantCulture, out fade))
                            {
                                emitter.StopCriSound(false, fade);
                            }
                            else
                            {
                                emitter.StopCriSound(false, -1f);
                            }
                        }
                        //No optional parameters, just stop the sound
                        else
                        {
                            emitter.StopCriSound(false, -1f);
                        }
                        break;
                    case "VOLUME":
                        //Second perameter is volume, AISAC value is 1 on the cues so we're going to bypass them for the most part
                        if (tokens.Length > 3)
                        {
                            float volume;
                            if (float.TryParse(tokens[3], NumberStyles.Float, CultureInfo.InvariantCulture, out volume))
                            {
                                // Clamped so that 1.5 becomes 1 and -0.2 becomes 0.
                                volume = Mathf.Clamp(volume, 0, 1);
                                emitter.setEmitterVolume(volume);
                            }
                            else
                            {
                                T_EF48DC26.WarningMsg("Set Volume on " + emitter.name + " failed");
                            }
                        }
                        // With no value given, VOLUME does nothing and gives no warning.
                        break;
                    case "PERAMS":
                        //Take it all as a String, treat it like a sentence type event
                        if (tokens.Length > 3)
                        {
                            // Joins the fourth token onward back with single spaces, so "Emitter E
                            // PERAMS a b" stores "a b".
                            string writer = string.Empty;
                            for (int i = 3; i < tokens.Length - 1; i++)
                            {
                                writer = writer + tokens[i] + " ";
                            }
                            writer += tokens[tokens.Length - 1];
                            // Stores the text on the first such handler under the target emitter,
                            // inactive ones included, for its next trigger.
                            emitter.GetComponentInChildren<T_6FCAC35B>(true).setPerams(writer);
                        }
                        break;
                }
            }
        }
    }
}
