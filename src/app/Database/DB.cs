/*
 * Wraps the SQLite connector and points it at nuntius.db in the working directory. Select returns
 * lazily read rows, Insert runs any non-query statement, and each call opens its own connection.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace server_api.app.Database
{
	public class DB
	{
		private SqLiteDatabaseConnector _connector;
		private string defaultDB = "nuntius.db";

		public DB()
		{
			string rootDirectory = Directory.GetCurrentDirectory(); // .../bin/debug

			this._connector = new SqLiteDatabaseConnector(string.Format("{0}/{1}", rootDirectory, this.defaultDB));
		}

		/// <summary>
		/// Nothing runs until the result is enumerated, because the connector's Query is an
		/// iterator.
		/// </summary>
		public IEnumerable<IDataRecord> Select(string query, DBParams parameters)
		{
			return this._connector.Query(query, parameters);
		}

		public IEnumerable<IDataRecord> Select(string query)
		{
			return this.Select(query, new DBParams());
		}

		public void Insert(string query)
		{
			this.Insert(query, new DBParams());
		}

		public void Insert(string query, DBParams parameters)
		{
			this._connector.Statement(query, parameters);
		}
	}
}
