using System;

namespace GingerCore
{
    /// <summary>
    /// The name of the application variable or user setting the property's value is kept under.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyGingerAppKeyAttribute : Attribute
    {
        public PropertyGingerAppKeyAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
