/*
 * Holds one customer's account balance split into age buckets (over 90, 61 to 90, 31 to 60, 1 to
 * 30 days and current), plus a total and the last payment date, as a change-tracked entity. Each
 * property setter compares the new value with the stored one and raises the inherited dirty flag
 * only on a real change. Callers can therefore tell whether anything was edited since
 * construction.
 */
using System;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.BusinessEntities;
using TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo
{
	public class CustomerAccountBalanceAged : BaseEntity
	{	
		#region Fields

		private int id;
		private decimal balanceOver90;
		private decimal balance61To90;
		private decimal balance31To60;
		private decimal balance1To30;
		private decimal balanceCurrent;
		private decimal totalBalance;
		private DateTime lastPaymentDate = System.DateTime.MinValue;

		#endregion // Fields

		#region Default and constructors

		/// <summary>
		/// Zeroes every amount and then calls the inherited SetDefaults. IsDirty is cleared last,
		/// so the object starts clean whatever SetDefaults touches.
		/// </summary>
		public CustomerAccountBalanceAged()
		{
			this.id = 0;
			this.balanceOver90 = (decimal)0;
			this.balance61To90 = (decimal)0;
			this.balance31To60 = (decimal)0;
			this.balance1To30 = (decimal)0;
			this.balanceCurrent = (decimal)0;
			this.totalBalance = (decimal)0;
			this.lastPaymentDate = System.DateTime.MinValue;			
			this.SetDefaults();
			this.IsDirty = false;	// important: only set to true after property assignment
		}
	
		#endregion // Default and constructors

		#region Properties
		public int ID
		{
			get { return this.id; }
			set 
			{
				if (this.id != value)
				{
					this.id = value;
					this.IsDirty = true;
				}
			}
		}
		
		public decimal BalanceOver90
		{
			get { return this.balanceOver90; }
			set 
			{
				if (this.balanceOver90 != value)
				{
					this.balanceOver90 = value;
					this.IsDirty = true;
				}
			}
		}
		
		public decimal Balance61To90
		{
			get { return this.balance61To90; }
			set 
			{
				if (this.balance61To90 != value)
				{
					this.balance61To90 = value;
					this.IsDirty = true;
				}
			}
		}
		
		public decimal Balance31To60
		{
			get { return this.balance31To60; }
			set 
			{
				if (this.balance31To60 != value)
				{
					this.balance31To60 = value;
					this.IsDirty = true;
				}
			}
		}
		
		public decimal Balance1To30
		{
			get { return this.balance1To30; }
			set 
			{
				if (this.balance1To30 != value)
				{
					this.balance1To30 = value;
					this.IsDirty = true;
				}
			}
		}
		
		public decimal BalanceCurrent
		{
			get { return this.balanceCurrent; }
			set 
			{
				if (this.balanceCurrent != value)
				{
					this.balanceCurrent = value;
					this.IsDirty = true;
				}
			}
		}
		
		/// <summary>
		/// Stored on its own. Setting the bucket properties never recomputes it, and nothing here
		/// checks that it matches their sum.
		/// </summary>
		public decimal TotalBalance
		{
			get { return this.totalBalance; }
			set 
			{
				if (this.totalBalance != value)
				{
					this.totalBalance = value;
					this.IsDirty = true;
				}
			}
		}
		
		/// <summary>
		/// Defaults to DateTime.MinValue, both at the field and in the constructor. The setter uses
		/// DateTime equality, so assigning the same instant again leaves the entity clean.
		/// </summary>
		public DateTime LastPaymentDate
		{
			get { return this.lastPaymentDate; }
			set 
			{
				if (this.lastPaymentDate != value)
				{
					this.lastPaymentDate = value;
					this.IsDirty = true;
				}
			}
		}
				
		#endregion // Properties

		#region Base overrides

		/// <summary>
		/// This entity holds no child entities, so its dirty state is exactly the base flag.
		/// CustomerPaymentEntry's override, by contrast, also checks its Invoice.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				return base.IsDirty;
			}
		}

		#endregion
	}
}
