namespace JALVEVIA._19184704F {
/// <summary>
/// Steps of the backtalk tutorial. ShowNextStep moves to the next value, so the values are in
/// tutorial order: each choices step follows its listening step and each done step its last step.
/// </summary>
public enum eBTTutorialStep
{
	kNone,
	kStarted,
	kDescription,
	kBedtime,
	kBedtimeChoices,
	kCute,
	kCuteChoices,
	kPlayground,
	kFailure,
	kDone,
	kE2Reminder,
	kE2Done,
	kE3Reminder,
	kE3Done
}
}
