using System;

namespace GingerCore.Data
{
    /// <summary>
    /// A filter saved in the settings of a configuration item under "Filter_" plus its name.
    /// </summary>
    public class DataFieldsFilterProfile : IGingerFilterProfile
    {
        public DataFieldsFilterProfile(int configID, string displayName, string serializeString)
        {
            ConfigID = configID;
            DisplayName = displayName;
            SerializeString = serializeString ?? string.Empty;
        }

        public int ConfigID { get; }

        public string DisplayName { get; }

        public bool Editable
        {
            get { return true; }
        }

        /// <summary>
        /// The filter as DataFieldsFilterBuilder.GetSerializeString wrote it.
        /// </summary>
        public string SerializeString { get; }

        public override bool Equals(object obj)
        {
            DataFieldsFilterProfile other = obj as DataFieldsFilterProfile;
            return other != null && other.ConfigID == ConfigID && string.Equals(other.DisplayName, DisplayName, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            return ConfigID.GetHashCode() ^ (DisplayName ?? string.Empty).GetHashCode();
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
