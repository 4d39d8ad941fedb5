using System;

namespace GingerCore
{
    /// <summary>
    /// Marks a public method of a data connector that produces code (an SQL text) for the command
    /// editor's code generator; the editor lists such methods by DisplayName.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public class CodeGeneratorMethodAttribute : Attribute
    {
        public CodeGeneratorMethodAttribute(string displayName)
            : this(displayName, string.Empty)
        {
        }

        public CodeGeneratorMethodAttribute(string displayName, string description)
        {
            DisplayName = displayName;
            Description = description;
        }

        public string DisplayName { get; }

        public string Description { get; }
    }
}
