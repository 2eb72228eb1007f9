/*
 * Reads one program property by ID over the given connection and returns it as an integer, giving
 * 0 when no row matches.
 */
using System;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

namespace ClsWebInventory
{
    public class Documents
    {
        public static int CheckRequestOnlineMode(CDBUtil dbUtil, MySqlConnection conn, int propertyId)
        {
            object value = new MySqlCommand("SELECT PropertyValue FROM programproperty WHERE PropertyID=" + propertyId, conn).ExecuteScalar();
            return value == null ? 0 : Convert.ToInt32(value);
        }
    }
}
