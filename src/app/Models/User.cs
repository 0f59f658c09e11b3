/*
 * Row model for the users table. Create inserts name and photo through bound parameters, and All
 * maps every row of users into a User object.
 */
using System.Data;
using System.Collections.Generic;
using System.Data.SQLite;
using server_api.app.Database;

namespace server_api.app.Models
{
	public class User : Model
	{
		public int id;
		public string name;
		public string photo;

		public User(DB db) : base(db)
		{
		}

		public void Create()
		{
			DBParams parameters = new DBParams();
			parameters.Bind("@name", this.name)
						.Bind("@photo", this.photo);

			DB.Insert("INSERT INTO users (name, photo) VALUES (@name, @photo)", parameters);
		}

		public static List<User> All(DB db)
		{
			List<User> users = MultipleFromReader(db, db.Select("SELECT * FROM users;"));
			return users;
		}

		public override void FillFromDataRecord(IDataRecord row)
		{
			// A NULL name or photo becomes an empty string through ToString, while id must parse
			// as an integer.
			this.id = int.Parse(row["id"].ToString());
			this.name = row["name"].ToString();
			this.photo = row["photo"].ToString();
		}

		public static List<User> MultipleFromReader(DB db, IEnumerable<IDataRecord> rows)
		{
			List<User> users = new List<User>();
			foreach(IDataRecord row in rows)
			{
				User user = new User(db);
				user.FillFromDataRecord(row);
				users.Add(user);
			}
			return users;
		}
	}
}
