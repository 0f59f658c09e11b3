/*
 * Contract for objects that can load their fields from one database row.
 */
using System.Data;

namespace server_api.app.Models
{
	public interface IModel
	{
		void FillFromDataRecord(IDataRecord row);
	}
}
