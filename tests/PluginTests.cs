using System.Collections.Generic;
using System.Reflection;
using ExtensionMethods;
using SCH;
using Xunit;

public class PluginTests
{
    [Fact]
    public void SanitizeKeepsLowercaseLettersDigitsAndStar()
    {
        Assert.Equal("lm317t*", "LM-317 T.*".Sanitize());
    }

    [Fact]
    public void HostLoadsOctopartModuleAndPartLookupIsEnabledAndVisible()
    {
        var module = (DXP.ServerModule)new CSharpPlugin.PluginFactory().InvokePluginFactory(new DXP.Client());
        module.CommandLauncher.GetCommandState("PartLookup", null, out bool enabled, out bool visible);

        Assert.Equal("Octopart", module.ModuleName);
        Assert.True(enabled);
        Assert.True(visible);
    }
}

// Every test that sets SCH.GlobalVars.SchServer stays in this class, as xunit runs classes in parallel.
public class CommandsRulesTests
{
    private static object Call(string name, params object[] args)
    {
        // Overloads are matched by the runtime types of args, so a List<string> selects the
        // keyword overload and a string the name overload.
        MethodInfo method = typeof(Commands).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, System.Type.GetTypeArray(args), null);
        return method.Invoke(new Commands(), args);
    }

    private static SchComponent OnSchematic(bool selected, params string[] nameValues)
    {
        var component = new SchComponent { Selected = selected };
        // nameValues is read as name, value pairs; an odd count throws on the last unpaired name.
        for (int i = 0; i < nameValues.Length; i += 2)
            component.Parameters.Add(new SchParameter(nameValues[i], nameValues[i + 1]));
        var document = new SchDocument();
        document.Components.Add(component);
        GlobalVars.SchServer = new SchServer { CurrentDocument = document };
        return component;
    }

    [Fact]
    public void GetSelectedComponentsReturnsOnlySelectedOnesAndNullWithoutServer()
    {
        var document = new SchDocument();
        var first = new SchComponent { Selected = true };
        var third = new SchComponent { Selected = true };
        document.Components.AddRange(new[] { first, new SchComponent(), third });
        GlobalVars.SchServer = new SchServer { CurrentDocument = document };

        Assert.Equal(new List<ISch_Component> { first, third }, Call("GetSelectedComponents"));

        // Without a server, the result is null rather than an empty list.
        GlobalVars.SchServer = null;
        Assert.Null(Call("GetSelectedComponents"));
    }

    [Fact]
    public void GetComponentPropertyByNameMatchesNormalizedNameFirstMatchWins()
    {
        // "M.P.N." normalizes to "mpn" and precedes the literal "mpn", so LM317T is returned, not
        // NE555P.
        var component = OnSchematic(true, "Value", "1.5A", "M.P.N.", "LM317T", "mpn", "NE555P");

        Assert.Equal("LM317T", Call("GetComponentProperty", component, "mpn"));
        Assert.Null(Call("GetComponentProperty", component, "partnumber"));
    }

    [Fact]
    public void GetComponentPropertyByKeywordsNeedsEveryKeyword()
    {
        // "Manufacturer Part Number" holds both keywords and comes before "Manufacturer Part", so
        // it wins; no name holds "mfg".
        var component = OnSchematic(true, "Value", "1.5A", "Manufacturer Part Number", "LM317T", "Manufacturer Part", "NE555P");

        Assert.Equal("LM317T", Call("GetComponentProperty", component, new List<string> { "manuf", "part" }));
        Assert.Null(Call("GetComponentProperty", component, new List<string> { "mfg", "pn" }));
    }
}
