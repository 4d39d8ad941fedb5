/*
 * A plain display-name attribute for configuration types and members.
 */
using System;
using System.ComponentModel;

namespace GingerCore.Config
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Event)]
    public class ConfigDisplayNameAttribute : DisplayNameAttribute
    {
        /// <summary>
        /// The name goes straight to DisplayNameAttribute, which returns it unchanged.
        /// </summary>
        public ConfigDisplayNameAttribute(string displayName) : base(displayName)
        {
        }
    }
}
