using System;
using System.Data;

namespace GingerCore.Config
{
    /// <summary>
    /// A parameter of a procedure or a command text. Mode holds the database's text ("IN", "OUT",
    /// "INOUT"); a parameter without a mode is an input.
    /// </summary>
    public class NativeInfoParameter : NativeInfo
    {
        public string ParameterName { get; set; }

        public NativeInfoProcedure ProcedureInfo { get; set; }

        public int OrdinalPosition { get; set; }

        public string Mode { get; set; }

        public string DataType { get; set; }

        public int CharacterMaximumLength { get; set; }

        public ParameterDirectionConfig ParameterDirection
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(Mode) && Mode.Trim().EndsWith("OUT", StringComparison.OrdinalIgnoreCase))
                {
                    return ParameterDirectionConfig.Out;
                }
                return ParameterDirectionConfig.In;
            }
        }

        /// <summary>
        /// A field named as the parameter without its "@".
        /// </summary>
        public DataField ToDataField()
        {
            string name = (ParameterName ?? string.Empty).TrimStart('@');
            DataColumn column = new DataColumn(name, NativeInfoColumn.GetSystemType(DataType));
            if (column.DataType == typeof(string) && CharacterMaximumLength > 0)
            {
                column.MaxLength = CharacterMaximumLength;
            }
            DataField field = GingerAppManager.CreateDataField(column);
            field.ParameterName = ParameterName;
            return field;
        }

        public override string ToString()
        {
            return ParameterName;
        }
    }
}
