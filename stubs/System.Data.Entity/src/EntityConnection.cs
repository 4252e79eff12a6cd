// Stand-in for Entity Framework 4's System.Data.EntityClient.EntityConnection (System.Data.Entity):
// only what the designer code of Proxy.Data binds to; it carries the connection string.
namespace System.Data.EntityClient
{
    public class EntityConnection
    {
        public EntityConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; private set; }
    }
}
