/*
 * Opens MySQL connections from the configured ConnectionString entry, either as it is or with its
 * server and database replaced. It also runs a query into a data reader. Each returned connection
 * is already open, and the caller is responsible for closing it.
 */
using System.Configuration;
using MySql.Data.MySqlClient;

namespace POSMySQL.POSControl
{
    public class CDBUtil
    {
        /// <summary>
        /// Read when an instance is created, so a missing ConnectionString entry makes construction
        /// fail.
        /// </summary>
        string connectionString = ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString;

        public MySqlConnection EstablishConnection()
        {
            return Open(connectionString);
        }

        public MySqlConnection EstablishConnection(string ipAddress, string databaseName)
        {
            // Only the server and database change; user, password and other settings come from the
            // configured string.
            return Open(new MySqlConnectionStringBuilder(connectionString) { Server = ipAddress, Database = databaseName }.ConnectionString);
        }

        public MySqlDataReader sqlRetrive(string sql, MySqlConnection conn)
        {
            // The reader stays open on the connection until the caller disposes it.
            return new MySqlCommand(sql, conn).ExecuteReader();
        }

        MySqlConnection Open(string connectionString)
        {
            MySqlConnection conn = new MySqlConnection(connectionString);
            conn.Open();
            return conn;
        }
    }
}
