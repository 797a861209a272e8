namespace EvreRex.TransparentControls.Properties
{
    /// <summary>
    /// The messages shown when an image cannot be loaded from an assembly's resources.
    /// </summary>
    internal static class Resources
    {
        internal const string MSG_ERROR_ASSEMBLY_RESX = "The image could not be loaded from the assembly's resources.";

        internal const string ERROR_LOADING_RESX = "Error loading resource";
    }
}
