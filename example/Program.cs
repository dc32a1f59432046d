// Plays Altium Designer's part, and no more: each argument is one selected component on a
// stand-in schematic, its parameters written Name=Value and separated by ';'. It loads the plug-in
// as the host does, asks PartLookup's state and launches it when enabled.
using System;
using System.Windows;

namespace Example
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            SCH.SchDocument document = new SCH.SchDocument();
            foreach (string arg in args)
            {
                SCH.SchComponent component = new SCH.SchComponent { Selected = true };
                foreach (string parameter in arg.Split(';'))
                {
                    string[] nameValue = parameter.Split(new[] { '=' }, 2);
                    component.Parameters.Add(new SCH.SchParameter(nameValue[0], nameValue.Length > 1 ? nameValue[1] : ""));
                }
                document.Components.Add(component);
            }
            SCH.GlobalVars.SchServer = new SCH.SchServer { CurrentDocument = document };

            DXP.ServerModule module = (DXP.ServerModule)new CSharpPlugin.PluginFactory().InvokePluginFactory(new DXP.Client());
            bool enabled, visible;
            module.CommandLauncher.GetCommandState("PartLookup", null, out enabled, out visible);
            Console.WriteLine("{0}:PartLookup enabled={1} visible={2}", module.ModuleName, enabled, visible);
            if (enabled)
            {
                // The search windows are non-modal: keep the dispatcher running until the last closes.
                Application application = new Application { ShutdownMode = ShutdownMode.OnLastWindowClose };
                module.CommandLauncher.LaunchCommand("PartLookup", null, "");
                if (application.Windows.Count > 0)
                {
                    application.Run();
                }
            }
        }
    }
}
