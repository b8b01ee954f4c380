namespace LoaderPlugin
{
    /// <summary> Interface to a plugin factory </summary>
    public interface IPluginFactory
    {
        /// <summary> Executes the factory to create a new plugin </summary>
        ILoaderPlugin Execute();
   }
}
