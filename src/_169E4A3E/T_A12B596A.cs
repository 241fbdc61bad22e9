using System;
using System.Collections;
using System.Collections.Generic;

namespace _169E4A3E
{
  /// <summary>
  /// Two animation targets count as equal when their _18408A60D results are equal; the hash comes
  /// from the same value.
  /// </summary>
  public class T_A12B596A : IEqualityComparer<IAnimationTarget> {
    public int GetHashCode(IAnimationTarget target)
    {
      return target._18408A60D().GetHashCode();
    }

    public bool Equals(IAnimationTarget first, IAnimationTarget second)
    {
      return first._18408A60D().Equals(second._18408A60D());
    }
  }
}
