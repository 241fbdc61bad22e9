/*
 * Tracks one hint ambient in a static field shared by every instance, so a new hint stops the
 * previous one. During traversal, mode-header events reattach the current hint to the active mode
 * and consume a pending header flag. Hint events install a new hint at most once per evaluation.
 * Evaluate clears that once-flag, checks whether a header is reachable, and hands this object to
 * the ambient manager. HandleAmbientForLevelReload stops and clears the shared hint.
 */
using _169E4A3E;
namespace _15C6DD6D9
{
    public class T_D5E5C3A6 : T_311FD922
    {
        /// <summary>
        /// Static and shared across all instances and levels until HandleAmbientForLevelReload
        /// clears it.
        /// </summary>
        private static T_216EE4F2 s_currentHintAmbient = null;
        /// <summary>
        /// Set by the first hint event in a traversal and reset only by Evaluate. Later hint events
        /// in the same pass are ignored.
        /// </summary>
        private bool m_hintTriggered;

        protected override bool TriggerInTraversal(Game.SceneAction timelineEvent)
        {
            if (timelineEvent is T_A2F7D4CB)
            {
                var mode = T_A6E913D1.Instance.m_graphManager.currentMode as T_A0855345;
                if (s_currentHintAmbient != null && mode != null)
                {
                    T_A6E913D1.Instance.m_ambientManager.EnsureAttachedToMode(s_currentHintAmbient, mode);
                }
                if (T_A6E913D1.Instance.m_gameModeManager.ShouldExecuteModeHeader())
                {
                    T_A6E913D1.Instance.m_gameModeManager.SetExecuteModeHeader(false);
                    // Returns true only while a header is pending, and clears the flag. A second
                    // header in the same pass falls through and returns false.
                    return true;
                }
            }
            else if (timelineEvent is T_216EE4F2)
            {
                if (!m_hintTriggered)
                {
                    m_hintTriggered = true;
                    var hintAmbient = timelineEvent as T_216EE4F2;
                    var mode = T_A6E913D1.Instance.m_graphManager.currentMode as T_A0855345;
                    // Replaces the hint when it differs from the current one. It also restarts the
                    // same hint if that hint has finished.
                    if (s_currentHintAmbient != hintAmbient || (hintAmbient != null && hintAmbient.Finished))
                    {
                        if (s_currentHintAmbient != null)
                        {
                            s_currentHintAmbient.StopEntryObject();
                        }
                        s_currentHintAmbient = hintAmbient;
                        if (s_currentHintAmbient != null)
                        {
                            var model = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
                            if (model != null)
                            {
                                // A new or restarted hint starts with its progress at zero.
                                model.SetValue("HINT_PROGRESS", 0, false);
                            }
                            if (mode != null)
                            {
                                mode.HandleEntryObject(s_currentHintAmbient);
                                T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().m_hintsSinceLastBoundary++;
                                // Running hint total kept as a float, so a stored 3 becomes 4. It,
                                // and the per-boundary counter, only advances when the current
                                // mode is a T_A0855345.
                                var totalHints = T_A6E913D1.Instance.m_gameStateManager.GetFloatValue("i32_Thints", 0f);
                                T_A6E913D1.Instance.m_gameStateManager.SetFloatValue("i32_Thints", (1f + totalHints));
                            }
                        }
                    }
                    // Reattaches even when the hint was not replaced, so the current hint stays
                    // bound to the current mode.
                    if (s_currentHintAmbient != null && mode != null)
                    {
                        T_A6E913D1.Instance.m_ambientManager.EnsureAttachedToMode(s_currentHintAmbient, mode);
                    }
                }
            }
            else
            {
                return base.TriggerInTraversal(timelineEvent);
            }
            // Hint events and non-consuming header events return false.
            return false;
        }
        public static void HandleAmbientForLevelReload()
        {
            if (s_currentHintAmbient != null)
            {
                s_currentHintAmbient.StopEntryObject();
                s_currentHintAmbient = null;
            }
        }

        public static T_216EE4F2 CurrentHintAmbient => s_currentHintAmbient;

        public void Evaluate(T_A0855345 mode)
        {
            StopEntryObject();
            m_hintTriggered = false;
            var hasModeHeader = false;
            if (T_A6E913D1.Instance.m_gameModeManager.ShouldExecuteModeHeader())
            {
                // Stops at the first header found; the rest of the traversal is not visited.
                foreach (var traversedEvent in LazyTraversal(this))
                {
                    if (traversedEvent is T_A2F7D4CB)
                    {
                        hasModeHeader = true;
                        break;
                    }
                }
            }
            T_A6E913D1.Instance.m_ambientManager.HandleGenericEntryObject(this, hasModeHeader, mode);
        }

        public override void Pause()
        {
            // Pausing fully stops this object rather than suspending it.
            Stop();
        }
    }
}
