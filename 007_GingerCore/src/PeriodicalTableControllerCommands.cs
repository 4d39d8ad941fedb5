/*
 * Stores the period's bounds in the select context and reads them back as dates, with defaults
 * when they are absent. Either SetPeriod writes both bounds and reloads at once if data is already
 * loaded; LoadData fills in the bounds before the base load when either is missing. End is
 * exclusive: it is the midnight after the last day.
 */
using GingerCore.Config;
using System;

namespace GingerCore
{
    /// <summary>
    /// A table controller for a period: its select command gets the period's start and end as
    /// Begin and End. A period of N days runs up to the start of tomorrow.
    /// </summary>
    [ConfigDisplayName("Контроллер таблицы за период")]
    [ConfigDescription("Таблица за период: команда выборки получает параметры Begin и End")]
    public class PeriodicalTableControllerCommands : DataTableController, IPeriodical
    {
        public const string BEGIN_NAME = "Begin";
        public const string END_NAME = "End";

        public PeriodicalTableControllerCommands()
        {
            DefaultPeriod = 7;
        }

        [Configurable]
        [PropertyDisplayName("Период по умолчанию, дней")]
        [PropertyDefaultValue(7)]
        public int DefaultPeriod { get; set; }

        [Configurable]
        [PropertyDisplayName("Период по календарю")]
        [PropertyDescription("Период выбирается датами в календаре, а не числом дней")]
        public bool UseCalendar { get; set; }

        public DateTime Begin
        {
            // With DefaultPeriod 7 on the 10th, the default Begin is the 4th, so the 4th up to the
            // 11th covers seven days including today.
            get { return ContextDate(BEGIN_NAME, DateTime.Today.AddDays(1 - DefaultPeriod)); }
        }

        public DateTime End
        {
            get { return ContextDate(END_NAME, DateTime.Today.AddDays(1)); }
        }

        public int GetCurrentPeriod()
        {
            // Whole days between the date parts, at least 1: the 4th to the 11th gives 7, and
            // equal or reversed bounds give 1.
            return Math.Max(1, (End.Date - Begin.Date).Days);
        }

        public void SetPeriod(int days)
        {
            DateTime end = DateTime.Today.AddDays(1);
            // Days below 1 count as 1, so SetPeriod(0) selects only today.
            SetPeriodBounds(end.AddDays(-Math.Max(1, days)), end);
        }

        /// <summary>
        /// The period from the first day to the last one, both included.
        /// </summary>
        public void SetPeriod(DateTime first, DateTime last)
        {
            if (last < first)
            {
                DateTime day = first;
                first = last;
                last = day;
            }
            // Time of day is dropped and the end moves past the last day: the 3rd to the 5th gives
            // bounds the 3rd and the 6th, three days.
            SetPeriodBounds(first.Date, last.Date.AddDays(1));
        }

        public override bool LoadData()
        {
            if (!SelectContext.Contains(BEGIN_NAME) || !SelectContext.Contains(END_NAME))
            {
                SelectContext.Add(BEGIN_NAME, Begin);
                SelectContext.Add(END_NAME, End);
            }
            return base.LoadData();
        }

        private void SetPeriodBounds(DateTime begin, DateTime end)
        {
            SelectContext.Add(BEGIN_NAME, begin);
            SelectContext.Add(END_NAME, end);
            // Without loaded data the new bounds simply wait for the first LoadData.
            if (DataLoaded)
            {
                LoadData();
            }
        }

        private DateTime ContextDate(string name, DateTime defaultValue)
        {
            object value = SelectContext.Contains(name) ? SelectContext[name] : null;
            if (value is DateTime)
            {
                return (DateTime)value;
            }
            DateTime parsed;
            // Values that are not dates, such as text, are parsed in the current culture.
            if (value != null && DateTime.TryParse(value.ToString(), out parsed))
            {
                return parsed;
            }
            return defaultValue;
        }
    }
}
