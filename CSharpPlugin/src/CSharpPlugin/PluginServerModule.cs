/*
 * Registers one schematic command, PartLookup, with the host and forwards both its state query and
 * its execution to a new Commands object on every call. The module serves no documents of its own.
 */
using System.Runtime.InteropServices;
using System.Windows;

namespace CSharpPlugin
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class PluginServerModule : DXP.ServerModule
    {
        public PluginServerModule(DXP.IClient argClient, string argModuleName) : 
            base(argClient, argModuleName)
        {
        }

        protected override void InitializeCommands()
        {
            // The same command name is bound to two callbacks: the state callback reports whether
            // the command is enabled or visible, and the command callback runs it.
            base.CommandLauncher.RegisterCommand("PartLookup", 
            new DXP.CommandProc(Command_PartLookup),
            new DXP.GetStateProc(GetState_PartLookup));
        }

        protected override DXP.IServerDocument NewDocumentInstance(
            string kind, string fileName)
        {
            // Returning null means no document kind is served by this module.
            return null;
        }

        private void GetState_PartLookup(
            DXP.IServerDocumentView argContext, string argParameters, ref bool argEnabled, ref bool argChecked, ref bool argVisible, 
            ref string argCaption, ref string argImageFile)
        {
            // Commands has no fields, so creating one per call carries no state between
            // invocations.
            Commands c = new Commands();
            c.GetState_PartLookup(argContext, argParameters, ref argEnabled, ref argChecked, ref argVisible, 
                ref argCaption, ref argImageFile);
        }

        private void Command_PartLookup(DXP.IServerDocumentView argView, ref string argParameters)
        {
            Commands c = new Commands();
            c.Command_PartLookup(argView, argParameters);
        }
    }

}
