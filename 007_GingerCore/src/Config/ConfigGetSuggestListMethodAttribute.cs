using System;

namespace GingerCore.Config
{
    /// <summary>
    /// Offers suggested values for a string property, taken from the command another property of
    /// the same object names: its result columns (GetCommand) or its parameters
    /// (ParameterFromParameter). The first argument is that property's name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigGetSuggestListMethodAttribute : Attribute
    {
        public enum SuggestListMethod
        {
            GetCommand = 0,
            ParameterFromParameter = 1
        }

        public ConfigGetSuggestListMethodAttribute(SuggestListMethod method, string[] arguments)
        {
            Method = method;
            Arguments = arguments ?? new string[0];
        }

        public SuggestListMethod Method { get; }
        public string[] Arguments { get; }
    }
}
