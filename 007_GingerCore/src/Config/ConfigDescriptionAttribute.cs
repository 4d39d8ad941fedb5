/*
 * A plain description attribute for configuration types and members.
 */
using System;
using System.ComponentModel;

namespace GingerCore.Config
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Event)]
    public class ConfigDescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// The text goes straight to DescriptionAttribute, which returns it unchanged.
        /// </summary>
        public ConfigDescriptionAttribute(string description) : base(description)
        {
        }
    }
}
