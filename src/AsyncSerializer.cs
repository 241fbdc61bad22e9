using System;
using System.Collections;
using System.Text;
using _169E4A3E;

/// <summary>
/// Serializes a model to ASCII JSON on a later frame, on a coroutine of the GameMaster, and hands
/// the bytes to a callback. The caller locks the model after Serialize returns true, so nothing
/// changes it until the callback runs.
/// </summary>
public static class AsyncSerializer
{
	public enum eSerializationStatus
	{
		kSerialized,
		kFailed
	}

	public class FinishedSerialization
	{
		public eSerializationStatus m_serilizationStatus;
		public byte[] m_serializedData;
	}

	/// <summary>
	/// Returns false, and never calls back, when there is nothing to serialize or no GameMaster to
	/// run on; the caller then serializes on its own. With blocking set the callback runs before
	/// this returns.
	/// </summary>
	public static bool Serialize(object model, Action<FinishedSerialization> onFinished, bool blocking)
	{
		if (model == null || onFinished == null || T_A6E913D1.Instance == null)
		{
			return false;
		}
		if (blocking)
		{
			onFinished(_Serialize(model));
		}
		else
		{
			T_A6E913D1.Instance.StartCoroutine(_SerializeNextFrame(model, onFinished));
		}
		return true;
	}

	private static IEnumerator _SerializeNextFrame(object model, Action<FinishedSerialization> onFinished)
	{
		yield return null;
		onFinished(_Serialize(model));
	}

	private static FinishedSerialization _Serialize(object model)
	{
		FinishedSerialization result = new FinishedSerialization();
		try
		{
			result.m_serializedData = Encoding.ASCII.GetBytes(T_637DB83B.SerializeObject(model, T_30B8C6F6.eSerializeFormat.kStreamlined));
			result.m_serilizationStatus = eSerializationStatus.kSerialized;
		}
		catch (Exception ex)
		{
			_1A25B0A83.T_EF48DC26.ErrorMsg("AsyncSerializer: could not serialize " + model.GetType().Name + ": " + ex.Message);
			result.m_serilizationStatus = eSerializationStatus.kFailed;
		}
		return result;
	}
}
