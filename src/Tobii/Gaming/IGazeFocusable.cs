/*
 * Gaze focus interfaces: components implement IGazeFocusable to be told whether they have focus
 * and register through IRegisterGazeFocusable, while IGazeFocusInternal updates focus without an
 * argument.
 */
using UnityEngine;

namespace Tobii.Gaming
{
    public interface IGazeFocusable
    {
        GameObject gameObject { get; }
        void UpdateGazeFocus(bool hasFocus);
    }

    namespace Internal
    {
        interface IGazeFocusInternal
        {
            void UpdateGazeFocus();
        }

        interface IRegisterGazeFocusable
        {
            void RegisterFocusableComponent(IGazeFocusable gazeFocusableComponent);
            void UnregisterFocusableComponent(IGazeFocusable gazeFocusableComponent);
        }
    }
}
