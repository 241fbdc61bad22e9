/// <summary>
/// Controls how the WindowManager handles messages about opening and closing windows
/// and sets of windows.
/// </summary>
public enum eWindowMessageType
{
    /// <summary>
    /// Causes WindowManager to open the specified Window.
    /// </summary>
    kOpenWindow = 0,

    /// <summary>
    /// Causes WindowManager to close the specified Window and then re-open it.
    /// If the window is not already open, this is the same as kOpenWindow.
    /// </summary>
    kResetWindow,

    /// <summary>
    /// Causes WindowManager to close the specified Window.
    /// </summary>
    kCloseWindow,
    
    /// <summary>
    /// Causes WindowManager to close the last opened window,
    /// no matter which window was specified.
    /// </summary>
    kCloseLastWindow,

    /// <summary>
    /// Causes WindowManager to close the specified Window and then re-open the set of
    /// windows that were open the last time a specific set was opened (using kOpenPrevWindowSet).
    /// </summary>
    kCloseAllWindows,

    /// <summary>
    /// Causes WindowManager to close all windows opened after a certain, specified window
    /// and then re-opens the specified window.
    /// </summary>
    kOpenPrevWindowSet,

    /// <summary>
    /// Open specific windows. Requires passing an array of command stirngs (of type string[]) in MessageParams.
    /// Format it as <WindowDefine>_<WindowMessageType as int>. E.g. "kWinMenuInteractGrid_0,kWinAction_0"
    /// </summary>
    kMessageOpenWindows,
}
