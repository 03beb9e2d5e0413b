namespace TORSATRA.TALLETRA.SDK.Schema.View {
	// database view for holding the financial summary of orders and payments for each invoice.

	using System;
	using System.Data;
    using TORSATRA.Framework.Schema;

	/// <summary>
	/// Column definitions for the InvoiceBalance view. The three amount columns are money values
	/// read as Decimal and can be null.
	/// </summary>
	internal static class InvoiceBalance {

		//view name constant
		public const string DatabaseViewName = "InvoiceBalance";

		//field constants

		public static readonly Field ID =
			new Field(DatabaseViewName, "ID", SqlDbType.Int, typeof(int), false, false, false);
			
		public static readonly Field TotalAmount = 
			new Field(DatabaseViewName, "TotalAmount", SqlDbType.Money, typeof(Decimal), true, false, false);
			
		public static readonly Field AmountPaid = 
			new Field(DatabaseViewName, "AmountPaid", SqlDbType.Money, typeof(Decimal), true, false, false);
			
		public static readonly Field Balance = 
			new Field(DatabaseViewName, "Balance", SqlDbType.Money, typeof(Decimal), true, false, false);
	}
}
