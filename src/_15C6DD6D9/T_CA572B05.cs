using _169E4A3E;

namespace _15C6DD6D9
{
    /// <summary>
    /// When started, it switches environments by envName according to customAction.
    /// </summary>
    public class T_CA572B05 : T_5CE5BCCD
    {
        public enum eCustomEnvironmentActivatorActionType
        {
            kNone,
            kTurnOnSpecific,
            kTurnOffSpecific,
            kTurnOnAll,
            kTurnOffAll
        }

        public string envName { get; set; }

        public eCustomEnvironmentActivatorActionType customAction { get; set; }

        public override void Started()
        {
            base.Started();

            switch (customAction)
            {
                // kNone and any undefined value both fall back to activating the named
                // environment.
                case eCustomEnvironmentActivatorActionType.kNone:
                    _15C6DD6D9.T_49B4EEC9.ActivateEnvironment(envName);
                    break;
                case eCustomEnvironmentActivatorActionType.kTurnOnSpecific:
                    _15C6DD6D9.T_49B4EEC9.TurnOnSpecificEnvironment(envName);
                    break;
                case eCustomEnvironmentActivatorActionType.kTurnOffSpecific:
                    _15C6DD6D9.T_49B4EEC9.TurnOffSpecificEnvironment(envName);
                    break;
                // The All actions ignore envName.
                case eCustomEnvironmentActivatorActionType.kTurnOnAll:
                    _15C6DD6D9.T_49B4EEC9.TurnOnAllEnvironments();
                    break;
                case eCustomEnvironmentActivatorActionType.kTurnOffAll:
                    _15C6DD6D9.T_49B4EEC9.TurnOffAllEnvironments();
                    break;
                default:
                    _15C6DD6D9.T_49B4EEC9.ActivateEnvironment(envName);
                    break;
            }
        }
    }
}
