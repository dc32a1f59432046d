/*
 * Implements the part-lookup command: it collects every selected component in the current
 * schematic, searches each one's parameters for a part number under an ordered list of name
 * patterns, and opens one search-result window per component. Parameter names are lowercased and
 * reduced to letters before matching. Every helper re-reads the current document from the global
 * schematic server, and iterators are released through that document. The state callback always
 * enables and shows the command.
 */
using System;
using System.Collections.Generic;
using DXP;
using SCH;
using OctopartGUI;

public class Commands
{
    public void GetState_PartLookup(IServerDocumentView argContext, string argParameters, ref bool argEnabled, ref bool argChecked, ref bool argVisible, ref string argCaption, ref string argImageFile)
    {
        // Only the enabled and visible flags are set; the checked flag, caption and image keep
        // whatever values the caller passed in.
        argEnabled = true;
        argVisible = true;
    }

    public void Command_PartLookup(IServerDocumentView view, string parameters)
    {
        // get mpn of all selected components
        List<SCH.ISch_Component> comps = GetSelectedComponents();
        // A null list means the server, document or iterator was unavailable; treating it as empty
        // routes that case into the no-selection message below.
        if (comps == null)
            comps = new List<SCH.ISch_Component>();

        // if more than 6 components, ask if they are sure
        if (comps.Count >= 7)
        {
            // The threshold is seven or more, and one window opens per component, so confirming
            // opens that many windows at once; answering No cancels the whole command.
            if (System.Windows.MessageBox.Show(String.Format("You are attempting to search for {0} components at once. Are you sure you would like to do this?", comps.Count),
            "Warning",
            System.Windows.MessageBoxButton.YesNo,
            System.Windows.MessageBoxImage.Exclamation) == System.Windows.MessageBoxResult.No)
            {
                return;
            }
        }

        // show message box if no component was selected
        if (comps.Count == 0)
        {
            System.Windows.MessageBox.Show(String.Format("Please select a component (or multiple components) " +
                "before initiating the part search."),
            "No component selected",
            System.Windows.MessageBoxButton.OK,
            System.Windows.MessageBoxImage.Exclamation);
            return;
        }


        string str;
        foreach (SCH.ISch_Component comp in comps)
        {
            str = null;

            // Patterns are tried in order and the first non-empty result wins, so an exact "mpn"
            // name beats any substring match. For a parameter named "Manufacturer Part Number"
            // (normalized to "manufacturerpartnumber"), "manuf"+"pn" fails and "manuf"+"part"
            // matches. The final "mfg" pattern matches any name containing those letters.
            if (String.IsNullOrEmpty(str))
                str = GetComponentProperty(comp, "mpn");
            if (String.IsNullOrEmpty(str))
                str = GetComponentProperty(comp, new List<string> { "manuf", "pn" });
            if (String.IsNullOrEmpty(str))
                str = GetComponentProperty(comp, new List<string> { "manuf", "part" });
            if (String.IsNullOrEmpty(str))
                str = GetComponentProperty(comp, new List<string> { "mfg", "pn" });
            if (String.IsNullOrEmpty(str))
                str = GetComponentProperty(comp, new List<string> { "mfg", "part" });
            if (String.IsNullOrEmpty(str))
                str = GetComponentProperty(comp, new List<string> { "partnumber" });
            if (String.IsNullOrEmpty(str))
                str = GetComponentProperty(comp, new List<string> { "pn" });
            if (String.IsNullOrEmpty(str))
                str = GetComponentProperty(comp, new List<string> { "mfg" });

            

            // Only a value that is still null becomes empty. An empty but non-null value from the
            // last lookup becomes "*", and a value such as "ABC123" becomes "ABC123*".
            if (str == null)
            {
                str = "";
            } else
            {
                str = str + "*";
            }

            // Each component gets its own window, shown without blocking, so the loop continues
            // while earlier windows stay open.
            var Window = new OctopartGUI.SearchResult(str);
            Window.Show();
        }
    
    }

    // get selected component on the schematic
    private SCH.ISch_Component GetSelectedComponent()
    {
        ISch_ServerInterface Server = SCH.GlobalVars.SchServer;
        if (Server == null)
        {
            return null;
        }
        ISch_Document Doc = Server.GetCurrentSchDocument();
        if (Doc == null)
        {
            return null;
        }
        // The iterator is filtered to components only, so the loop below never sees wires, labels
        // or other schematic objects.
        ISch_Iterator Iterator = Doc.SchIterator_Create();
        if (Iterator == null)
        {
            return null;
        }
        TObjectSet Filter = new TObjectSet();
        Filter.Add(TObjectId.eSchComponent); // SchComponent types
        Iterator.AddFilter_ObjectSet(Filter);

        // find selected component
        SCH.ISch_Component sch_comp = Iterator.FirstSchObject() as ISch_Component;
        while (sch_comp != null)
        {
            if (sch_comp.GetState_Selection())
            {
                break;
            }

            sch_comp = Iterator.NextSchObject() as ISch_Component;
        }

        // destroy iterator
        Doc.SchIterator_Destroy(ref Iterator);

        // This is the first selected component in iteration order, or null if none is selected.
        return sch_comp;
    }

