namespace _13CE7116D
{
	/// <summary>
	/// Wire type carried in the low three bits of a PBL field header.
	/// </summary>
	public enum WireType
	{
		kVarint,
		kVarintZ,
		k32bit,
		k64bit,
		kVarLen
	}
}
