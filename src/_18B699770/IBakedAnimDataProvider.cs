using _15C6DD6D9;

namespace _18B699770
{
    /// <summary>
    /// Baked animation of a scene project: applied for a sequence at a time after the timelines'
    /// late update, and unloaded with the project.
    /// </summary>
    public interface IBakedAnimDataProvider
    {
        void _11A223D47();

        void _15C9FCD87(T_58A5E6E2 sequence, float time);
    }
}
