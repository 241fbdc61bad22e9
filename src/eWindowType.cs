/// <summary>
/// Defines how the window is expected to relate to other open windows.
/// WindowManager makes sure only an acceptable combination of window types are truly opened.
/// </summary>
public enum eWindowType {
    /// <summary>
    /// Acts as the primary state indicator. Only one base window can be open regardless of other open window types.
    /// </summary>
    kBase,

    /// <summary>
    /// Indicates a window that performs an overlay on top of a base window which is relevant to the base window state.
    /// </summary>
    kOverlay,

    /// <summary>
    /// Indicates a context independent window that requires exclusive attention to be displayed.
    /// All base windows become closed when this type of window opens.
    /// If other non-modal windows are already open they are closed when this window opens.
    /// </summary>
    kModal
}
