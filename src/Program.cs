using System;
using System.Windows.Forms;

namespace Data_Archiver
{
	internal static class Program
	{
		/// <summary>
		/// The main entry point for the application. The main form logs in from its constructor and
		/// closes itself when the login is refused or cancelled, or the database cannot be reached;
		/// a closed form is not run.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			Costura.AssemblyLoader.Attach();
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			frmMainForm frmMainForm = new frmMainForm();
			if (!frmMainForm.IsDisposed)
			{
				Application.Run(frmMainForm);
			}
		}
	}
}
