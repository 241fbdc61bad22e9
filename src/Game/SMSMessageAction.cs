using UnityEngine;

namespace Game
{
    public class                   SMSMessageAction : SceneAction
    {
        #region Members

        // Serialized members go here.

        // Non-serialized members go here.
        private _15C6DD6D9.T_BFD9C065    m_smsParent;

        #endregion
        #region Methods
        // Accessor methods go here.
        public string              sender { get; set; }
        public string              content { get; set; }


        /// <summary>
        /// The ancestor conversation is looked up on first access and then cached. A null result is
        /// not cached, so the lookup repeats.
        /// </summary>
        public _15C6DD6D9.T_BFD9C065      SMSParent
        {
            get
            {
                if( m_smsParent == null )
                {
                    m_smsParent = this.GetAncestorOfType< _15C6DD6D9.T_BFD9C065 >();
                }
                return m_smsParent;
            }
        }
        // Invocation methods and coroutines go here.
        // Implemented abstract methods go here.
        public override bool       Trigger()
        {
            // Add the message to the journal
            if( T_E7B3064D.Singleton.IsWindowOpen( "JournalWindow" ) )
            {
                T_7F8868E           journal = T_E7B3064D.Singleton.GetWindow< T_7F8868E >( "JournalWindow" );
                ( (T_6BD5080F)( journal.m_tabs[ 4 ] ) ).AddMessage( this );
            }
            else
            {
                SMSWindow          burnerPhone = T_E7B3064D.Singleton.GetWindow< SMSWindow >( "BurnerSMSWindow" );
                burnerPhone.AddMessage( this );
            }

            // Delivery is immediate, so the action reports success and completion at once.
            return true;
        }

        public override bool       IsComplete()
        {
            return true;
        }

        public override void       PostLoad( Transform parent )
        {
            base.PostLoad( parent );
        }

        // Custom methods go here.

        #endregion
    }
}
