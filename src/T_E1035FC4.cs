/*
 * Reads objects, lists, arrays and dictionaries from a tagged binary stream through pr. Each
 * object reader loops over field headers, assigns the fields it knows and skips the rest with
 * SkipProperty. On field number 0 it reads a varuint that identifies the parent. On a match it
 * hands the same object to that parent's reader, so inherited fields are read after the type's own
 * fields; on a mismatch it logs a warning and calls ReadPropertiesFallback. Collection readers
 * share one shape: a size prefix, a count, then that many elements back to back with no
 * per-element header.
 */
using _1A25B0A83;
using _13CE7116D;
using _15C6DD6D9;
using JALVEVIA;
using JALVEVIA._14FDF87F1;
using JALVEVIA._19184704F;
using _169E4A3E._165972D5F;
using _169E4A3E._157877B0D;
using System.Collections;
using System.Collections.Generic;
using _169E4A3E;
using UnityEngine;

public partial class T_E1035FC4
{
    /// <summary>
    /// Reads an object whose own layout has no fields: every nonzero field header is skipped, and
    /// only the terminating field 0 matters, because it hands control to the parent reader.
    /// </summary>
    private static void _17E9D42F5(
      Game.SceneAction obj,
      _13CE7116D.T_D5BEB1FC pr)
    {
      while (true)
      {
        int fieldNumber;
        _13CE7116D.WireType wireType;
        // ReadHeaderOrZero sets both out values on each pass, so the loop keeps consuming fields
        // until the zero header is seen.
        pr.ReadHeaderOrZero(out fieldNumber, out wireType);
        if (fieldNumber != 0)
        {
          // Unknown or extra fields are skipped by wire type, so newer data with added fields
          // still reads without desynchronizing the stream.
          pr.SkipProperty(wireType);
        }
        else
        {
          // After the zero header, the next varuint identifies the parent. It is compared to one
          // fixed value per reader, here 98.
          uint num = (uint) pr.ReadVarUInt();
          if ((int) num != 98)
          {
            _1A25B0A83.T_EF48DC26.WarningMsg("Warning, class PrototyperData.ImportedObject has a different parent than the data description. This may cause problems");
            // On a mismatch the object is not abandoned. The remaining data is passed to
            // ReadPropertiesFallback along with the number just read, after a warning is logged.
            T_E1035FC4.ReadPropertiesFallback(pr, (object) obj, num);
          }
          else
            T_E1035FC4._180DC255(obj, pr);
          // Breaking here ends the object: the parent reader, or the fallback, has already
          // consumed the inherited fields, so nothing further belongs to this object.
          break;
        }
      }
    }

    /// <summary>
    /// Reads three own fields by number, then defers to the parent reader on field 0. Fields may
    /// arrive in any order; a field missing from the stream leaves the member unchanged.
    /// </summary>
    private static void _1AF7536D0(
      JALVEVIA.T_AFB8A2FB obj,
      _13CE7116D.T_D5BEB1FC pr)
    {
      while (true)
      {
        int fieldNumber;
        _13CE7116D.WireType wireType;
        pr.ReadHeaderOrZero(out fieldNumber, out wireType);
        switch (fieldNumber)
        {
          case 0:
            uint num = (uint) pr.ReadVarUInt();
            if ((int) num != 333)
            {
              _1A25B0A83.T_EF48DC26.WarningMsg("Warning, class PrototyperData.GameDataObject has a different parent than the data description. This may cause problems");
              T_E1035FC4.ReadPropertiesFallback(pr, (object) obj, num);
            }
            else
              T_E1035FC4._1C934F067(obj, pr);
            // Return rather than break: break would only leave the switch and loop back for
            // another header, reading past the end of this object.
            return;
          case 1:
            // The nested object is read with true as the second argument, unlike the list readers
            // below, which pass false. A result of another type becomes null through the as cast.
            obj.fallbackCondition = T_E1035FC4.ReadObject(pr, true, (object) null) as STConditionalBase;
            break;
          case 2:
            obj.fallbackVariable = pr.ReadString();
            break;
          case 3:
            // The wire type from the header is passed along, so the bool is decoded according to
            // how it was written.
            obj.isMajorChoice = pr.ReadBool(wireType);
            break;
          default:
            pr.SkipProperty(wireType);
            break;
        }
      }
    }