    private List<SCH.ISch_Component> GetSelectedComponents()
    {
        // The list is created before the checks, but any failed check returns null rather than
        // this empty list.
        List<SCH.ISch_Component> components = new List<SCH.ISch_Component>();

        // get schematic server
        ISch_ServerInterface Server = SCH.GlobalVars.SchServer;
        if (Server == null)
        {
            return null;
        }

        // get current schematic doc
        ISch_Document Doc = Server.GetCurrentSchDocument();
        if (Doc == null)
        {
            return null;
        }

        // create SchIterator
        ISch_Iterator Iterator = Doc.SchIterator_Create();
        if (Iterator == null)
        {
            return null;
        }

        TObjectSet Filter = new TObjectSet();
        Filter.Add(TObjectId.eSchComponent); // SchComponent types
        Iterator.AddFilter_ObjectSet(Filter);

        // find ALL selected components
        SCH.ISch_Component sch_comp = Iterator.FirstSchObject() as ISch_Component;
        while (sch_comp != null)
        {
            if (sch_comp.GetState_Selection())
            {
                // All selected components are kept in the order the iterator visits them.
                components.Add(sch_comp);
            }

            sch_comp = Iterator.NextSchObject() as ISch_Component;
        }

        // destroy iterator
        Doc.SchIterator_Destroy(ref Iterator);

        return components;
    }

    // should return the value of the given property (such as manufacturing, mfg, partnumber, etc.)
    private string GetComponentProperty(ISch_Component comp, string property)
    {
        if (comp == null)
        {
            return null;
        }

        // The document is fetched only so the iterator can be destroyed through it; with no
        // current document, the search is skipped and null is returned.
        ISch_ServerInterface Server = SCH.GlobalVars.SchServer;
        if (Server == null)
        {
            return null;
        }

        ISch_Document Doc = Server.GetCurrentSchDocument();
        if (Doc == null)
        {
            return null;
        }

        ISch_Iterator Iterator = comp.SchIterator_Create();
        // Iterating all children includes parameters nested anywhere below the component, not only
        // its direct children.
        Iterator.SetState_IterationDepth(TSchIteratorSearchDepth.eIterateAllChildren);

        TObjectSet Filter = new TObjectSet();
        Filter.Add(TObjectId.eSchParameter);
        Iterator.AddFilter_ObjectSet(Filter);

        string paramName = null;
        string paramValue = null;
        ISch_Parameter sch_param = Iterator.FirstSchObject() as ISch_Parameter;
        while (sch_param != null)
        {
            // stripped whitespace and converted to lowercase
            paramName = System.Text.RegularExpressions.Regex.Replace(sch_param.GetState_Name().ToLower(), @"[^a-zA-Z]", "");

            // This is an exact comparison with the normalized name, so property must be lowercase
            // letters only to ever match.
            if (paramName == property)
            {
                paramValue = sch_param.GetState_IdentifierString();
                break;
            }

            sch_param = Iterator.NextSchObject() as ISch_Parameter;
        }

        // destroy iterator
        Doc.SchIterator_Destroy(ref Iterator);

        return paramValue;
    }

    private string GetComponentProperty(ISch_Component comp, List<string> property)
    {
        if (comp == null)
        {
            return null;
        }

        ISch_ServerInterface Server = SCH.GlobalVars.SchServer;
        if (Server == null)
        {
            return null;
        }

        ISch_Document Doc = Server.GetCurrentSchDocument();
        if (Doc == null)
        {
            return null;
        }

        ISch_Iterator Iterator = comp.SchIterator_Create();
        Iterator.SetState_IterationDepth(TSchIteratorSearchDepth.eIterateAllChildren);

        TObjectSet Filter = new TObjectSet();
        Filter.Add(TObjectId.eSchParameter);
        Iterator.AddFilter_ObjectSet(Filter);

        string paramName = null;
        string paramValue = null;
        ISch_Parameter sch_param = Iterator.FirstSchObject() as ISch_Parameter;
        while (sch_param != null)
        {
            // stripped parameter name of whitespace and converted to lowercase
            paramName = System.Text.RegularExpressions.Regex.Replace(sch_param.GetState_Name().ToLower(), @"[^a-zA-Z]", "");

            // Every substring in the list must appear in the normalized name, in any order, e.g.
            // "partnumbermfg" still matches "mfg" and "part". An empty list matches the first
            // parameter visited.
            bool good = true;
            foreach(string str in property)
            {
                if (!paramName.Contains(str))
                {
                    good = false;
                    break;
                }
            }

            if (good)
            {
                // The first parameter that passes stops the search, so when several names qualify
                // the result depends on iteration order.
                paramValue = sch_param.GetState_IdentifierString();
                break;
            }

            sch_param = Iterator.NextSchObject() as ISch_Parameter;
        }

        // destroy iterator
        Doc.SchIterator_Destroy(ref Iterator);

        return paramValue;
    }

}
