/*
 * Marker that, when started, drives the looping environment manager according to customAction. It
 * can activate the environment named envName, turn it on or off, or turn all environments on or
 * off. kNone and any value outside the enum both activate envName.
 */
using _169E4A3E;

namespace _15C6DD6D9
{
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

        /// <summary>
        /// Ignored by the two all-environment actions.
        /// </summary>
        public string envName { get; set; }

        public eCustomEnvironmentActivatorActionType customAction { get; set; }

        public override void Started()
        {
            base.Started();

            switch (customAction)
            {
                case eCustomEnvironmentActivatorActionType.kNone:
                    WH_LoopEnvironmentManager.ActivateEnvironment(envName);
                    break;
                case eCustomEnvironmentActivatorActionType.kTurnOnSpecific:
                    WH_LoopEnvironmentManager.TurnOnSpecificEnvironment(envName);
                    break;
                case eCustomEnvironmentActivatorActionType.kTurnOffSpecific:
                    WH_LoopEnvironmentManager.TurnOffSpecificEnvironment(envName);
                    break;
                case eCustomEnvironmentActivatorActionType.kTurnOnAll:
                    WH_LoopEnvironmentManager.TurnOnAllEnvironments();
                    break;
                case eCustomEnvironmentActivatorActionType.kTurnOffAll:
                    WH_LoopEnvironmentManager.TurnOffAllEnvironments();
                    break;
                // Reached only by values cast to the enum that match none of its named members.
                default:
                    WH_LoopEnvironmentManager.ActivateEnvironment(envName);
                    break;
            }
        }
    }
}
