/*
 * Stand-in for the maker's PaddedwallDAL library, which can't be had: the parts of a SQL Server
 * connection, and the SqlClient connection string made from them.
 */
using System.Data.SqlClient;

namespace PaddedwallDAL
{
    public class PWConnectionString
    {
        public string Name { get; set; }
        public string Server { get; set; }
        public string Database { get; set; }
        public bool EncryptTraffic { get; set; }
        public string UserID { get; set; }
        public string Password { get; set; }

        public PWConnectionString(string name, string server, string database, bool encryptTraffic = false, string uid = "", string pwd = "")
        {
            Name = name;
            Server = server;
            Database = database;
            EncryptTraffic = encryptTraffic;
            UserID = uid;
            Password = pwd;
        }

        /// <summary>
        /// Integrated security when no user id is given, else the user id and password.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder
                {
                    DataSource = Server ?? string.Empty,
                    InitialCatalog = Database ?? string.Empty,
                    Encrypt = EncryptTraffic
                };
                if (string.IsNullOrEmpty(UserID))
                {
                    builder.IntegratedSecurity = true;
                }
                else
                {
                    builder.UserID = UserID;
                    builder.Password = Password ?? string.Empty;
                }
                return builder.ConnectionString;
            }
        }
    }
}
