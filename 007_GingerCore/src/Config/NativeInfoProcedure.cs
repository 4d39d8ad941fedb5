/*
 * Describes a stored procedure by name, schema, catalog and creation and alteration times.
 */
using System;

namespace GingerCore.Config
{
    public class NativeInfoProcedure : NativeInfo
    {
        public string ProcedureName { get; set; }

        public string Catalog { get; set; }

        public string SchemaName { get; set; }

        public DateTime Created { get; set; }

        public DateTime Altered { get; set; }

        /// <summary>
        /// Gives schema.name, or the bare name when there is no schema.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrWhiteSpace(SchemaName))
            {
                return ProcedureName;
            }
            return SchemaName + "." + ProcedureName;
        }
    }
}
