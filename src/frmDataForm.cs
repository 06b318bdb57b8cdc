using System;
using System.Windows.Forms;

namespace Data_Archiver
{
	public partial class frmDataForm : Form
	{
		public bool _cbAll;

		public bool _cbBackEndSales;

		public bool _cbPOSSales;

		public bool _cbPurchases;

		public bool _cbStockTransfer;

		/// <summary>
		/// The boxes start as passed in. The fields keep those values unless OK is pressed.
		/// </summary>
		public frmDataForm(bool all, bool backEndSales, bool posSales, bool purchases, bool stockTransfer)
		{
			this.InitializeComponent();
			this._cbAll = all;
			this._cbBackEndSales = backEndSales;
			this._cbPOSSales = posSales;
			this._cbPurchases = purchases;
			this._cbStockTransfer = stockTransfer;
			this.cbBackEndSales.Checked = backEndSales;
			this.cbPOSSales.Checked = posSales;
			this.cbPurchases.Checked = purchases;
			this.cbStockTransfer.Checked = stockTransfer;
			this.cbAll.Checked = all;
		}

		/// <summary>
		/// Ticking All ticks the other four; clearing it clears them.
		/// </summary>
		private void cbAll_CheckedChanged(object sender, EventArgs e)
		{
			this.cbBackEndSales.Checked = this.cbAll.Checked;
			this.cbPOSSales.Checked = this.cbAll.Checked;
			this.cbPurchases.Checked = this.cbAll.Checked;
			this.cbStockTransfer.Checked = this.cbAll.Checked;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			this._cbAll = this.cbAll.Checked;
			this._cbBackEndSales = this.cbBackEndSales.Checked;
			this._cbPOSSales = this.cbPOSSales.Checked;
			this._cbPurchases = this.cbPurchases.Checked;
			this._cbStockTransfer = this.cbStockTransfer.Checked;
			this.Close();
		}
	}
}
