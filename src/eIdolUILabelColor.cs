/// <summary>
/// Pre-selected color options for Backtalk phone label colors.
/// </summary>
public enum eIdolUILabelColor {
    /// <summary>
    /// Label colors for the phone UI.
    /// </summary>
    kWhite,
    kBlack,
    kSMSBlue
}
