/*
 * Loads rows from the productlevel table into small data holders: the server address and database
 * name of one shop, or the ID and default flag of every shop. Both methods catch any exception,
 * put its message into resultText and keep whatever rows were read before the failure. The caller
 * supplies an open connection.
 */
using System;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

namespace ClsWebInventory
{
    public class Shop_Data
    {
        public int ProductLevelID;
        public bool IsDefault;
    }

    public class IPConnection_Data
    {
        public string IPConnection;
        public string DatabaseName;
    }

    public class Shops
    {
        public static List<IPConnection_Data> GetIPConnection(CDBUtil dbUtil, MySqlConnection conn, int shopId, ref string resultText)
        {
            List<IPConnection_Data> connections = new List<IPConnection_Data>();
            try
            {
                // Rows with an empty IPAddress are left out, so a shop without a server address
                // gives an empty list rather than an error.
                using (MySqlDataReader dtr = dbUtil.sqlRetrive("SELECT IPAddress, DatabaseName FROM productlevel WHERE ProductLevelID=" + shopId + " AND IPAddress<>''", conn))
                {
                    while (dtr.Read())
                    {
                        connections.Add(new IPConnection_Data { IPConnection = dtr.GetString("IPAddress"), DatabaseName = dtr.GetString("DatabaseName") });
                    }
                }
            }
            catch (Exception ex)
            {
                resultText = ex.Message;
            }
            return connections;
        }

        /// <summary>
        /// Adds to the caller's list rather than replacing it, so calling twice with the same list
        /// adds each shop again; resultText is left as it was on success.
        /// </summary>
        public static void InventoryDefault(CDBUtil dbUtil, MySqlConnection conn, ref List<Shop_Data> shops, ref string resultText)
        {
            try
            {
                using (MySqlDataReader dtr = dbUtil.sqlRetrive("SELECT ProductLevelID, IsDefault FROM productlevel", conn))
                {
                    while (dtr.Read())
                    {
                        shops.Add(new Shop_Data { ProductLevelID = dtr.GetInt32("ProductLevelID"), IsDefault = dtr.GetBoolean("IsDefault") });
                    }
                }
            }
            catch (Exception ex)
            {
                resultText = ex.Message;
            }
        }
    }
}
