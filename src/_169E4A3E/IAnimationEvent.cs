namespace _169E4A3E
{
    /// <summary>
    /// An event that plays one clip on its owner: clip name, time rate, track index and whether the
    /// clip is a library clip.
    /// </summary>
    public interface IAnimationEvent
    {
        string _18800C9AE();

        float _14B09EB8C();

        int _1465FB6CC();

        bool _1B305245A();
    }
}
