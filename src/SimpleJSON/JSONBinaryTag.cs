 
/*
 * Tags 1 to 7 marking node and value kinds in binary serialization.
 */
namespace SimpleJSON {
	// Tags for binary Marshalling
	public enum JSONBinaryTag {
		Array        = 1,
		Class        = 2,
		Value        = 3,
		IntValue     = 4,
		DoubleValue  = 5,
		BoolValue    = 6,
		FloatValue   = 7,
	}
 
}
