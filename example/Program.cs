/*
 * Builds the recent-file list widget, adds three entries, then passes a matching RecentFileData
 * list with one entry pinned to UpdateRecentFiles. Afterwards it prints each widget event to the
 * console, hosts the widget's native element in a WPF window and disposes the widget once that
 * window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Hnc.Controls;
using Hnc.Controls.Manager;
using Fentato.Controls.ViewModel;
using Fentato.Controls.Widget;

namespace Example
{
	/// <summary>
	/// Plays the host: fills the recent-file list, pins one entry, prints the widget's events and
	/// shows the list in a window.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// WPF needs a single-threaded apartment to create its windows and controls.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			FentatoLauncherRecentFileList list = new FentatoLauncherRecentFileList(new Engine());
			list.NoListItemText = "No recent files";

			string[] paths = { @"C:\docs\report.pdf", @"C:\docs\notes.pdf", @"C:\docs\slides.pdf" };
			List<RecentFileData> recentFiles = new List<RecentFileData>();
			for (int i = 0; i < paths.Length; i++)
			{
				list.Add(new FentatoLauncherRecentFileData(paths[i], false, false, i));
				// IsFixed is true only for the third path (i == 2), so slides.pdf is the pinned
				// entry.
				recentFiles.Add(new RecentFileData { PathName = paths[i], IsFixed = i == 2 });
			}
			list.UpdateRecentFiles(recentFiles, true);

			// The handler reads SelectedIndex from the list itself, not from the event arguments.
			list.Commanding += (sender, e) => Console.WriteLine("Commanding: selected " + list.SelectedIndex);
			list.CheckStateChanged += (sender, e) => Console.WriteLine("CheckStateChanged: item " + e.Item);
			list.FiexdStateChanged += (sender, e) => Console.WriteLine("FiexdStateChanged: item " + e.Item);
			list.ItemDoubleClick += (sender, e) => Console.WriteLine("ItemDoubleClick");
			list.ItemMouseLeftButtonUp += (sender, e) => Console.WriteLine("ItemMouseLeftButtonUp");
			list.KeyDown += (sender, e) => Console.WriteLine("KeyDown: " + e.Key);

			Window window = new Window { Title = "Recent files", Width = 480, Height = 360, Content = list.GetNativeImpl() };
			// Run blocks until the window closes, so Dispose on the next line runs after the UI is
			// gone.
			new Application().Run(window);
			list.Dispose();
		}
	}
}
