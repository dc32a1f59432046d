using System.Runtime.InteropServices;

[assembly: ComVisible(true)]

namespace CSharpPlugin
{
    /*
        * SYNOPSIS:
        * Interface for the plugin factory. This interface is used for creation
        * of the plugin instance.
    */
    public interface IPluginFactory
    {
        /// <summary>
        /// Called by the host with its client object; the returned object is used as the plugin's
        /// server module.
        /// </summary>
        object InvokePluginFactory(DXP.IClient argClient);
    }

    /*
        * SYNOPSIS:
        * Class from which an COM instance is created upon instantiation. The plugin
        * will then get the PluginServerModule-instance by calling the IPluginFactory-
        * method
    */
    [ClassInterface(ClassInterfaceType.None)]
    public class PluginFactory : IPluginFactory
    {
        /// <summary>
        /// Each call builds a new module named "Octopart", which appears as the module name passed
        /// to the base ServerModule.
        /// </summary>
        public object InvokePluginFactory(DXP.IClient argClient)
        {
            return new PluginServerModule(argClient, "Octopart");
        }
    }
}
