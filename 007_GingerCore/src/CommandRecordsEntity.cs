using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// An entity whose values are the records of a select command: the ID of each and the Name
    /// shown for it.
    /// </summary>
    [ConfigHidden(false)]
    [ConfigDisplayName("Записи команды")]
    [ConfigDescription("Значения - записи команды выборки: ID и Name")]
    public class CommandRecordsEntity : CommandEntityManager<CommandRecordsEntity.Record>
    {
        public class Record
        {
            public long ID { get; set; }

            public string Name { get; set; }
        }
    }
}
