/*
 * Business entity for an invoice's total, amount paid and balance, keyed by ID, using BaseEntity's
 * change tracking: each setter marks the entity dirty only on a real change. Balance is stored as
 * assigned and is not derived from the other two amounts. IsDirty simply returns the base flag
 * because no nested entities are held.
 */
using System;

using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo
{
	public class InvoiceBalance : BaseEntity
	{
		private int id = 0;
		private decimal totalAmount = 0;
		private decimal amountPaid = 0;
		private decimal balance = 0;

		public InvoiceBalance() : base()
		{
			this.id = 0;
			this.totalAmount = 0;
			this.amountPaid = 0;
			this.balance = 0;
			SetDefaults();
			IsDirty = false;
		}

		public Int32 ID
		{
			get { return this.id; }
			set
			{
				if (this.id != value)
				{
					this.id = value;
					IsDirty = true;
				}
			}
		}

		public decimal TotalAmount
		{
			get { return this.totalAmount; }
			set
			{
				if (this.totalAmount != value)
				{
					this.totalAmount = value;
					IsDirty = true;
				}
			}
		}

		public decimal AmountPaid
		{
			get { return this.amountPaid; }
			set
			{
				if (this.amountPaid != value)
				{
					this.amountPaid = value;
					IsDirty = true;
				}
			}
		}

		public decimal Balance
		{
			get { return this.balance; }
			set
			{
				if (this.balance != value)
				{
					this.balance = value;
					IsDirty = true;
				}
			}
		}

		public override bool IsDirty
		{
			get
			{
				return base.IsDirty;
			}
		}
	}
}
