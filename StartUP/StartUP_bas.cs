/*
 * Installs a staged update if one is present, then launches the main program, showing progress on
 * one shared status form. When F4U.new sits beside this executable, Main deletes F4U.old, copies
 * F4U.exe to F4U.old, deletes F4U.exe once it is backed up, and copies F4U.new into its place, in
 * that order. Each step and the final launch is retried up to 15 times, one second apart. A step
 * that keeps failing is passed over, and the run goes on to the next step.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic.FileIO;
using StartUP.My.Resources;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace StartUP
{
	[StandardModule]
	internal sealed class StartUP_bas
	{
		public static void Main(string[] args)
		{
			StartUP_bas.Display_Messaggio("Attesa");
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string folder = executingAssembly.ManifestModule.FullyQualifiedName;
			// Cuts the 11 characters of "StartUP.exe" off the full path, so "C:\App\StartUP.exe"
			// becomes "C:\App\" and file names can be appended to it directly.
			folder = Strings.Left(folder, checked(Strings.Len(folder) - Strings.Len("StartUP.exe")));
			Thread.Sleep(3000);
			bool newVersionExists = File.Exists(folder + "F4U.new");
			if (newVersionExists)
			{
				Application.DoEvents();
				int attempt = 1;
				bool backedUp = false;
				while (true)
				{
					checked
					{
						if (attempt > 15)
						{
							break;
						}
						try
						{
							StartUP_bas.Display_Messaggio("delete old (" + attempt.ToString() + ")");
							// File.Delete ignores a missing F4U.old, so this step normally passes
							// at once and clears the way for the non-overwriting copy below.
							File.Delete(folder + "F4U.old");
							break;
						}
						catch (Exception ex)
						{
							ProjectData.SetProjectError(ex);
							StartUP_bas.Display_Errore(ex.Message);
							ProjectData.ClearProjectError();
						}
						Thread.Sleep(1000);
						attempt++;
					}
				}
				attempt = 1;
				while (true)
				{
					checked
					{
						if (attempt > 15)
						{
							break;
						}
						try
						{
							StartUP_bas.Display_Messaggio("exe -> old (" + attempt.ToString() + ")");
							File.Copy(folder + "F4U.exe", folder + "F4U.old");
							// backedUp records that F4U.exe was saved, and the later steps use it
							// to choose between delete-then-copy and overwrite-in-place.
							backedUp = true;
							break;
						}
						catch (Exception ex)
						{
							ProjectData.SetProjectError(ex);
							StartUP_bas.Display_Errore(ex.Message);
							ProjectData.ClearProjectError();
						}
						Thread.Sleep(1000);
						attempt++;
					}
				}
				attempt = 1;
				while (true)
				{
					checked
					{
						if (attempt > 15)
						{
							break;
						}
						try
						{
							// Without a backup the current exe is kept, and the new file is copied over it.
							if (!backedUp && File.Exists(folder + "F4U.exe"))
							{
								break;
							}
							StartUP_bas.Display_Messaggio("delete exe (" + attempt.ToString() + ")");
							File.Delete(folder + "F4U.exe");
							break;
						}
						catch (Exception ex)
						{
							ProjectData.SetProjectError(ex);
							StartUP_bas.Display_Errore(ex.Message);
							ProjectData.ClearProjectError();
						}
						Thread.Sleep(1000);
						attempt++;
					}
				}
				attempt = 1;
				StartUP_bas.Display_Errore("");
				while (true)
				{
					checked
					{
						if (attempt > 15)
						{
							break;
						}
						try
						{
							StartUP_bas.Display_Messaggio("new -> exe (" + attempt.ToString() + ")");
							// After a backup, F4U.exe has already been deleted, so overwrite stays
							// false. Without a backup it is true, and the new file replaces the
							// kept exe.
							File.Copy(folder + "F4U.new", folder + "F4U.exe", !backedUp);
							break;
						}
						catch (Exception ex)
						{
							ProjectData.SetProjectError(ex);
							StartUP_bas.Display_Errore(ex.Message);
							ProjectData.ClearProjectError();
						}
						Thread.Sleep(1000);
						attempt++;
					}
				}
			}
			int startAttempt = 1;
			StartUP_bas.Display_Errore("");
			while (true)
			{
				checked
				{
					if (startAttempt > 15)
					{
						break;
					}
					try
					{
						StartUP_bas.Display_Messaggio("Start (" + startAttempt.ToString() + ")");
						Process.Start(folder + "FriendsForYou.exe", "/run");
						break;
					}
					catch (Exception ex)
					{
						ProjectData.SetProjectError(ex);
						StartUP_bas.Display_Errore(folder + " - " + ex.Message);
						ProjectData.ClearProjectError();
					}
					Thread.Sleep(1000);
					startAttempt++;
				}
			}
			StartUP_bas.Display_Messaggio("");
			Application.Exit();
			StartUP_bas.my_msg_frm.Close();
		}

		public static void Display_Messaggio(string msg)
		{
			// An empty message hides the form instead, and any error raised while hiding is
			// swallowed.
			if (Operators.CompareString(msg, "", false) == 0)
			{
				try
				{
					StartUP_bas.my_msg_frm.Hide();
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					ProjectData.ClearProjectError();
				}
				return;
			}
			// Drops the first-attempt marker, so "delete old (1)" shows as "delete old " while
			// later tries keep their count.
			msg = Strings.Replace(msg, "(1)", "", 1, -1, CompareMethod.Binary);
			StartUP_bas.my_msg_frm.Label1.Text = msg;
			StartUP_bas.my_msg_frm.Show();
			// No message loop runs in Main, so DoEvents and Refresh are what get the new text
			// painted.
			Application.DoEvents();
			StartUP_bas.my_msg_frm.Refresh();
		}

		public static void Display_Errore(string msg)
		{
			// An empty message only clears Label2 and leaves the form's visibility unchanged.
			if (Operators.CompareString(msg, "", false) == 0)
			{
				try
				{
					StartUP_bas.my_msg_frm.Label2.Text = "";
					return;
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					ProjectData.ClearProjectError();
					return;
				}
			}
			StartUP_bas.my_msg_frm.Label2.Text = msg;
			StartUP_bas.my_msg_frm.Show();
			Application.DoEvents();
			StartUP_bas.my_msg_frm.Refresh();
		}

		public static void centra(Form f)
		{
			checked
			{
				// Centres the form within the primary screen's working area. A 400-pixel-wide form
				// on a 1920-wide area gets Left = 760.
				f.Left = (int)Math.Round((double)(Screen.PrimaryScreen.WorkingArea.Width - f.Width) / 2.0);
				f.Top = (int)Math.Round((double)(Screen.PrimaryScreen.WorkingArea.Height - f.Height) / 2.0);
			}
		}

		public static string Global_Passaggio_Dati;

		/// <summary>
		/// One form instance is created when the class is first used, and Main and both display
		/// methods share it.
		/// </summary>
		private static msg_frm my_msg_frm = new msg_frm();
	}
}
