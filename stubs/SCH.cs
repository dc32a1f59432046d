// Stand-in for Altium Designer's SCH assembly (the schematic server's API), which is not on these
// machines: only the members the plug-in calls, and a plain in-memory schematic (SchServer,
// SchDocument, SchComponent, SchParameter) on which the example and the tests play the host.
using System.Collections.Generic;

namespace SCH
{
    public enum TObjectId
    {
        eSchComponent,
        eSchParameter
    }

    public enum TSchIteratorSearchDepth
    {
        eIterateAllChildren
    }

    public class TObjectSet : HashSet<TObjectId>
    {
    }

    public static class GlobalVars
    {
        public static ISch_ServerInterface SchServer;
    }

    public interface ISch_ServerInterface
    {
        ISch_Document GetCurrentSchDocument();
    }

    public interface ISch_Document
    {
        ISch_Iterator SchIterator_Create();
        void SchIterator_Destroy(ref ISch_Iterator iterator);
    }

    public interface ISch_Iterator
    {
        void SetState_IterationDepth(TSchIteratorSearchDepth depth);
        void AddFilter_ObjectSet(TObjectSet filter);
        object FirstSchObject();
        object NextSchObject();
    }

    public interface ISch_Component
    {
        bool GetState_Selection();
        ISch_Iterator SchIterator_Create();
    }

    public interface ISch_Parameter
    {
        string GetState_Name();
        string GetState_IdentifierString();
    }

    public class SchServer : ISch_ServerInterface
    {
        public ISch_Document CurrentDocument;

        public ISch_Document GetCurrentSchDocument()
        {
            return CurrentDocument;
        }
    }

    public class SchDocument : ISch_Document
    {
        public readonly List<SchComponent> Components = new List<SchComponent>();

        public ISch_Iterator SchIterator_Create()
        {
            return new SchIterator(Components);
        }

        public void SchIterator_Destroy(ref ISch_Iterator iterator)
        {
            iterator = null;
        }
    }

    public class SchComponent : ISch_Component
    {
        public bool Selected;
        public readonly List<SchParameter> Parameters = new List<SchParameter>();

        public bool GetState_Selection()
        {
            return Selected;
        }

        public ISch_Iterator SchIterator_Create()
        {
            return new SchIterator(Parameters);
        }
    }

    public class SchParameter : ISch_Parameter
    {
        private readonly string name;
        private readonly string value;

        public SchParameter(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        public string GetState_Name()
        {
            return name;
        }

        public string GetState_IdentifierString()
        {
            return value;
        }
    }

    // Returns, one by one, the children of one object whose kind is in the filter set.
    public class SchIterator : ISch_Iterator
    {
        private readonly List<object> children;
        private readonly TObjectSet filter = new TObjectSet();
        private int next;

        public SchIterator(IEnumerable<object> children)
        {
            this.children = new List<object>(children);
        }

        // The stand-in's components and parameters hold no children deeper than one level, so
        // every depth walks the same children.
        public void SetState_IterationDepth(TSchIteratorSearchDepth depth)
        {
        }

        public void AddFilter_ObjectSet(TObjectSet filter)
        {
            this.filter.UnionWith(filter);
        }

        public object FirstSchObject()
        {
            next = 0;
            return NextSchObject();
        }

        public object NextSchObject()
        {
            while (next < children.Count)
            {
                object child = children[next++];
                if (filter.Contains(child is ISch_Component ? TObjectId.eSchComponent : TObjectId.eSchParameter))
                {
                    return child;
                }
            }
            return null;
        }
    }
}
