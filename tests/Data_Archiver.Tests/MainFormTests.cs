/*
 * Drives frmMainForm the way Program starts it, all on the test thread. WithMainForm installs a
 * Windows Forms synchronization context and starts a timer that answers the login and message
 * dialogs as they appear, and it disposes the form afterwards. Start fills the form's private
 * controls by reflection, presses Start, and pumps messages until Start is enabled again. The
 * tests check that a cancelled warning leaves no flag row and no suffixed password. They also
 * check that runs ending early close their flag, restore passwords and keep the trigger.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Data_Archiver.Tests
{
    /// <summary>
    /// Runs through the main form as Program starts it, its dialogs answered as a user answers
    /// them: the login as archiver, OK on every message, or Cancel on the warning.
    /// </summary>
    public class MainFormTests : PosTest
    {
        /// <summary>
        /// When cancelWarning is true, every message that shows Cancel is cancelled. All other
        /// messages get OK.
        /// </summary>
        private static void WithMainForm(bool cancelWarning, Action<frmMainForm> test)
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            // The form's background workers post their progress and completion through this
            // context, so those callbacks run on this thread when Start pumps messages. The
            // previous context is put back in finally.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var answerer = new System.Windows.Forms.Timer { Interval = 100 };
            answerer.Tick += (sender, e) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Logs in as the fixture's account, so the run uses the same account the tests
                    // do.
                    if (open is frmLogin)
                    {
                        Get<TextBox>(open, "tbUserName").Text = "archiver";
                        Get<TextBox>(open, "tbPassword").Text = "archiver";
                        Get<Button>(open, "btnLogin").PerformClick();
                    }
                    else if (open is frmMessageForm)
                    {
                        // The constructor hides Cancel for type 0 messages, so a plain notice is
                        // always answered with OK.
                        Get<Button>(open, cancelWarning && Get<Button>(open, "btnCancel").Visible ? "btnCancel" : "btnOK").PerformClick();
                    }
                }
            };
            answerer.Start();
            frmMainForm form = null;
            try
            {
                form = new frmMainForm();
                form.Show();
                test(form);
            }
            finally
            {
                // The answerer stops before disposal, so no tick reaches a disposed form.
                answerer.Stop();
                form?.Dispose();
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>
        /// Sets the form for a keep-as-is purge of the range and presses Start; returns once Start
        /// can be pressed again.
        /// </summary>
        private static void Start(frmMainForm form, string branch, string data, string path, bool skipBackup)
        {
            ComboBox schema = Get<ComboBox>(form, "cbSchema");
            // The schema and branch are chosen by exact display text, such as "10 - Main".
            schema.SelectedIndex = schema.FindStringExact(Schema);
            ComboBox branches = Get<ComboBox>(form, "cbBranch");
            branches.SelectedIndex = branches.FindStringExact(branch);
            Get<DateTimePicker>(form, "dtFrom").Value = From;
            Get<DateTimePicker>(form, "dtTo").Value = To;
            Get<TextBox>(form, "tbPath").Text = path;
            // Sets the public selection fields directly instead of through their checkboxes.
            form.posSales = data == "POS Sales";
            form.purchases = data == "Purchases";
            form.selectedDataList = new List<string> { data };
            // Checks keep-as-is and purge, the mode this helper runs.
            Get<RadioButton>(form, "rbKeepAsIs").Checked = true;
            Get<RadioButton>(form, "rbPurge").Checked = true;
            Get<CheckBox>(form, "cbSkipBackup").Checked = skipBackup;
            Button start = Get<Button>(form, "btnStart");
            start.PerformClick();
            // Start stays disabled while a run is going. The loop pumps for at most 60 seconds so
            // answerer ticks and worker callbacks can run.
            DateTime until = DateTime.Now.AddSeconds(60);
            while (!start.Enabled && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(start.Enabled, "the run did not end");
        }

        [Fact]
        public void CancellingTheWarningGivesTheFormBackUntouched()
        {
            WithMainForm(true, form =>
            {
                // Cancelling the warning must re-enable the inputs, create no archiveflag row and
                // leave branch 10's password unsuffixed.
                Start(form, "10 - Main", "POS Sales", Path.GetTempPath(), true);
                Assert.True(Get<TextBox>(form, "tbPath").Enabled);
                Assert.Equal("0", Values("SELECT COUNT(*) FROM archiveflag"));
                Assert.Equal("main10", Values("SELECT sqlpassword FROM branch WHERE wid = 10"));
            });
        }

        [Fact]
        public void RunsThatEndEarlyRestoreThePosSystemAndCloseTheirFlag()
        {
            // GetTempFileName creates a file, so a folder cannot be made at that path.
            string notAFolder = Path.GetTempFileName();
            // After any early end, no flag may stay open, branch 10's password is back and the
            // single trigger exists.
            Action restored = () =>
            {
                Assert.Equal("0", Values("SELECT COUNT(*) FROM archiveflag WHERE flag = 1"));
                Assert.Equal("main10", Values("SELECT sqlpassword FROM branch WHERE wid = 10"));
                Assert.Equal("1", Values("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TRIGGERS WHERE TRIGGER_SCHEMA = '" + Schema + "'"));
            };
            WithMainForm(false, form =>
            {
                // Branch 12 has no sales in the range.
                Start(form, "12 - South", "POS Sales", Path.GetTempPath(), true);
                restored();
                // Purchases alone: only POS sales are archived.
                Start(form, "10 - Main", "Purchases", Path.GetTempPath(), true);
                restored();
                // The backup folder cannot be made, so nothing is deleted.
                Start(form, "10 - Main", "POS Sales", notAFolder, false);
                restored();
                // All five fixture sales remain, so the failed backup stopped the run before
                // anything was deleted.
                Assert.Equal("5", Values("SELECT COUNT(*) FROM saleshead"));
                // Each of the three runs left its own flag row, each one closed.
                Assert.Equal("3", Values("SELECT COUNT(*) FROM archiveflag"));
            });
            // Removes the temporary file once the form is gone.
            File.Delete(notAFolder);
        }
    }
}
