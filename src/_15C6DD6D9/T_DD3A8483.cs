/*
 * Carries a bone name and a float weight; T_A5F7A215 indexes these child nodes by boneName.
 */
using _16E58E206;
using _16E58E206._14FDF87F1;
using _169E4A3E;
using _1A25B0A83;

using UnityEngine;
using UnityEngine.SceneManagement;

namespace _15C6DD6D9 {
	public class T_DD3A8483 : T_C03E2C0 {
		public string boneName { get; set; }
		public float Weight { get; set; }
	}
}
