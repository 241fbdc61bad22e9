/*
 * Defines an empty abstract type and an SMS journal entry. The entry builds its save keys from its
 * node name and reports itself shown and seen whenever it is unlocked at start. It passes
 * triggered text on to the journal window's SMS tab, but only while that window is open.
 */
using _1A25B0A83;
using _15C6DD6D9;
using _169E4A3E;

namespace _15C6DD6D9
{
    public abstract class T_BBF8B9E4 : T_C03E2C0
    {
    }

    public class T_BFD9C065 : T_BA92A050
    {
        public bool unlockedAtStart { get; set; }
        public string contact { get; set; }
        public string dreamScene { get; set; }

        public override string ShouldShowSaveName => "Show_SMS" + nodeName;

        public override string SeenSaveName => "Seen_SMS" + nodeName;

        /// <summary>
        /// Compares the lower-cased contact name, so any letter case matches. Contact must be
        /// non-null, or ToLower throws.
        /// </summary>
        public bool specialSMS => contact.ToLower().Contains("damon");

        /// <summary>
        /// The setter still stores into the base value. Clearing unlockedAtStart later therefore
        /// shows whatever was stored.
        /// </summary>
        public override bool ShouldShow
        {
            get
            {
                if (unlockedAtStart)
                {
                    return true;
                }
                return base.ShouldShow;
            }
            set => base.ShouldShow = value;
        }

        public override bool Seen
        {
            get
            {
                if (unlockedAtStart)
                {
                    return true;
                }
                return base.Seen;
            }
            set => base.Seen = value;
        }

        public override void TextTriggered(string textKey, string textValue)
        {
            base.TextTriggered(textKey, textValue);
            // If the journal window is closed, only the base handling runs.
            if (T_E7B3064D.Singleton.IsWindowOpen("JournalWindow"))
            {
                var journalWindow = T_E7B3064D.Singleton.GetWindow<T_7F8868E>("JournalWindow");
                journalWindow.TextTriggered(this, textKey, textValue, eJournalTab.kSMS);
            }
        }

        public override void PostLoad(UnityEngine.Transform root)
        {
            base.PostLoad(root);
        }
    }
}
