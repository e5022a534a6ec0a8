namespace Elsaria.Wpf.ListInfos
{
    /// <summary>
    /// How the type finder looks for types: DynamicDiscovery also loads the matching assemblies of the application folder.
    /// </summary>
    internal class TypeFinderConfig
    {
        public bool DynamicDiscovery { get; set; }
    }

    /// <summary>
    /// The engine's start settings; the same object configures the type finder.
    /// </summary>
    internal sealed class EngineStartupConfig : TypeFinderConfig
    {
        public bool IgnoreStartupTasks { get; set; }
    }
}
