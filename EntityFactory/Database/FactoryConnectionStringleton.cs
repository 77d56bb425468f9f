/*
 * Holds one shared FactoryConnectionString. Init replaces it with a new instance, and any BLL
 * built from the previous instance keeps listening to that previous instance.
 */
using EntityFactory.Database;
using PaddedwallDAL;

namespace EntityFactory.Database
{
    public sealed class FactoryConnectionStringleton : Singleton<FactoryConnectionStringleton>
    {
        public FactoryConnectionString EFConnString { get; set; }

        public void Init(string name, string server, string database, bool encryptTraffic = false, string uid = "", string pwd = "")
        {
            EFConnString = new FactoryConnectionString(name, server, database, encryptTraffic, uid, pwd);
        }
    }
}
