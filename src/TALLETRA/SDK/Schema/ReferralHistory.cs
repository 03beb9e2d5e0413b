using System;
using System.Data;
using TORSATRA.Framework;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
	/// <summary>
	/// Defines the table schema information for ReferralHistory
	/// </summary>
	internal static class ReferralHistory
	{
		
		/// <summary>
		/// Defines the name of the database table
		/// </summary>
		public const string DatabaseTableName = "ReferralHistory";
 
		/// <summary>
		/// Defines the ReferralHistory.ID field
		/// </summary>
		public readonly static Field ID = new Field("ReferralHistory", "ID", SqlDbType.Int, typeof(int), false, false, true);
		 
		/// <summary>
		/// Defines the ReferralHistory.ReferralType_DefID field
		/// </summary>
		public readonly static Field ReferralType_DefID = new Field("ReferralHistory", "ReferralType_DefID", SqlDbType.Int, typeof(int), false, true, false);
		 
		/// <summary>
		/// Defines the ReferralHistory.CustomerID field
		/// </summary>
		public readonly static Field CustomerID = new Field("ReferralHistory", "CustomerID", SqlDbType.Int, typeof(int), false, true, false);
		 
		/// <summary>
		/// Defines the ReferralHistory.ReferringCustomerID field
		/// </summary>
		public readonly static Field ReferringCustomerID = new Field("ReferralHistory", "ReferringCustomerID", SqlDbType.Int, typeof(int), true, true, false);
		 
		/// <summary>
		/// Defines the ReferralHistory.ReferralContactID field
		/// </summary>
		public readonly static Field ReferralContactID = new Field("ReferralHistory", "ReferralContactID", SqlDbType.Int, typeof(int), true, true, false);
		 
		/// <summary>
		/// Defines the ReferralHistory.IsReferredOut field
		/// </summary>
		public readonly static Field IsReferredOut = new Field("ReferralHistory", "IsReferredOut", SqlDbType.Bit, typeof(bool), false, false, false);
		 
		/// <summary>
		/// Defines the ReferralHistory.ReferralDate field
		/// </summary>
		public readonly static Field ReferralDate = new Field("ReferralHistory", "ReferralDate", SqlDbType.DateTime, typeof(DateTime), false, false, false);
		 
		/// <summary>
		/// Defines the ReferralHistory.Notes field
		/// </summary>
		public readonly static Field Notes = new Field("ReferralHistory", "Notes", SqlDbType.NVarChar, typeof(string), int.MaxValue, true, false, false);
		 
		/// <summary>
		/// Defines the ReferralHistory.DateCreated field
		/// </summary>
		public readonly static Field DateCreated = new Field("ReferralHistory", "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
		 
		/// <summary>
		/// Defines the ReferralHistory.LastUpdated field
		/// </summary>
		public readonly static Field LastUpdated = new Field("ReferralHistory", "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
		 
		/// <summary>
		/// Defines the ReferralHistory.DBRowVersion field
		/// </summary>
		public readonly static Field DBRowVersion = new Field("ReferralHistory", "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
		 
	}
}
