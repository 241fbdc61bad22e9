/*
 * Routes a value to one field or property of a target object, chosen by a numeric class identifier
 * and a numeric property identifier. The type of the value picks the public SetAttribute method.
 * That method switches on the class identifier, casts the target with `as` to the matching type,
 * and hands it to a private setter. The setter switches on the property identifier and assigns the
 * value. Any identifier not listed falls to a default branch that logs the same warning through
 * _1A25B0A83.T_EF48DC26.WarningMsg and changes nothing. The class keeps no state, so calls can
 * come in any order.
 */
using UnityEngine;
public class T_65A0379D
{
    /// <summary>
    /// Precondition: target must be an instance of the type paired with classId. For any other type
    /// `as` yields null, and the setter then throws on the assignment. Example: classId 4134253492
    /// with propertyId 2279472992 and 30f sets FramesPerSecond to 30 on a T_F66BB3B4.
    /// </summary>
    public static void SetAttributeFloat (object target, uint classId, uint propertyId, float value)
    {
        switch (classId)
        {
            case 176779174:
                SetSoftParticleFactor (target as T_A896FA6, propertyId, value);
                break;
            case 225205842:
                SetCurrentValue (target as T_D6C5E52, propertyId, value);
                break;
            case 1340268848:
                SetMaxHeight (target as T_4FE2E130, propertyId, value);
                break;
            case 1439483593:
                SetTextureFade (target as T_55CCC6C9, propertyId, value);
                break;
            case 1875026516:
                SetWetStrength (target as T_6FC2A254, propertyId, value);
                break;
            case 2394582707:
                SetFireStrength (target as T_8EBA6EB3, propertyId, value);
                break;
            case 4064794844:
                SetSplashValue (target as T_F247D8DC, propertyId, value);
                break;
            case 4134253492:
                SetFramesPerSecond (target as T_F66BB3B4, propertyId, value);
                break;
            // Reached for any classId not listed above. The setters log the same message, so the
            // log cannot tell an unknown class from an unknown property.
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    /// <summary>
    /// No class has a Vector2 case, so every call only logs the warning and leaves target
    /// unchanged.
    /// </summary>
    public static void SetAttributeVector2 (object target, uint classId, uint propertyId, Vector2 value)
    {
        switch (classId)
        {
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    /// <summary>
    /// Class 225205842 is the only one with a Vector3 property. It also appears in the float and
    /// Color32 dispatchers, so the value's type decides which of its members is set.
    /// </summary>
    public static void SetAttributeVector3 (object target, uint classId, uint propertyId, Vector3 value)
    {
        switch (classId)
        {
            case 225205842:
                SetCurrentVector3Value (target as T_D6C5E52, propertyId, value);
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    /// <summary>
    /// As with the Vector2 version, every call ends in the default branch and only logs.
    /// </summary>
    public static void SetAttributeVector4 (object target, uint classId, uint propertyId, Vector4 value)
    {
        switch (classId)
        {
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    /// <summary>
    /// Classes 176779174 and 225205842 each have one Color32 property.
    /// </summary>
    public static void SetAttributeColor32 (object target, uint classId, uint propertyId, Color32 value)
    {
        switch (classId)
        {
            case 176779174:
                SetColor (target as T_A896FA6, propertyId, value);
                break;
            case 225205842:
                SetCurrentColorValue (target as T_D6C5E52, propertyId, value);
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    /// <summary>
    /// Identifiers 1526706987 and 3611773624 map to different types but call the same-named
    /// SetToggleIndividual. C# picks the overload from the compile-time type of the `as` cast.
    /// </summary>
    public static void SetAttributeInt (object target, uint classId, uint propertyId, int value)
    {
        switch (classId)
        {
            case 1129719967:
                SetProfile (target as UnityEngine._1F1547F66.T_4356289F, propertyId, value);
                break;
            case 1340268848:
                SetKeyedState (target as T_4FE2E130, propertyId, value);
                break;
            case 1526706987:
                SetToggleIndividual (target as T_5AFFB32B, propertyId, value);
                break;
            case 3611773624:
                SetToggleIndividual (target as T_D7474AB8, propertyId, value);
                break;
            case 4134253492:
                SetLockFrame (target as T_F66BB3B4, propertyId, value);
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    /// <summary>
    /// Bool values go only to the two classes that also take ToggleIndividual. Overload resolution
    /// on the cast type picks which SetActivated runs.
    /// </summary>
    public static void SetAttributeBool (object target, uint classId, uint propertyId, bool value)
    {
        switch (classId)
        {
            case 1526706987:
                SetActivated (target as T_5AFFB32B, propertyId, value);
                break;
            case 3611773624:
                SetActivated (target as T_D7474AB8, propertyId, value);
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    /// <summary>
    /// Each private setter checks one or two property identifiers and assigns the value directly.
    /// An unlisted identifier logs the shared warning and leaves the target untouched. A null
    /// target from a failed cast throws only when a listed identifier is reached.
    /// </summary>
    private static void SetWetStrength (T_6FC2A254 target, uint propertyId, float value)
    {
        switch (propertyId)
        {
            case 3840109956:
                target.wetStrength = value;
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    /// <summary>
    /// Class 1340268848 also takes an int through SetKeyedState, reached from SetAttributeInt
    /// instead.
    /// </summary>
    private static void SetMaxHeight (T_4FE2E130 target, uint propertyId, float value)
    {
        switch (propertyId)
        {
            case 616107608:
                target.maxHeight = value;
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    private static void SetSoftParticleFactor (T_A896FA6 target, uint propertyId, float value)
    {
        switch (propertyId)
        {
            case 1449071754:
                target.softParticleFactor = value;
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    private static void SetFireStrength (T_8EBA6EB3 target, uint propertyId, float value)
    {
        switch (propertyId)
        {
            case 278452058:
                target.fireStrength = value;
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    private static void SetTextureFade (T_55CCC6C9 target, uint propertyId, float value)
    {
        switch (propertyId)
        {
            case 2872245848:
                target.textureFade = value;
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    /// <summary>
    /// This is one of three setters for class 225205842, one per value type. Float is handled here,
    /// Vector3 in SetCurrentVector3Value and Color32 in SetCurrentColorValue.
    /// </summary>
    private static void SetCurrentValue (T_D6C5E52 target, uint propertyId, float value)
    {
        switch (propertyId)
        {
            case 2596084923:
                target.currentValue = value;
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    /// <summary>
    /// T_F66BB3B4 also has an int property, LockFrame, set through SetLockFrame.
    /// </summary>
    private static void SetFramesPerSecond (T_F66BB3B4 target, uint propertyId, float value)
    {
        switch (propertyId)
        {
            case 2279472992:
                target.FramesPerSecond = value;
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    /// <summary>
    /// This is the only setter with two properties. Example: classId 4064794844 with propertyId
    /// 611293971 and 2.5f sets SplashStrength to 2.5 and leaves SplashSpeed as it was.
    /// </summary>
    private static void SetSplashValue (T_F247D8DC target, uint propertyId, float value)
    {
        switch (propertyId)
        {
            case 569314033:
                target.SplashSpeed = value;
                break;
            case 611293971:
                target.SplashStrength = value;
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    /// <summary>
    /// Reached only from SetAttributeVector3. 1634338991 is the only Vector3 property identifier
    /// handled.
    /// </summary>
    private static void SetCurrentVector3Value (T_D6C5E52 target, uint propertyId, Vector3 value)
    {
        switch (propertyId)
        {
            case 1634338991:
                target.currentVector3Value = value;
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    /// <summary>
    /// Reached only from SetAttributeColor32 with class 176779174, whose float member is set by
    /// SetSoftParticleFactor.
    /// </summary>
    private static void SetColor (T_A896FA6 target, uint propertyId, Color32 value)
    {
        switch (propertyId)
        {
            case 2954315994:
                target.color = value;
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    /// <summary>
    /// Same class as SetCurrentValue, but property 3691913172 holds a Color32.
    /// </summary>
    private static void SetCurrentColorValue (T_D6C5E52 target, uint propertyId, Color32 value)
    {
        switch (propertyId)
        {
            case 3691913172:
                target.currentColorValue = value;
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    /// <summary>
    /// Int member of class 1340268848, whose float member maxHeight is set by SetMaxHeight.
    /// </summary>
    private static void SetKeyedState (T_4FE2E130 target, uint propertyId, int value)
    {
        switch (propertyId)
        {
            case 3006799064:
                target.keyedState = value;
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    /// <summary>
    /// Shares property identifier 3773216852 with the T_D7474AB8 overload. Only the class
    /// identifier in SetAttributeInt decides which overload runs.
    /// </summary>
    private static void SetToggleIndividual (T_5AFFB32B target, uint propertyId, int value)
    {
        switch (propertyId)
        {
            case 3773216852:
                target.ToggleIndividual = value;
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    private static void SetLockFrame (T_F66BB3B4 target, uint propertyId, int value)
    {
        switch (propertyId)
        {
            case 2145339239:
                target.LockFrame = value;
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    private static void SetToggleIndividual (T_D7474AB8 target, uint propertyId, int value)
    {
        switch (propertyId)
        {
            case 3773216852:
                target.ToggleIndividual = value;
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    /// <summary>
    /// The target member named SetProfile is assigned, not called, so it is a field or property of
    /// T_4356289F.
    /// </summary>
    private static void SetProfile (UnityEngine._1F1547F66.T_4356289F target, uint propertyId, int value)
    {
        switch (propertyId)
        {
            case 1122036250:
                target.SetProfile = value;
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    /// <summary>
    /// Both SetActivated overloads handle bool identifier 2855582558 the same way.
    /// </summary>
    private static void SetActivated (T_5AFFB32B target, uint propertyId, bool value)
    {
        switch (propertyId)
        {
            case 2855582558:
                target.Activated = value;
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
 
    private static void SetActivated (T_D7474AB8 target, uint propertyId, bool value)
    {
        switch (propertyId)
        {
            case 2855582558:
                target.Activated = value;
                break;
            default:
                _1A25B0A83.T_EF48DC26.WarningMsg("Unknown Class or Property");
                break;
        }
    }
}