    /// <summary>
    /// Reads one string field, then the parent's fields, which are checked against the fixed value
    /// 110.
    /// </summary>
    private static void _140D56169(
      T_CA7CD329 obj,
      _13CE7116D.T_D5BEB1FC pr)
    {
      while (true)
      {
        int fieldNumber;
        _13CE7116D.WireType wireType;
        pr.ReadHeaderOrZero(out fieldNumber, out wireType);
        switch (fieldNumber)
        {
          case 0:
            uint num = (uint) pr.ReadVarUInt();
            if ((int) num != 110)
            {
              _1A25B0A83.T_EF48DC26.WarningMsg("Warning, class STConditionalCommand has a different parent than the data description. This may cause problems");
              T_E1035FC4.ReadPropertiesFallback(pr, (object) obj, num);
            }
            else
              T_E1035FC4._114ADF4B3(obj, pr);
            return;
          case 1:
            obj.flag = pr.ReadString();
            break;
          default:
            pr.SkipProperty(wireType);
            break;
        }
      }
    }

    /// <summary>
    /// Like the first reader, this one keeps no own fields: it skips every nonzero field and, on
    /// field 0, checks for 37 before calling the parent reader.
    /// </summary>
    private static void _153B6F6E9(
      JALVEVIA._14FDF87F1.T_3A8494D obj,
      _13CE7116D.T_D5BEB1FC pr)
    {
      while (true)
      {
        int fieldNumber;
        _13CE7116D.WireType wireType;
        pr.ReadHeaderOrZero(out fieldNumber, out wireType);
        if (fieldNumber != 0)
        {
          pr.SkipProperty(wireType);
        }
        else
        {
          uint num = (uint) pr.ReadVarUInt();
          if ((int) num != 37)
          {
            _1A25B0A83.T_EF48DC26.WarningMsg("Warning, class DataEditor.Graph.EditableDataObjectGraphed has a different parent than the data description. This may cause problems");
            T_E1035FC4.ReadPropertiesFallback(pr, (object) obj, num);
          }
          else
            T_E1035FC4._1A9F9ACBA(obj, pr);
          break;
        }
      }
    }

    /// <summary>
    /// Reads four own fields before the parent. Field 1 is filled by the int-list reader further
    /// down in this class, so that reader's size-and-count prefix must be what follows the header
    /// in the stream.
    /// </summary>
    private static void _1DF475EB6(
      JALVEVIA.T_11784259 obj,
      _13CE7116D.T_D5BEB1FC pr)
    {
      while (true)
      {
        int fieldNumber;
        _13CE7116D.WireType wireType;
        pr.ReadHeaderOrZero(out fieldNumber, out wireType);
        switch (fieldNumber)
        {
          case 0:
            uint num = (uint) pr.ReadVarUInt();
            if ((int) num != 30)
            {
              _1A25B0A83.T_EF48DC26.WarningMsg("Warning, class DataEditor.ModeObject has a different parent than the data description. This may cause problems");
              T_E1035FC4.ReadPropertiesFallback(pr, (object) obj, num);
            }
            else
              T_E1035FC4._11D074555(obj, pr);
            return;
          case 1:
            obj.code = T_E1035FC4._131AB9BC6(pr);
            break;
          case 2:
            obj.successVariable = pr.ReadString();
            break;
          case 3:
            obj.attemptVariable = pr.ReadString();
            break;
          case 4:
            // The header's wire type is forwarded, so the int is decoded the way it was encoded
            // rather than with a fixed encoding.
            obj.failsForHintSeq = pr.ReadInt32(wireType);
            break;
          default:
            pr.SkipProperty(wireType);
            break;
        }
      }
    }

