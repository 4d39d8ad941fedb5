using System;

namespace GingerCore.Config
{
    /// <summary>
    /// Narrows the items offered for a property: a row filter over the item table, where
    /// [Name] stands for the value of property Name of the same object
    /// ("Method = 0 AND DataConnectorID = [DataConnectorID]"). For a properties set it names the
    /// property holding the type: "[ComponentType]".
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ContextConfigAttribute : Attribute
    {
        public ContextConfigAttribute(string context)
        {
            Context = context;
        }

        public string Context { get; }
    }
}
