/*
 * Supported aspect ratios; each Description attribute holds the ratio's display string.
 */
using System.ComponentModel;

public enum eAspectRatioMode {
	[Description("4:3")]
    kFourByThree,		// 4:3
	[Description("16:9")]
	kSixteenByNine,		// 16:9
	[Description("16:10")]
	kSixteenByTen,		// 16:10
	[Description("2.39:1")]
	kTwoPointThreeNineByOne		// 2.39:1 for letterboxing
}
