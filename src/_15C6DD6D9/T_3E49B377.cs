/*
 * When triggered, starts the CR_Restart coroutine on the nearest ancestor of the entry-object base
 * type, and always reports itself complete so a traversal never waits on it.
 */
#pragma warning disable 108, 114, 219, 162
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using UnityEngine;
using Debug = UnityEngine.Debug;
namespace _15C6DD6D9 {
using _15C6DD6D9;
public class T_3E49B377 : Game.SceneAction
	{
		public override bool IsComplete()
		{
			return true;
		}

		/// <summary>
		/// Restarts the entry object that contains this triggerable.
		/// </summary>
		public override bool Trigger()
		{
			T_311FD922 entryObject = GetAncestorOfBaseType(typeof(T_311FD922)) as T_311FD922;

			if (entryObject != null)
			{
				T_A6E913D1.Instance.StartCoroutine(entryObject.CR_Restart());
			}
			return true;
		}
	}

}
