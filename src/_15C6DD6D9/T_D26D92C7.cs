/*
 * Declares a subtype of T_E5431E8F that adds no members of its own.
 */
using _19480244B;

using UnityEngine;
using _169E4A3E;

namespace _15C6DD6D9 {
	public class T_D26D92C7 : T_E5431E8F {
	}
}
