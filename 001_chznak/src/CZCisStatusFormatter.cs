/*
 * Turns a marking-code status string into its Russian display name through a fixed table, and
 * falls back to the raw status text when the table has no entry for it.
 */
using System;
using System.Collections.Generic;
using GingerCore;

namespace chznak
{
    /// <summary>
    /// The status of a marking code as the user reads it.
    /// </summary>
    public class CZCisStatusFormatter : BaseFormatter
    {
        /// <summary>
        /// Keys match ignoring case, so "applied" finds APPLIED. RETIRED and WITHDRAWN share one
        /// name, and so do DISAGGREGATION and DISAGGREGATED.
        /// </summary>
        private static readonly Dictionary<string, string> _names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "EMITTED", "Эмитирован" },
            { "APPLIED", "Нанесен" },
            { "INTRODUCED", "В обороте" },
            { "WRITTEN_OFF", "Списан" },
            { "RETIRED", "Выбыл" },
            { "WITHDRAWN", "Выбыл" },
            { "DISAGGREGATION", "Расформирован" },
            { "DISAGGREGATED", "Расформирован" },
            { "APPLIED_NOT_PAID", "Нанесен, не оплачен" }
        };

        public override string GetDisplayValue(object value)
        {
            if (ValueUtils.IsNullOrDBNull(value))
            {
                return string.Empty;
            }
            string status = value.ToString();
            string name;
            return _names.TryGetValue(status, out name) ? name : status;
        }
    }
}
