using System;
using System.Windows.Forms;

namespace Data_Archiver
{
	public partial class frmMessageForm : Form
	{
		/// <summary>
		/// True only when OK was pressed.
		/// </summary>
		public bool _proceed;

		private int secondsLeft;

		/// <summary>
		/// Type 0 shows OK alone, type 1 shows OK and Cancel. With seconds above 0 the form counts
		/// down and closes by itself at 0; with 0 it waits for a button.
		/// </summary>
		public frmMessageForm(int type, string message, int seconds)
		{
			this.InitializeComponent();
			this.lbMessage.Text = message;
			if (type == 0)
			{
				this.btnCancel.Visible = false;
				this.btnOK.Left = (this.ClientSize.Width - this.btnOK.Width) / 2;
			}
			this.secondsLeft = seconds;
			if (seconds > 0)
			{
				this.ShowCountdown();
				this.tmrCountdown.Start();
			}
		}

		private void ShowCountdown()
		{
			this.lbCountdown.Text = "Closing in " + this.secondsLeft.ToString() + " second(s)";
		}

		private void tmrCountdown_Tick(object sender, EventArgs e)
		{
			this.secondsLeft--;
			this.ShowCountdown();
			if (this.secondsLeft <= 0)
			{
				this.tmrCountdown.Stop();
				this.Close();
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			this._proceed = true;
			this.tmrCountdown.Stop();
			this.Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this._proceed = false;
			this.tmrCountdown.Stop();
			this.Close();
		}
	}
}
