/*
 * Row model for the messages table. Create inserts text and user_id through bound parameters, and
 * All reads every row into Message objects that share the same DB. Column values are converted
 * through their string form.
 */
using System;
using System.Data;
using System.Collections.Generic;
using server_api.app.Database;

namespace server_api.app.Models
{
	public class Message : Model
	{
		public int id;
		public string text;
		public int user_id;

		public Message(DB db) : base(db)
		{
		}

		public void Create()
		{
			DBParams parameters = new DBParams();
			parameters.Bind("@user_id", this.user_id);
			parameters.Bind("@text", this.text);

			DB.Insert("INSERT INTO messages (user_id, text) VALUES (@user_id, @text)", parameters);
		}

		public static List<Message> All(DB db)
		{
			List<Message> messages = MultipleFromReader(db, db.Select("SELECT * FROM messages;"));
			return messages;
		}

		public override void FillFromDataRecord(IDataRecord row)
		{
			// int.Parse on the string form throws for a NULL or non-numeric column, which ends the
			// read.
			this.id = int.Parse(row["id"].ToString());
			Console.WriteLine(row["user_id"].ToString());
			this.user_id = int.Parse(row["user_id"].ToString());
			this.text = row["text"].ToString();
		}

		/// <summary>
		/// Each row is copied before the loop advances, since the enumerable reuses one reader.
		/// </summary>
		public static List<Message> MultipleFromReader(DB db, IEnumerable<IDataRecord> rows)
		{
			List<Message> messages = new List<Message>();
			foreach (IDataRecord row in rows)
			{
				Message message = new Message(db);
				message.FillFromDataRecord(row);
				messages.Add(message);
			}
			return messages;
		}
	}
}
