/*
 * Collects named SQLite parameters in insertion order and copies them onto a command before it
 * runs; Bind returns the same instance so calls can be chained, as User.Create does.
 */
using System.Collections.Generic;
using System.Data.SQLite;

namespace server_api.app.Database
{
	public class DBParams
	{
		List<SQLiteParameter> parameters = new List<SQLiteParameter>();

		public DBParams() { }

		public DBParams(string index, object value)
		{
			this.Bind(index, value);
		}

		public DBParams Bind(string index, object value)
		{
			this.parameters.Add(new SQLiteParameter(index, value));

			return this;
		}

		/// <summary>
		/// An empty set leaves the command without parameters.
		/// </summary>
		public SQLiteCommand AddToCommand(SQLiteCommand command)
		{
			foreach(SQLiteParameter param in this.parameters)
			{
				command.Parameters.Add(param);
			}

			return command;
		}

		public List<SQLiteParameter> GetParameters()
		{
			return parameters;
		}
	}
}
