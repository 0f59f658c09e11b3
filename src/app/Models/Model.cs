/*
 * Base for row models: keeps the DB handle that Create methods use and requires a row-filling
 * method.
 */
using System.Data;
using server_api.app.Database;

namespace server_api.app.Models
{
	public abstract class Model: IModel
	{
		protected DB DB;
		public abstract void FillFromDataRecord(IDataRecord row);

		protected Model(DB db)
		{
			DB = db;
		}
	}
}
