/*
 * Builds a MySQL connection string from user-set server, port, credentials, database and SSL mode,
 * plus two flags inherited from the base connector. InitConnectionString stores the result in the
 * base class's connection-string field.
 */
using GingerCore.Config;
using MySqlConnector;
using MySqlConnector.Authentication;

namespace DataConnectorMySQL
{
    [ConfigDescription("Строка соединения берется из AppManager.Settings")]
    public class MySQLDataConnectorUserDefined : MySQLDataConnector
    {

        /// <summary>
        /// Backing value for this class's DataBase, which hides the base class's DataBase;
        /// SetDataBase writes both, so the base sees the same name.
        /// </summary>
        private string _dataBase = null;
        private void SetDataBase(string value)
        {
            _dataBase = value;
            base.DataBase = value;
        }


        [GingerCore.UserProperty(true)]
        public string ServerName { get; set; }

        [GingerCore.UserProperty(true)]        
        public int Port { get; set; }

        [GingerCore.UserProperty(true)]
        public string UserName { get; set; }

        [GingerCore.UserProperty(true)]
        public string Password { get; set; }

        [GingerCore.UserProperty(true)]
        public string DataBase { get { return _dataBase; } set { SetDataBase(value); } }

        [GingerCore.UserProperty(true)]
        public MySqlSslMode SslMode { get; set; }



        /// <summary>
        /// Reads the properties at call time, so set them before calling; later changes need
        /// another call.
        /// </summary>
        public override void InitConnectionString()
        {
            var cnnStr = new MySqlConnectionStringBuilder
            {
                Server = ServerName,
                Database = DataBase,
                UserID = UserName,
                Password = Password,
                Port = (uint)Port,
                AllowLoadLocalInfile = AllowLoadLocalInfile,
                AllowZeroDateTime = AllowZeroDateTime,
                SslMode = SslMode
            };

            _connectionString = cnnStr.ConnectionString;
        }


        public MySQLDataConnectorUserDefined()
        { }

    }
}
