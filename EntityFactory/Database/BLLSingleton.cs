/*
 * Holds one shared BLL, and each Init call replaces it with a new BLL built from the given
 * connection string.
 */
using PaddedwallDAL;

namespace EntityFactory.Database
{
    public class BLLSingleton : Singleton<BLLSingleton>
    {
        // provide properties
        public BLL BLL { get; set; }

        public void Init(FactoryConnectionString connStr)
        { this.BLL = new BLL(connStr); }

        public void Init(string connStr)
        { this.BLL = new BLL(connStr); }
    }
}
