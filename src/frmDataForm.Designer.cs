using System.ComponentModel;
using System.Windows.Forms;

namespace Data_Archiver
{
	partial class frmDataForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cbAll = new System.Windows.Forms.CheckBox();
			this.cbBackEndSales = new System.Windows.Forms.CheckBox();
			this.cbPOSSales = new System.Windows.Forms.CheckBox();
			this.cbPurchases = new System.Windows.Forms.CheckBox();
			this.cbStockTransfer = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// cbAll
			// 
			this.cbAll.AutoSize = true;
			this.cbAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbAll.Location = new System.Drawing.Point(20, 15);
			this.cbAll.Name = "cbAll";
			this.cbAll.Size = new System.Drawing.Size(100, 17);
			this.cbAll.TabIndex = 0;
			this.cbAll.Text = "All";
			this.cbAll.UseVisualStyleBackColor = true;
			this.cbAll.CheckedChanged += new System.EventHandler(this.cbAll_CheckedChanged);
			// 
			// cbBackEndSales
			// 
			this.cbBackEndSales.AutoSize = true;
			this.cbBackEndSales.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbBackEndSales.Location = new System.Drawing.Point(40, 40);
			this.cbBackEndSales.Name = "cbBackEndSales";
			this.cbBackEndSales.Size = new System.Drawing.Size(100, 17);
			this.cbBackEndSales.TabIndex = 1;
			this.cbBackEndSales.Text = "Backend Sales";
			this.cbBackEndSales.UseVisualStyleBackColor = true;
			// 
			// cbPOSSales
			// 
			this.cbPOSSales.AutoSize = true;
			this.cbPOSSales.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbPOSSales.Location = new System.Drawing.Point(40, 65);
			this.cbPOSSales.Name = "cbPOSSales";
			this.cbPOSSales.Size = new System.Drawing.Size(100, 17);
			this.cbPOSSales.TabIndex = 2;
			this.cbPOSSales.Text = "POS Sales";
			this.cbPOSSales.UseVisualStyleBackColor = true;
			// 
			// cbPurchases
			// 
			this.cbPurchases.AutoSize = true;
			this.cbPurchases.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbPurchases.Location = new System.Drawing.Point(40, 90);
			this.cbPurchases.Name = "cbPurchases";
			this.cbPurchases.Size = new System.Drawing.Size(100, 17);
			this.cbPurchases.TabIndex = 3;
			this.cbPurchases.Text = "Purchases";
			this.cbPurchases.UseVisualStyleBackColor = true;
			// 
			// cbStockTransfer
			// 
			this.cbStockTransfer.AutoSize = true;
			this.cbStockTransfer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbStockTransfer.Location = new System.Drawing.Point(40, 115);
			this.cbStockTransfer.Name = "cbStockTransfer";
			this.cbStockTransfer.Size = new System.Drawing.Size(100, 17);
			this.cbStockTransfer.TabIndex = 4;
			this.cbStockTransfer.Text = "Stock Transfer";
			this.cbStockTransfer.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnOK.Location = new System.Drawing.Point(70, 145);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 23);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// frmDataForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(220, 180);
			this.Controls.Add(this.cbAll);
			this.Controls.Add(this.cbBackEndSales);
			this.Controls.Add(this.cbPOSSales);
			this.Controls.Add(this.cbPurchases);
			this.Controls.Add(this.cbStockTransfer);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDataForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Data";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private CheckBox cbAll;
		private CheckBox cbBackEndSales;
		private CheckBox cbPOSSales;
		private CheckBox cbPurchases;
		private CheckBox cbStockTransfer;
		private Button btnOK;
	}
}
