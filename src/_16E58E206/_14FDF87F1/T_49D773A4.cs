using UnityEngine;
using _169E4A3E;

namespace _16E58E206._14FDF87F1 {
/// <summary>
/// Adds nothing to T_645A627.
/// </summary>
public class T_49D773A4 : _169E4A3E._165972D5F.T_645A627 {
}
}
