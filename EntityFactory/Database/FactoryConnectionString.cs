/*
 * Adds change notification to a PWConnectionString. Each Change or Set method saves one item's old
 * value, assigns the new one, then raises OnChanged with a ConnStringArgs holding the item, the
 * old value and the value read back from the property. BLL subscribes to this event to rebuild its
 * connection string.
 */
using PaddedwallDAL;

namespace EntityFactory.Database
{
    /// <summary>
    /// Names the item a ConnStringArgs reports as changed; each Change or Set method below passes
    /// one of them.
    /// </summary>
    public enum ConnStringChangedItem
    {
        Server,
        Database,
        UserID,
        Password,
        EncryptTraffic
    }

    public class FactoryConnectionString : PWConnectionString
    {
        // delegate & handler & event for changing event
        public delegate void ConstringChangeHandler(object sender, ConnStringArgs e);
        public event ConstringChangeHandler OnChanged;

        // constructor
        public FactoryConnectionString(string name, string server, string database, bool encryptTraffic = false, string uid = "", string pwd = "")
            : base(name, server, database, encryptTraffic, uid, pwd)
        { }

        /// <summary>
        /// Does nothing when no handler is attached; otherwise handlers run before the calling
        /// setter returns.
        /// </summary>
        protected void Changed(ConnStringChangedItem changed, string oldValue, string newValue)
        {
            if (OnChanged != null)
            {
                ConnStringArgs a = new ConnStringArgs(changed, oldValue, newValue);
                OnChanged(this, a);
            }
        }

        public string DatabaseName
        {
            get { return Database; }
        }

        public void ChangeDatabase(string name)
        {
            var oldValue = Database;
            Database = name;
            Changed(ConnStringChangedItem.Database, oldValue, Database);
        }

        public void ChangeServer(string name)
        {
            var oldValue = Server;
            Server = name;
            Changed(ConnStringChangedItem.Server, oldValue, Server);
        }

        public void ChangeUserID(string uid)
        {
            var oldValue = UserID;
            UserID = uid;
            Changed(ConnStringChangedItem.UserID, oldValue, UserID);
        }

        public void ChangePassword(string pwd)
        {
            var oldValue = Password;
            Password = pwd;
            Changed(ConnStringChangedItem.Password, oldValue, Password);
        }
        
        /// <summary>
        /// The flag travels as its string form, "True" or "False".
        /// </summary>
        public void SetTrafficEncryption(bool encrypt)
        {
            var oldValue = EncryptTraffic.ToString();
            EncryptTraffic = encrypt;
            Changed(ConnStringChangedItem.EncryptTraffic, oldValue, EncryptTraffic.ToString());
        }
    }
}