    /// <summary>
    /// Reads a single reference field, then the parent's fields, which are checked against 165.
    /// </summary>
    private static void _1E038D261(
      _15C6DD6D9.T_C637E504 obj,
      _13CE7116D.T_D5BEB1FC pr)
    {
      while (true)
      {
        int fieldNumber;
        _13CE7116D.WireType wireType;
        pr.ReadHeaderOrZero(out fieldNumber, out wireType);
        switch (fieldNumber)
        {
          case 0:
            uint num = (uint) pr.ReadVarUInt();
            if ((int) num != 165)
            {
              _1A25B0A83.T_EF48DC26.WarningMsg("Warning, class PrototyperData.ConditionalObject has a different parent than the data description. This may cause problems");
              T_E1035FC4.ReadPropertiesFallback(pr, (object) obj, num);
            }
            else
              T_E1035FC4._11AE159(obj, pr);
            return;
          case 1:
            // ReadPointer receives the declaring type, the field name, the owning object and two
            // -1 indices. Its result is cast with as, so a value of another type leaves actor
            // null.
            obj.actor = pr.ReadPointer(typeof (_15C6DD6D9.T_C637E504), "actor", (object) obj, -1, -1) as Actors.ActorInstance;
            break;
          default:
            pr.SkipProperty(wireType);
            break;
        }
      }
    }

    /// <summary>
    /// Checks its parent against the same value, 37, as the graphed reader above and calls the same
    /// parent reader _1A9F9ACBA, after reading a string and a bool.
    /// </summary>
    private static void _1376DF6AC(
      Game.SceneNodes.ProjectJumpNode obj,
      _13CE7116D.T_D5BEB1FC pr)
    {
      while (true)
      {
        int fieldNumber;
        _13CE7116D.WireType wireType;
        pr.ReadHeaderOrZero(out fieldNumber, out wireType);
        switch (fieldNumber)
        {
          case 0:
            uint num = (uint) pr.ReadVarUInt();
            if ((int) num != 37)
            {
              _1A25B0A83.T_EF48DC26.WarningMsg("Warning, class DataEditor.Graph.EditableDataObjectGraphed has a different parent than the data description. This may cause problems");
              T_E1035FC4.ReadPropertiesFallback(pr, (object) obj, num);
            }
            else
              T_E1035FC4._1A9F9ACBA(obj, pr);
            return;
          case 1:
            obj.ProjectNameKey = pr.ReadString();
            break;
          case 2:
            obj.SkipCheckpoint = pr.ReadBool(wireType);
            break;
          default:
            pr.SkipProperty(wireType);
            break;
        }
      }
    }

    /// <summary>
    /// Reads one pointer field, voClip, then the parent fields, which are checked against 59.
    /// </summary>
    private static void _1CBEC23B4(
      LB.TimelineMarkers.T_2D986866 obj,
      _13CE7116D.T_D5BEB1FC pr)
    {
      while (true)
      {
        int fieldNumber;
        _13CE7116D.WireType wireType;
        pr.ReadHeaderOrZero(out fieldNumber, out wireType);
        switch (fieldNumber)
        {
          case 0:
            uint num = (uint) pr.ReadVarUInt();
            if ((int) num != 59)
            {
              _1A25B0A83.T_EF48DC26.WarningMsg("Warning, class DataEditor.MarkerEvent has a different parent than the data description. This may cause problems");
              T_E1035FC4.ReadPropertiesFallback(pr, (object) obj, num);
            }
            else
              T_E1035FC4._1CD37550D(obj, pr);
            return;
          case 1:
            // As with actor, the as cast turns a resolved value of another type into null instead
            // of throwing.
            obj.voClip = pr.ReadPointer(typeof (LB.TimelineMarkers.T_2D986866), "voClip", (object) obj, -1, -1) as DialogNodes.DialogLineNode;
            break;
          default:
            pr.SkipProperty(wireType);
            break;
        }
      }
    }

