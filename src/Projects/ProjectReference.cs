namespace Projects
{
    /// <summary>
    /// A project's reference to another project: the bundle that holds it and, where it was
    /// exported, the project file to load instead.
    /// </summary>
    public class ProjectReference : _169E4A3E.T_78CE2E9C
    {
        public string bundleFile { get; set; }

        public string exportFile { get; set; }
    }
}
