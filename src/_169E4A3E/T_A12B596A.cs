using System;
using System.Collections;
using System.Collections.Generic;

namespace _169E4A3E
{
  /// <summary>
  /// Two animation targets count as equal when their GetTargetId results are equal; the hash comes
  /// from the same value.
  /// </summary>
  public class T_A12B596A : IEqualityComparer<IAnimationTarget> {
    public int GetHashCode(IAnimationTarget target)
    {
      return target.GetTargetId().GetHashCode();
    }

    public bool Equals(IAnimationTarget first, IAnimationTarget second)
    {
      return first.GetTargetId().Equals(second.GetTargetId());
    }
  }
}
