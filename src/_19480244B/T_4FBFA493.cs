/*
 * Defines a time-stamped value whose payload type can be read from the non-generic base. The
 * generic layer adds the Value and an IgnoreInterpolate flag. The concrete classes fix the payload
 * to Vector3, Quaternion or float, and several add NumSamples and CombinedWeight marked with
 * T_4AB6F8E1.
 */
using _169E4A3E;
using System;
using UnityEngine;

namespace _19480244B
{
	public abstract class T_4FBFA493
	{
		public float Time { get; set; }

		public abstract Type ElementType { get; }

	}

	public abstract class T_4FBFA493<T> : T_4FBFA493
	{
		/// <summary>
		/// Lets code holding only the non-generic base find out the payload type.
		/// </summary>
		public override System.Type ElementType
		{
			get
			{
				return typeof (T);
			}
		}

		public T Value { get; set; }

		public bool IgnoreInterpolate { get; set; }
	}

	public class T_1426AD0C : T_4FBFA493<UnityEngine.Vector3>
	{
	}

	public class T_245F37FA : T_4FBFA493<UnityEngine.Vector3>
	{
		[T_4AB6F8E1]
		public int NumSamples { get; set; }

		[T_4AB6F8E1]
		public float CombinedWeight { get; set; }
	}

	public class T_3819C795 : T_4FBFA493<UnityEngine.Quaternion>
	{
		[T_4AB6F8E1]
		public int NumSamples { get; set; }

		[T_4AB6F8E1]
		public float CombinedWeight { get; set; }
	}

	public class T_963B8065 : T_4FBFA493<float>
	{
	}

	public class T_AC267A21 : T_1426AD0C
	{
		[T_4AB6F8E1]
		public int NumSamples { get; set; }

		[T_4AB6F8E1]
		public float CombinedWeight { get; set; }
	}

	public class T_1A5F3E5F : T_4FBFA493<float>
	{
	}

	public class T_5AB7358 : T_2666526C
	{
	}
}
