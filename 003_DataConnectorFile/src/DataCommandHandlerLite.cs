/*
 * Derives a command handler from DBDataCommandHandler with an empty constructor and no behaviour
 * of its own.
 */
using GingerCore;
using GingerCore.Data;
using System.Data.SQLite;
using System.Windows;

namespace DataConnectorFile
{
    public class DataCommandHandlerLite : DBDataCommandHandler
    {
        public DataCommandHandlerLite()
        {

        }
    }
}
