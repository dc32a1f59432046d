// Stand-in for Altium Designer's DXP assembly (the host's plug-in API), which is not on these
// machines: only the members the plug-in calls, and the few with which the example and the tests
// play the host (Client, ModuleName, LaunchCommand, GetCommandState).
using System.Collections.Generic;

namespace DXP
{
    public interface IClient
    {
    }

    public interface IServerDocument
    {
    }

    public interface IServerDocumentView
    {
    }

    public delegate void CommandProc(IServerDocumentView argView, ref string argParameters);

    public delegate void GetStateProc(IServerDocumentView argContext, string argParameters, ref bool argEnabled,
        ref bool argChecked, ref bool argVisible, ref string argCaption, ref string argImageFile);

    // The client object that the host hands to the plug-in factory.
    public class Client : IClient
    {
    }

    public abstract class ServerModule
    {
        public readonly string ModuleName;
        public readonly CommandLauncher CommandLauncher = new CommandLauncher();

        protected ServerModule(IClient client, string moduleName)
        {
            ModuleName = moduleName;
            InitializeCommands();
        }

        protected abstract void InitializeCommands();

        protected abstract IServerDocument NewDocumentInstance(string kind, string fileName);
    }

    public class CommandLauncher
    {
        private readonly Dictionary<string, CommandProc> commands = new Dictionary<string, CommandProc>();
        private readonly Dictionary<string, GetStateProc> states = new Dictionary<string, GetStateProc>();

        public void RegisterCommand(string name, CommandProc command, GetStateProc getState)
        {
            commands[name] = command;
            states[name] = getState;
        }

        public void LaunchCommand(string name, IServerDocumentView view, string parameters)
        {
            commands[name](view, ref parameters);
        }

        public void GetCommandState(string name, IServerDocumentView context, out bool enabled, out bool visible)
        {
            bool isChecked = false;
            string caption = null, imageFile = null;
            enabled = visible = false;
            states[name](context, "", ref enabled, ref isChecked, ref visible, ref caption, ref imageFile);
        }
    }
}
