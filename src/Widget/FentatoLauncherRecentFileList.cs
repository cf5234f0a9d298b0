/*
 * Hosts the recent-file list in the Hnc widget system and manages the impl's lifetime. GetImpl
 * builds the impl on first use and subscribes to its events, so every member, getters included,
 * works through that one instance. Calls that add, clear or select items set IsEventLock around
 * the change, and the handlers check it, so impl events fired during those calls are not passed
 * on. Dispose unsubscribes the handlers and then disposes the impl.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Hnc.Controls.Native;
using Hnc.Controls.Widgets;
using Hnc.Foundation.Interface;
using Fentato.Controls.ViewModel;
using Image = Hnc.Controls.Image;

namespace Fentato.Controls.Widget
{
	/// <summary>
	/// Widget wrapper around a lazily created FentatoLauncherRecentFileListImpl. It forwards
	/// properties and calls to the impl, and re-raises the impl's events with this widget as the
	/// sender.
	/// </summary>
	public class FentatoLauncherRecentFileList : Hnc.Controls.Widgets.Widget
	{
		public FentatoLauncherRecentFileList(Hnc.Controls.Engine engine) : base(engine) { }

		/// <summary>
		/// Handlers are removed before the impl is disposed, so nothing it raises while disposing
		/// reaches this widget's subscribers. m_Impl is null afterwards, so a later forwarding call
		/// would build a new impl through GetImpl.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposed == true) return;
			if (disposing == true)
			{
				UnregisterEvent();

				if (m_Impl != null)
				{
					m_Impl.Dispose();
					m_Impl = null;
				}
			}
			disposed = true;
		}

		private void UnregisterEvent()
		{
			if (m_Impl != null)
			{
				m_Impl.Commanding -= Impl_Commanding;
				m_Impl.ItemDoubleClick -= Impl_ItemDoubleClick;
				m_Impl.ItemMouseLeftButtonUp -= Impl_ItemMouseLeftButtonUp;
				m_Impl.ItemKeyDown -= Impl_ItemKeyDown;
				m_Impl.CheckStateChanged -= Impl_CheckStateChanged;
				m_Impl.FiexdStateChanged -= Impl_FiexdStateChanged;
			}
		}

		/// <summary>
		/// Always returns null: no child views are exposed through this widget.
		/// </summary>
		public override IHncView Find(string id, bool descendant)
		{
			return null;
		}

		/// <summary>
		/// Skips the update unless the widget is shown and has an Updater.
		/// </summary>
		public override void Update(int flag)
		{
			if (Visibility != AttrType.Visibility.Show) return;
			if (Updater == null) return;
			Updater.Update(this, flag);
		}

		public override FrameworkElement GetNativeImpl()
		{
			return GetImpl();
		}

		/// <summary>
		/// Focuses the list and calls SelectAll on it before the base mnemonic handling runs.
		/// </summary>
		public override Hnc.Controls.Manager.IMnemonicContainer DoMnemonic()
		{
			this.GetImpl().Focus();
			this.GetImpl().SelectAll();
			return base.DoMnemonic();
		}

		#region Event
		public event EventHandler Commanding;
		public event ItemEventHandler<int> CheckStateChanged;
		public event ItemEventHandler<int> FiexdStateChanged;
		public event MouseButtonEventHandler ItemDoubleClick;
		public event MouseButtonEventHandler ItemMouseLeftButtonUp;
		public event KeyEventHandler KeyDown;

		private void Impl_CheckStateChanged(object sender, ItemEventArgs<int> itemIndex)
		{
			if (IsEventLock == false)
			{
				if (CheckStateChanged != null) CheckStateChanged(this, itemIndex);
			}
		}

		private void Impl_FiexdStateChanged(object sender, ItemEventArgs<int> itemIndex)
		{
			if (IsEventLock == false)
			{
				if (FiexdStateChanged != null) FiexdStateChanged(this, itemIndex);
			}
		}

		private void Impl_Commanding(object sender, EventArgs re)
		{
			if (IsEventLock == false)
			{
				if (Commanding != null) Commanding(this, re);
			}
		}

		private void Impl_ItemDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (ItemDoubleClick != null && IsEventLock == false)
			{
				ItemDoubleClick(this, e);
			}
		}

		/// <summary>
		/// Commanding is suppressed while IsEventLock is set, but ItemMouseLeftButtonUp is raised
		/// regardless of the lock.
		/// </summary>
		private void Impl_ItemMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (IsEventLock == false)
			{
				if (Commanding != null) Commanding(this, e);
			}

			if (ItemMouseLeftButtonUp != null) ItemMouseLeftButtonUp(this, e);
		}

		private void Impl_ItemKeyDown(object sender, KeyEventArgs e)
		{
			if (KeyDown != null && IsEventLock == false)
			{
				KeyDown(this, e);
			}
		}
		#endregion

		/// <summary>
		/// Each of these properties forwards to the impl; reading one creates the impl if it does
		/// not exist yet.
		/// </summary>
		public Image FixedUncheckedImage
		{
			get { return GetImpl().FixedUncheckedImage; }
			set { GetImpl().FixedUncheckedImage = value; }
		}

		public Image FixedCheckedImage
		{
			get { return GetImpl().FixedCheckedImage; }
			set { GetImpl().FixedCheckedImage = value; }
		}

		public Image FixedUncheckedHoverImage
		{
			get { return GetImpl().FixedUncheckedHoverImage; }
			set { GetImpl().FixedUncheckedHoverImage = value; }
		}

		public Image FixedCheckedHoverImage
		{
			get { return GetImpl().FixedCheckedHoverImage; }
			set { GetImpl().FixedCheckedHoverImage = value; }
		}

		public Image SelectCheckedImage
		{
			get { return GetImpl().SelectCheckedImage; }
			set { GetImpl().SelectCheckedImage = value; }
		}

		public Image NoListItemImage
		{
			get { return GetImpl().NoListItemImage; }
			set { GetImpl().NoListItemImage = value; }
		}

		public string NoListItemText
		{
			get { return GetImpl().NoListItemText; }
			set { GetImpl().NoListItemText = value; }
		}

		public int ListHeight
		{
			get { return GetImpl().ListHeight; }
			set { GetImpl().ListHeight = value; }
		}

		/// <summary>
		/// IsEventLock is true only while the impl call runs, so events it raises synchronously are
		/// not forwarded; afterwards the lock is set to false.
		/// </summary>
		public void Add(FentatoLauncherRecentFileData data)
		{
			IsEventLock = true;
			GetImpl().Add(data);
			IsEventLock = false;
		}

		public void PanelType(bool panelType)
		{
			GetImpl().PanelTemplateType = panelType;
		}

		/// <summary>
		/// Adds straight to the impl's Items collection instead of going through the impl's Add.
		/// </summary>
		public void AddItem(FentatoLauncherRecentFileData item)
		{
			IsEventLock = true;
			GetImpl().Items.Add(item);
			IsEventLock = false;
		}

		/// <summary>
		/// Setting the index under IsEventLock keeps the impl's resulting selection events from
		/// reaching this widget's subscribers.
		/// </summary>
		public int SelectedIndex
		{
			get { return GetImpl().SelectedIndex; }
			set
			{
				IsEventLock = true;
				GetImpl().SelectedIndex = value;
				IsEventLock = false;
			}
		}

		public FentatoLauncherRecentFileData GetItemAt(int index)
		{
			// The cast throws InvalidCastException if an item is not a FentatoLauncherRecentFileData.
			// An index out of range also throws.
			return (FentatoLauncherRecentFileData)GetImpl().Items.GetItemAt(index);
		}

		public FentatoLauncherRecentFileData GetItem(string filePath)
		{
			return GetImpl().GetItem(filePath);
		}

		public int GetCheckedItemCount()
		{
			return GetImpl().GetCheckedItemCount();
		}

		public void UpdateRecentFiles(List<Hnc.Controls.Manager.RecentFileData> recentFiles, bool updateFixed)
		{
			GetImpl().UpdateRecentFiles(recentFiles, updateFixed);
		}

		public void UpdateFixedState(List<Hnc.Controls.Manager.RecentFileData> recentFiles)
		{
			GetImpl().UpdateFixedState(recentFiles);
		}

		public void UpdateFixedState(Hnc.Controls.Manager.RecentFileData data)
		{
			GetImpl().UpdateFixedState(data);
		}

		public List<FentatoLauncherRecentFileData> GetCheckedItems()
		{
			return GetImpl().GetCheckedItems();
		}

		public void DeleteCheckedItems()
		{
			GetImpl().DeleteCheckedItems();
		}

		public void ChangeFiexdStateCheckedItems()
		{
			GetImpl().ChangeFiexdStateCheckedItems();
		}

		public int GetFiexdButtonState()
		{
			return GetImpl().GetFiexdButtonState();
		}

		public void Clear()
		{
			IsEventLock = true;
			GetImpl().Items.Clear();
			IsEventLock = false;
		}

		public int GetCount()
		{
			return GetImpl().Items.Count;
		}

		/// <summary>
		/// Creates the impl and subscribes its six events once; later calls return the same
		/// instance until Dispose clears it.
		/// </summary>
		private FentatoLauncherRecentFileListImpl GetImpl()
		{
			if (m_Impl == null)
			{
				m_Impl = new FentatoLauncherRecentFileListImpl();
				m_Impl.Commanding += Impl_Commanding;
				m_Impl.ItemDoubleClick += Impl_ItemDoubleClick;
				m_Impl.ItemMouseLeftButtonUp += Impl_ItemMouseLeftButtonUp;
				m_Impl.ItemKeyDown += Impl_ItemKeyDown;
				m_Impl.CheckStateChanged += Impl_CheckStateChanged;
				m_Impl.FiexdStateChanged += Impl_FiexdStateChanged;
			}
			return m_Impl;
		}

		/// <summary>
		/// Null until the first GetImpl call, and null again after Dispose.
		/// </summary>
		private FentatoLauncherRecentFileListImpl m_Impl;
		private bool disposed;
	}
}
