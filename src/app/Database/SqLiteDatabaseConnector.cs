/*
 * Opens a new SQLite connection from a stored file path for each call. Statement runs a non-query
 * and closes at once, while Query keeps the connection and reader open for the whole enumeration.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace server_api.app.Database
{
	class SqLiteDatabaseConnector
	{
		readonly string DBPath;

		internal SqLiteDatabaseConnector(string path)
		{
			this.DBPath = path;
		}

		SQLiteConnection Init()
		{
			return new SQLiteConnection($"Data Source={this.DBPath};Version=3;New=False;Compress=True;");
		}

		internal void Statement(string statement, DBParams parameters)
		{
			using (SQLiteConnection sqlConnection = this.Init())
			{
				sqlConnection.Open();
				using (SQLiteCommand sqlCommand = new SQLiteCommand(statement, sqlConnection))
				{
					parameters.AddToCommand(sqlCommand);
					sqlCommand.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Because of yield, nothing opens until the first MoveNext. Every item is the same reader
		/// moved forward, so callers must copy values out before asking for the next row, as
		/// MultipleFromReader does.
		/// </summary>
		internal IEnumerable<IDataRecord> Query(string query, DBParams parameters)
		{
			using (SQLiteConnection connection = Init())
			{
				connection.Open();

				using (SQLiteCommand command = new SQLiteCommand(query, connection))
				{
					parameters.AddToCommand(command);

					using (IDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							yield return reader;
						}
					}

				}
			}
		}
	}
}