    /// <summary>
    /// Unlike the other list readers, this one passes parent to ReadObject as the context for each
    /// element; the others pass null.
    /// </summary>
    private static List<_169E4A3E.T_C03E2C0> _1927BF169(
      _169E4A3E.T_C03E2C0 parent,
      _13CE7116D.T_D5BEB1FC pr)
    {
      // The size prefix is consumed only to move the stream to the count; the loop is bounded by
      // the count, not by the size.
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      // The count doubles as the initial capacity. A count of 0 returns an empty list; a negative
      // count, possible after the cast to int, makes the List constructor throw
      // ArgumentOutOfRangeException.
      List<_169E4A3E.T_C03E2C0> c03e2c0List = new List<_169E4A3E.T_C03E2C0>(num1);
      for (int index = 0; index < num1; ++index)
      {
        // Elements follow one after another with no header, and each is read with false as the
        // second argument. An element of the wrong type is stored as null, so the list length
        // always equals the count.
        _169E4A3E.T_C03E2C0 objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) parent) as _169E4A3E.T_C03E2C0;
        c03e2c0List.Add(objectInPackedArray);
      }
      return c03e2c0List;
    }

    /// <summary>
    /// Follows the same size, count, elements pattern as the reader above, with a null context for
    /// each element. The same pattern repeats in each object-list reader that follows.
    /// </summary>
    private static List<_169E4A3E.T_C89750F> _187E4129A(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      List<_169E4A3E.T_C89750F> c89750FList = new List<_169E4A3E.T_C89750F>(num1);
      for (int index = 0; index < num1; ++index)
      {
        _169E4A3E.T_C89750F objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as _169E4A3E.T_C89750F;
        c89750FList.Add(objectInPackedArray);
      }
      return c89750FList;
    }

    private static List<_169E4A3E.T_BEF8EFBF> _1F8CD7DE(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      List<_169E4A3E.T_BEF8EFBF> tBef8efbfList = new List<_169E4A3E.T_BEF8EFBF>(num1);
      for (int index = 0; index < num1; ++index)
      {
        _169E4A3E.T_BEF8EFBF objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as _169E4A3E.T_BEF8EFBF;
        tBef8efbfList.Add(objectInPackedArray);
      }
      return tBef8efbfList;
    }

    /// <summary>
    /// Vector3 is a value type, so each element is unboxed rather than cast with as.
    /// </summary>
    private static List<Vector3> _1F19CAF7C(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int capacity = (int) pr.ReadVarInt();
      List<Vector3> vector3List = new List<Vector3>(capacity);
      for (int index = 0; index < capacity; ++index)
      {
        // The unbox throws NullReferenceException if ReadObject returns null, and
        // InvalidCastException if it returns a boxed value of another type. A bad element
        // therefore aborts the whole list.
        Vector3 objectInPackedArray = (Vector3) T_E1035FC4.ReadObject(pr, false, (object) null);
        vector3List.Add(objectInPackedArray);
      }
      return vector3List;
    }

    private static List<_169E4A3E.T_198FE454> _1D9381C6D(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      List<_169E4A3E.T_198FE454> t198Fe454List = new List<_169E4A3E.T_198FE454>(num1);
      for (int index = 0; index < num1; ++index)
      {
        _169E4A3E.T_198FE454 objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as _169E4A3E.T_198FE454;
        t198Fe454List.Add(objectInPackedArray);
      }
      return t198Fe454List;
    }

    private static List<_169E4A3E._165972D5F.T_F21F6473> _1E8800CAF(
      _13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      List<_169E4A3E._165972D5F.T_F21F6473> tF21F6473List = new List<_169E4A3E._165972D5F.T_F21F6473>(num1);
      for (int index = 0; index < num1; ++index)
      {
        _169E4A3E._165972D5F.T_F21F6473 objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as _169E4A3E._165972D5F.T_F21F6473;
        tF21F6473List.Add(objectInPackedArray);
      }
      return tF21F6473List;
    }

    private static List<_169E4A3E._165972D5F.T_7808CA07> _1F21DAB6B(
      _13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      List<_169E4A3E._165972D5F.T_7808CA07> t7808Ca07List = new List<_169E4A3E._165972D5F.T_7808CA07>(num1);
      for (int index = 0; index < num1; ++index)
      {
        _169E4A3E._165972D5F.T_7808CA07 objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as _169E4A3E._165972D5F.T_7808CA07;
        t7808Ca07List.Add(objectInPackedArray);
      }
      return t7808Ca07List;
    }

    private static List<_169E4A3E._157877B0D.T_9A08F5D2> _12945AA16(
      _13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      List<_169E4A3E._157877B0D.T_9A08F5D2> t9A08F5D2List = new List<_169E4A3E._157877B0D.T_9A08F5D2>(num1);
      for (int index = 0; index < num1; ++index)
      {
        _169E4A3E._157877B0D.T_9A08F5D2 objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as _169E4A3E._157877B0D.T_9A08F5D2;
        t9A08F5D2List.Add(objectInPackedArray);
      }
      return t9A08F5D2List;
    }

    private static List<_15C6DD6D9.T_2EC06D7A> _135431B04(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      List<_15C6DD6D9.T_2EC06D7A> t2Ec06d7aList = new List<_15C6DD6D9.T_2EC06D7A>(num1);
      for (int index = 0; index < num1; ++index)
      {
        _15C6DD6D9.T_2EC06D7A objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as _15C6DD6D9.T_2EC06D7A;
        t2Ec06d7aList.Add(objectInPackedArray);
      }
      return t2Ec06d7aList;
    }

    private static List<_19480244B.T_E6DC38C8> _146A684FC(
      _13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      List<_19480244B.T_E6DC38C8> te6Dc38c8List = new List<_19480244B.T_E6DC38C8>(num1);
      for (int index = 0; index < num1; ++index)
      {
        _19480244B.T_E6DC38C8 objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as _19480244B.T_E6DC38C8;
        te6Dc38c8List.Add(objectInPackedArray);
      }
      return te6Dc38c8List;
    }

    private static List<_19480244B.T_7F406960> _1E67A9894(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      List<_19480244B.T_7F406960> t7F406960List = new List<_19480244B.T_7F406960>(num1);
      for (int index = 0; index < num1; ++index)
      {
        _19480244B.T_7F406960 objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as _19480244B.T_7F406960;
        t7F406960List.Add(objectInPackedArray);
      }
      return t7F406960List;
    }

    private static List<GameStateVariableModel> _19201CA9C(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      List<GameStateVariableModel> variableModelList = new List<GameStateVariableModel>(num1);
      for (int index = 0; index < num1; ++index)
      {
        GameStateVariableModel objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as GameStateVariableModel;
        variableModelList.Add(objectInPackedArray);
      }
      return variableModelList;
    }

    private static List<GameStateItemModel> _164A395A3(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      List<GameStateItemModel> gameStateItemModelList = new List<GameStateItemModel>(num1);
      for (int index = 0; index < num1; ++index)
      {
        GameStateItemModel objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as GameStateItemModel;
        gameStateItemModelList.Add(objectInPackedArray);
      }
      return gameStateItemModelList;
    }

    /// <summary>
    /// Strings are read directly with ReadString rather than through ReadObject, so no type
    /// information is read per element.
    /// </summary>
    private static List<string> _12D398CF5(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num = (int) pr.ReadVarInt();
      List<string> stringList = new List<string>(num);
      for (int index = 0; index < num; ++index)
      {
        string objectInPackedArray = pr.ReadString();
        stringList.Add(objectInPackedArray);
      }
      return stringList;
    }

    private static List<CheckpointModel> _13BCA1DBD(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      List<CheckpointModel> checkpointModelList = new List<CheckpointModel>(num1);
      for (int index = 0; index < num1; ++index)
      {
        CheckpointModel objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as CheckpointModel;
        checkpointModelList.Add(objectInPackedArray);
      }
      return checkpointModelList;
    }

    private static List<EpisodePlaythroughModel> _1889A9437(
      _13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      List<EpisodePlaythroughModel> playthroughModelList = new List<EpisodePlaythroughModel>(num1);
      for (int index = 0; index < num1; ++index)
      {
        EpisodePlaythroughModel objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as EpisodePlaythroughModel;
        playthroughModelList.Add(objectInPackedArray);
      }
      return playthroughModelList;
    }

    private static List<Core.StoryData.StoryVariable> _1489B179B(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      List<Core.StoryData.StoryVariable> t69248C3CList = new List<Core.StoryData.StoryVariable>(num1);
      for (int index = 0; index < num1; ++index)
      {
        Core.StoryData.StoryVariable objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as Core.StoryData.StoryVariable;
        t69248C3CList.Add(objectInPackedArray);
      }
      return t69248C3CList;
    }

    private static List<Core.StoryData.StoryItem> _1AB4A9826(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      List<Core.StoryData.StoryItem> t20De3741List = new List<Core.StoryData.StoryItem>(num1);
      for (int index = 0; index < num1; ++index)
      {
        Core.StoryData.StoryItem objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as Core.StoryData.StoryItem;
        t20De3741List.Add(objectInPackedArray);
      }
      return t20De3741List;
    }

    private static List<Core.StoryData.StoryCharacter> _167402AA4(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      List<Core.StoryData.StoryCharacter> tEe20Ac91List = new List<Core.StoryData.StoryCharacter>(num1);
      for (int index = 0; index < num1; ++index)
      {
        Core.StoryData.StoryCharacter objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as Core.StoryData.StoryCharacter;
        tEe20Ac91List.Add(objectInPackedArray);
      }
      return tEe20Ac91List;
    }

    private static List<Core.StoryData.StoryLocation> _15F278436(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      List<Core.StoryData.StoryLocation> t1Ac3Cf39List = new List<Core.StoryData.StoryLocation>(num1);
      for (int index = 0; index < num1; ++index)
      {
        Core.StoryData.StoryLocation objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as Core.StoryData.StoryLocation;
        t1Ac3Cf39List.Add(objectInPackedArray);
      }
      return t1Ac3Cf39List;
    }

    private static List<Core.StoryData.StoryVerb> _14C12CA8C(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      List<Core.StoryData.StoryVerb> t81306F0BList = new List<Core.StoryData.StoryVerb>(num1);
      for (int index = 0; index < num1; ++index)
      {
        Core.StoryData.StoryVerb objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as Core.StoryData.StoryVerb;
        t81306F0BList.Add(objectInPackedArray);
      }
      return t81306F0BList;
    }

    /// <summary>
    /// Floats are read with ReadFloat directly. With a count of 3, exactly three floats are
    /// consumed after the count varint.
    /// </summary>
    private static List<float> _136664792(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num = (int) pr.ReadVarInt();
      List<float> singleList = new List<float>(num);
      for (int index = 0; index < num; ++index)
      {
        float objectInPackedArray = pr.ReadFloat();
        singleList.Add(objectInPackedArray);
      }
      return singleList;
    }

    /// <summary>
    /// Each enum value is read as an unsigned int and cast. Values outside the defined enum members
    /// are kept as they are, because C# enum casts do not validate.
    /// </summary>
    private static List<EpisodePlaythroughModel.eEpisodePlayState> _12FCDBBDF(
      _13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num = (int) pr.ReadVarInt();
      // The wire type is fixed before the loop because packed elements carry no headers to supply
      // one.
      _13CE7116D.WireType wireType = _13CE7116D.WireType.kVarint;
      List<EpisodePlaythroughModel.eEpisodePlayState> playStateList = new List<EpisodePlaythroughModel.eEpisodePlayState>(num);
      for (int index = 0; index < num; ++index)
      {
        EpisodePlaythroughModel.eEpisodePlayState state = (EpisodePlaythroughModel.eEpisodePlayState) pr.ReadUInt(wireType);
        playStateList.Add(state);
      }
      return playStateList;
    }

    /// <summary>
    /// Produces the integer list that the four-field reader above assigns to its code field.
    /// </summary>
    private static List<int> _131AB9BC6(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num = (int) pr.ReadVarInt();
      // As with the enum list, every element is decoded with this one fixed wire type, since no
      // per-element header is read.
      _13CE7116D.WireType wireType = _13CE7116D.WireType.kVarintZ;
      List<int> intList = new List<int>(num);
      for (int index = 0; index < num; ++index)
      {
        int objectInPackedArray = pr.ReadInt32(wireType);
        intList.Add(objectInPackedArray);
      }
      return intList;
    }

    /// <summary>
    /// Array readers read two varints after the size prefix; only the second sets the array length
    /// and bounds the loop.
    /// </summary>
    private static Vector4[] _1C95D488E(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      int length = (int) pr.ReadVarInt();
      // A length of 0 gives an empty array; a negative length throws OverflowException when the
      // array is allocated.
      Vector4[] vector4Array = new Vector4[length];
      for (int index = 0; index < length; ++index)
      {
        // Each element is unboxed, so a null or differently typed result throws, as in the Vector3
        // list reader.
        Vector4 objectInPackedArray = (Vector4) T_E1035FC4.ReadObject(pr, false, (object) null);
        vector4Array[index] = objectInPackedArray;
      }
      return vector4Array;
    }

    /// <summary>
    /// Floats fill the array by index, so the array is exactly the length given by the second
    /// varint.
    /// </summary>
    private static float[] _1AEC4E9DF(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      int length = (int) pr.ReadVarInt();
      float[] numArray = new float[length];
      for (int index = 0; index < length; ++index)
      {
        float objectInPackedArray = pr.ReadFloat();
        numArray[index] = objectInPackedArray;
      }
      return numArray;
    }

    /// <summary>
    /// Elements are cast with as, so a slot whose object has another type is left null in the
    /// array.
    /// </summary>
    private static _15C6DD6D9.T_A1DC6F28[] _194508723(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      int length = (int) pr.ReadVarInt();
      _15C6DD6D9.T_A1DC6F28[] t1Dc6F28Array = new _15C6DD6D9.T_A1DC6F28[length];
      for (int index = 0; index < length; ++index)
      {
        _15C6DD6D9.T_A1DC6F28 objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as _15C6DD6D9.T_A1DC6F28;
        t1Dc6F28Array[index] = objectInPackedArray;
      }
      return t1Dc6F28Array;
    }

    private static _15C6DD6D9.T_29D6BE04[] _18E1F13DD(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      int length = (int) pr.ReadVarInt();
      _15C6DD6D9.T_29D6BE04[] t29D6Be04Array = new _15C6DD6D9.T_29D6BE04[length];
      for (int index = 0; index < length; ++index)
      {
        _15C6DD6D9.T_29D6BE04 objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as _15C6DD6D9.T_29D6BE04;
        t29D6Be04Array[index] = objectInPackedArray;
      }
      return t29D6Be04Array;
    }

    /// <summary>
    /// The fixed wire type is chosen between the two varints, but the stream order is unchanged:
    /// size, first varint, length, then the elements.
    /// </summary>
    private static int[] _1B670F4A9(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num1 = (int) pr.ReadVarInt();
      _13CE7116D.WireType wireType = _13CE7116D.WireType.kVarintZ;
      int length = (int) pr.ReadVarInt();
      int[] numArray = new int[length];
      for (int index = 0; index < length; ++index)
      {
        int objectInPackedArray = pr.ReadInt32(wireType);
        numArray[index] = objectInPackedArray;
      }
      return numArray;
    }

    /// <summary>
    /// Each entry is a string key followed by its value object, so the key must be read before
    /// ReadObject, or the stream would be misaligned.
    /// </summary>
    private static Dictionary<string, _169E4A3E.T_8EA9939C> _1BEBB4CB7(
      _13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num = (int) pr.ReadVarInt();
      Dictionary<string, _169E4A3E.T_8EA9939C> dictionary = new Dictionary<string, _169E4A3E.T_8EA9939C>(num);
      for (int index = 0; index < num; ++index)
      {
        string key = pr.ReadString();
        _169E4A3E.T_8EA9939C objectInPackedArray = T_E1035FC4.ReadObject(pr, false, (object) null) as _169E4A3E.T_8EA9939C;
        // Dictionary.Add throws ArgumentException on a repeated key, so a duplicate key in the
        // data aborts the read, and with it the rest of the dictionary.
        dictionary.Add(key, objectInPackedArray);
      }
      return dictionary;
    }

    /// <summary>
    /// Keys are stored as string ids and resolved to registered objects, while each value is a list
    /// read by _1D9381C6D.
    /// </summary>
    private static Dictionary<_169E4A3E.T_4B84CB26, List<_169E4A3E.T_198FE454>> _1D852B5D4(
      _13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num = (int) pr.ReadVarInt();
      Dictionary<_169E4A3E.T_4B84CB26, List<_169E4A3E.T_198FE454>> dictionary = new Dictionary<_169E4A3E.T_4B84CB26, List<_169E4A3E.T_198FE454>>(num);
      for (int index = 0; index < num; ++index)
      {
        string key = pr.ReadString();
        // The value list is read before the key is resolved, so the stream advances past the whole
        // entry whether or not the key resolves.
        List<_169E4A3E.T_198FE454> t198Fe454List = T_E1035FC4._1D9381C6D(pr);
        // The id is looked up among registered objects. A missing id, or an object of another
        // type, yields null through the as cast.
        _169E4A3E.T_4B84CB26 key1 = _169E4A3E.T_FC8F80C9.GetRegisteredObject(key) as _169E4A3E.T_4B84CB26;
        // When the key is unresolved, the entry is not added now. Instead a pending fixup records
        // the id (an empty string for null), the dictionary and the value list, with both rank
        // indices set to -1.
        if (key1 != null)
          dictionary.Add(key1, t198Fe454List);
        else
          _169E4A3E.T_FC8F80C9.AddPendingFixup(new _169E4A3E.T_FC8F80C9.T_475238DB()
          {
            m_objectId = (key ?? string.Empty),
            m_objTofixup = (IDictionary) dictionary,
            m_linkedObject = (object) t198Fe454List,
            m_rank1Index = -1,
            m_rank2Index = -1
          });
      }
      // The returned dictionary may hold fewer entries than the count until the pending fixups
      // recorded for it are applied.
      return dictionary;
    }

    /// <summary>
    /// Each entry is a string key and then one float, read in that order with no headers between
    /// them.
    /// </summary>
    private static Dictionary<string, float> _1C4492FC6(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num = (int) pr.ReadVarInt();
      Dictionary<string, float> dictionary = new Dictionary<string, float>(num);
      for (int index = 0; index < num; ++index)
      {
        string key = pr.ReadString();
        float objectInPackedArray = pr.ReadFloat();
        dictionary.Add(key, objectInPackedArray);
      }
      return dictionary;
    }

    /// <summary>
    /// Keys and values are both plain strings read in pairs. A repeated key throws at Add and
    /// aborts the read, as in the other dictionary readers.
    /// </summary>
    private static Dictionary<string, string> _13A8BA4F1(_13CE7116D.T_D5BEB1FC pr)
    {
      pr.ReadSize();
      int num = (int) pr.ReadVarInt();
      Dictionary<string, string> dictionary = new Dictionary<string, string>(num);
      for (int index = 0; index < num; ++index)
      {
        string key = pr.ReadString();
        string objectInPackedArray = pr.ReadString();
        dictionary.Add(key, objectInPackedArray);
      }
      return dictionary;
    }
}
