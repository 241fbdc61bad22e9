using _15C6DD6D9;

namespace _18B699770
{
    /// <summary>
    /// Baked animation of a scene project: applied for a sequence at a time after the timelines'
    /// late update, and unloaded with the project.
    /// </summary>
    public interface IBakedAnimDataProvider
    {
        /// <summary>
        /// Binds the baked data to the scene project's objects; false when it cannot.
        /// </summary>
        bool _189D14797(T_8BE82202 scene);

        void _11A223D47();

        void _15C9FCD87(T_58A5E6E2 sequence, float time);
    }
}
