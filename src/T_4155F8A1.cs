using System.Collections.Generic;
using System.Runtime.CompilerServices;
using _169E4A3E;

/// <summary>
/// Compares data objects by identity, whatever their own Equals says.
/// </summary>
public class T_4155F8A1 : IEqualityComparer<T_78CE2E9C>
{
	public bool Equals(T_78CE2E9C first, T_78CE2E9C second)
	{
		return ReferenceEquals(first, second);
	}

	public int GetHashCode(T_78CE2E9C obj)
	{
		return RuntimeHelpers.GetHashCode(obj);
	}
}
