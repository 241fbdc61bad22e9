/*
 * Adds nothing; the highlight manager treats instances as characters, using character jitter.
 */
using UnityEngine;

public class T_58F8A8D8 : T_EE22C7E6
{
}
