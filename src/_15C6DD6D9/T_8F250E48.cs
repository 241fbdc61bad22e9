namespace _15C6DD6D9
{
    /// <summary>
    /// Runs CreateEmptyInstance before the base hook on both the load path and the create path, so both
    /// paths set the object up the same way.
    /// </summary>
    public class T_8F250E48 : _169E4A3E.T_4B84CB26
    {
        public override void PostLoadLate()
        {
            CreateEmptyInstance();

            base.PostLoadLate();
        }

        public override void PostCreate()
        {
            CreateEmptyInstance();

            base.PostCreate();
        }
    }
}
