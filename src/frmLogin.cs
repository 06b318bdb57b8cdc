using Data_Archiver.Helpers;
using Data_Archiver.Services;
using MySql.Data.MySqlClient;
using System;
using System.Windows.Forms;

namespace Data_Archiver
{
	public partial class frmLogin : Form
	{
		/// <summary>
		/// True once a MySQL account of the server in the settings has been accepted.
		/// </summary>
		public bool isAdmin { get; set; }

		public string UserName { get; set; }

		public frmLogin()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Opens a connection to the server with the typed account. On success the account
		/// becomes the one every query and the backup use, and the dialog closes; otherwise a
		/// message is shown and the dialog stays.
		/// </summary>
		private void btnLogin_Click(object sender, EventArgs e)
		{
			if (this.tbUserName.Text.Trim() == "")
			{
				MessageBox.Show("Please enter a user name.");
				return;
			}
			try
			{
				using (MySqlConnection connection = new MySqlConnection(new MySqlConnectionStringBuilder
				{
					Server = MySQL._server,
					Port = Convert.ToUInt32(MySQL._sqlport),
					UserID = this.tbUserName.Text.Trim(),
					Password = this.tbPassword.Text
				}.ConnectionString))
				{
					connection.Open();
				}
			}
			catch (Exception ex)
			{
				Logger.LOG_PRINT("Login failed for [" + this.tbUserName.Text.Trim() + "]: " + ex.Message);
				MessageBox.Show("Unable to log in: " + ex.Message);
				return;
			}
			MySQL._userid = this.tbUserName.Text.Trim();
			MySQL._password = this.tbPassword.Text;
			this.UserName = this.tbUserName.Text.Trim();
			this.isAdmin = true;
			this.Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}
	}
}
