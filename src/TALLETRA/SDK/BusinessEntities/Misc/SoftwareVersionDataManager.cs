/*
 * Reads the SoftwareVersionHistory record with the highest ID and returns it marked clean. One
 * connection serves both the MAX query and the record read.
 */
using System.Data;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Misc {
	/// <summary>
	/// Summary description for SoftwareVersionDataManager.
	/// </summary>
	internal class SoftwareVersionDataManager : BaseDataManager {

		#region Read Methods

		public SoftwareVersionHistory ReadLastSoftwareVersionHistory() {
			using (ConnectionWrapper connection = Sql.GetConnection()) {
				int id = 0;
				string sql = "SELECT CONVERT(int, MAX(ID)) AS ID FROM SoftwareVersionHistory ";
				CommandWrapper command = Sql.CreateCommand(sql, connection);
				DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
				// If the query does not return exactly one row, id stays 0 and that value is still
				// passed to the record read.
				if (ArgumentValidation.CheckNull(table, "table") && table.Rows.Count == 1) {
					id = Sql.ReadInt(table.Rows[0], Schema.SoftwareVersionHistory.ID);
				}

				SoftwareVersionHistory record = SoftwareVersionHistoryPersistence.Read(connection, id);
				record.IsDirty = false;
				return record;
			}
		}

		#endregion
	}
}
