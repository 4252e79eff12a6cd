using System;


namespace Proxy.Data
{
   /// <summary>
    /// Base class implementing IDisposable for ProxyDataModel Database objects
    /// </summary>
    /// <remarks>When disposing, this class disposes the Database objects</remarks>
    public abstract class ProxyBaseDataManager : IDisposable
	{
		/// <summary>
		/// Each manager owns its own context, which is created in the constructor and released in
		/// Dispose.
		/// </summary>
		private ProxyDbEntities m_ProxyDb;

		/// <summary>
		/// Constructor for the instance
		/// </summary>
		public ProxyBaseDataManager()
		{
            m_ProxyDb = new ProxyDbEntities();
		}

		/// <summary>
		/// Constructor for the instance of the class with the specified connection string for the entity
		/// </summary>
		/// <param name="connectionString">String with the connection details </param>
		public ProxyBaseDataManager(string connectionString)
		{
            m_ProxyDb = new ProxyDbEntities(connectionString);
		}

		/// <summary>
		/// entity objects
		/// </summary>
		protected ProxyDbEntities Db
		{
			get { return m_ProxyDb; }
		}


		/// <summary>
		/// Dispose method which is usually called when the object is going out of scope. 
		/// The entity objects are disposed 
		/// </summary>
		public void Dispose()
		{
			// Dispose can be called more than once. After the first call, Db returns null.
			if(m_ProxyDb != null)
			{
				m_ProxyDb.Dispose();
				// Clearing the field makes later calls skip disposal. Any data access after this
				// fails on the null context.
				m_ProxyDb = null;
			}
		}
	}
}
