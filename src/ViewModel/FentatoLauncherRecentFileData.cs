/*
 * Represents one recent-file entry in a launcher list as a ListBoxItem that carries its own
 * display data. The constructor splits a path into name and directory. Bound values live in
 * dependency properties registered once in the static constructor, and several setters also raise
 * INotifyPropertyChanged. The two image properties take a reference on each new image and dispose
 * the old one, and Dispose releases both after raising Disposing. Mouse overrides keep IsPressed
 * in step with the left button, and a size change recomputes the width left for text.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Hnc.Base.Type;
using Hnc.Controls.Widgets;
using Fentato.Controls.Widget;
using Image = Hnc.Controls.Image;

namespace Fentato.Controls.ViewModel
{
	public class FentatoLauncherRecentFileData : ListBoxItem, IDisposable, INotifyPropertyChanged
	{
		#region member variable
		/// <summary>
		/// Plain flag with no change notification; it keeps the constructor's value unless
		/// IsNetffice is assigned.
		/// </summary>
		private bool isNetffice;
		private bool isFiexd;
		private bool isChecked;
		/// <summary>
		/// Set by the first Dispose call so that later calls return at once.
		/// </summary>
		private bool disposed;

		/// <summary>
		/// Each of these is assigned in the static constructor, which gives the bool ones a default
		/// of false, the double ones 0, and the string and Image ones null.
		/// </summary>
		public static readonly DependencyProperty IsLastItemProperty;
		public static readonly DependencyProperty TextMaxWidthProperty;
		public static readonly DependencyProperty FileNameProperty;
		public static readonly DependencyProperty FilePathProperty;
		public static readonly DependencyProperty FileDirectoryProperty;
		public static readonly DependencyProperty FilePreviewImageProperty;
		public static readonly DependencyProperty FilePreviewImageWidthProperty;
		public static readonly DependencyProperty FilePreviewImageHeightProperty;
		public static readonly DependencyProperty FilePreviewBorderWidthProperty;
		public static readonly DependencyProperty FilePreviewBorderHeightProperty;
		public static readonly DependencyProperty PdfIconImageProperty;
		public static readonly DependencyProperty PdfIconImageWidthProperty;
		public static readonly DependencyProperty PdfIconImageHeightProperty;
		public static readonly DependencyProperty IsPressedProperty;
		#endregion

		#region property
		public bool IsNetffice
		{
			get { return isNetffice; }
			set { isNetffice = value; }
		}

		/// <summary>
		/// Raises PropertyChanged only on a real change and only while StartIsFixedEvent is true.
		/// Clearing StartIsFixedEvent lets callers change the pinned state silently; the field is
		/// updated either way.
		/// </summary>
		public bool IsFiexd
		{
			get { return isFiexd; }
			set
			{
				if (isFiexd != value)
				{
					isFiexd = value;
					if (StartIsFixedEvent == true)
					{
						OnNotifyPropertyChanged("IsFiexd");
					}
				}
			}
		}

		/// <summary>
		/// Notifies only on a real change, so assigning the same value twice raises one event at
		/// most.
		/// </summary>
		public bool IsChecked
		{
			get { return isChecked; }
			set
			{
				if (isChecked != value)
				{
					isChecked = value;
					OnNotifyPropertyChanged("IsChecked");
				}
			}
		}

		public bool IsLastItem
		{
			get { return (bool)GetValue(IsLastItemProperty); }
			set { SetValue(IsLastItemProperty, value); }
		}

		public double TextMaxWidth
		{
			get { return (double)GetValue(TextMaxWidthProperty); }
			set { SetValue(TextMaxWidthProperty, value); }
		}

		/// <summary>
		/// FileName, FilePath and FileDirectory raise PropertyChanged on every assignment, even
		/// when the value is unchanged, unlike IsChecked.
		/// </summary>
		public string FileName
		{
			get { return (string)GetValue(FileNameProperty); }
			set
			{
				SetValue(FileNameProperty, value);
				OnNotifyPropertyChanged("FileName");
			}
		}

		public string FilePath
		{
			get { return (string)GetValue(FilePathProperty); }
			set
			{
				SetValue(FilePathProperty, value);
				OnNotifyPropertyChanged("FilePath");
			}
		}

		public string FileDirectory
		{
			get { return (string)GetValue(FileDirectoryProperty); }
			set
			{
				SetValue(FileDirectoryProperty, value);
				OnNotifyPropertyChanged("FileDirectory");
			}
		}

		/// <summary>
		/// Assigning a different image disposes the current one, stores the new one, increments its
		/// RefCount and copies its Width and Height into both the image and border sizes. Assigning
		/// null disposes the current image but leaves the four sizes at their last values.
		/// Assigning the image already held does nothing.
		/// </summary>
		public Image FilePreviewImage
		{
			get { return (Image)GetValue(FilePreviewImageProperty); }
			set
			{
				if (FilePreviewImage != value)
				{
					if (FilePreviewImage != null) FilePreviewImage.Dispose();
					SetValue(FilePreviewImageProperty, value);
					if (value != null)
					{
						value.RefCount++;
						FilePreviewImageWidth = FilePreviewImage.Width;
						FilePreviewImageHeight = FilePreviewImage.Height;
						FilePreviewBorderWidth = FilePreviewImage.Width;
						FilePreviewBorderHeight = FilePreviewImage.Height;
					}
				}
			}
		}

		public double FilePreviewImageWidth
		{
			get { return (double)GetValue(FilePreviewImageWidthProperty); }
			set { SetValue(FilePreviewImageWidthProperty, value); }
		}

		public double FilePreviewImageHeight
		{
			get { return (double)GetValue(FilePreviewImageHeightProperty); }
			set { SetValue(FilePreviewImageHeightProperty, value); }
		}

		public double FilePreviewBorderWidth
		{
			get { return (double)GetValue(FilePreviewBorderWidthProperty); }
			set { SetValue(FilePreviewBorderWidthProperty, value); }
		}

		public double FilePreviewBorderHeight
		{
			get { return (double)GetValue(FilePreviewBorderHeightProperty); }
			set { SetValue(FilePreviewBorderHeightProperty, value); }
		}

		/// <summary>
		/// Same pattern as FilePreviewImage, but only the icon's own width and height are copied.
		/// </summary>
		public Image PdfIconImage
		{
			get { return (Image)GetValue(PdfIconImageProperty); }
			set
			{
				if (PdfIconImage != value)
				{
					if (PdfIconImage != null) PdfIconImage.Dispose();
					SetValue(PdfIconImageProperty, value);
					if (value != null)
					{
						value.RefCount++;
						PdfIconImageWidth = PdfIconImage.Width;
						PdfIconImageHeight = PdfIconImage.Height;
					}
				}
			}
		}

		public double PdfIconImageWidth
		{
			get { return (double)GetValue(PdfIconImageWidthProperty); }
			set { SetValue(PdfIconImageWidthProperty, value); }
		}

		public double PdfIconImageHeight
		{
			get { return (double)GetValue(PdfIconImageHeightProperty); }
			set { SetValue(PdfIconImageHeightProperty, value); }
		}

		public bool IsPressed
		{
			get { return (bool)GetValue(IsPressedProperty); }
			set { SetValue(IsPressedProperty, value); }
		}

		/// <summary>
		/// Plain stored value from the constructor or the setter; no notification is raised when it
		/// changes.
		/// </summary>
		private int index;

		public int Index
		{
			get { return index; }
			set { index = value; }
		}

		/// <summary>
		/// Defaults to true, so IsFiexd notifies unless a caller turns this off.
		/// </summary>
		private bool startIsFixedEvent = true;
		public bool StartIsFixedEvent
		{
			get { return startIsFixedEvent; }
			set { startIsFixedEvent = value; }
		}
		#endregion

		#region constructor
		/// <summary>
		/// Registers every dependency property once per type, before any instance exists. The
		/// DefaultStyleKey override makes WPF look up the implicit style keyed by this type instead
		/// of the ListBoxItem style.
		/// </summary>
		static FentatoLauncherRecentFileData()
		{
			IsLastItemProperty = DependencyProperty.Register("IsLastItem", typeof(bool), typeof(FentatoLauncherRecentFileData), new PropertyMetadata(false));
			TextMaxWidthProperty = DependencyProperty.Register("TextMaxWidth", typeof(double), typeof(FentatoLauncherRecentFileData), new PropertyMetadata((double)0));
			FileNameProperty = DependencyProperty.Register("FileName", typeof(string), typeof(FentatoLauncherRecentFileData), new PropertyMetadata(null));
			FilePathProperty = DependencyProperty.Register("FilePath", typeof(string), typeof(FentatoLauncherRecentFileData), new PropertyMetadata(null));
			FileDirectoryProperty = DependencyProperty.Register("FileDirectory", typeof(string), typeof(FentatoLauncherRecentFileData), new PropertyMetadata(null));
			FilePreviewImageProperty = DependencyProperty.Register("FilePreviewImage", typeof(Image), typeof(FentatoLauncherRecentFileData), new PropertyMetadata(null));
			FilePreviewImageWidthProperty = DependencyProperty.Register("FilePreviewImageWidth", typeof(double), typeof(FentatoLauncherRecentFileData), new PropertyMetadata((double)0));
			FilePreviewImageHeightProperty = DependencyProperty.Register("FilePreviewImageHeight", typeof(double), typeof(FentatoLauncherRecentFileData), new PropertyMetadata((double)0));
			FilePreviewBorderWidthProperty = DependencyProperty.Register("FilePreviewBorderWidth", typeof(double), typeof(FentatoLauncherRecentFileData), new PropertyMetadata((double)0));
			FilePreviewBorderHeightProperty = DependencyProperty.Register("FilePreviewBorderHeight", typeof(double), typeof(FentatoLauncherRecentFileData), new PropertyMetadata((double)0));
			PdfIconImageProperty = DependencyProperty.Register("PdfIconImage", typeof(Image), typeof(FentatoLauncherRecentFileData), new PropertyMetadata(null));
			PdfIconImageWidthProperty = DependencyProperty.Register("PdfIconImageWidth", typeof(double), typeof(FentatoLauncherRecentFileData), new PropertyMetadata((double)0));			
			PdfIconImageHeightProperty = DependencyProperty.Register("PdfIconImageHeight", typeof(double), typeof(FentatoLauncherRecentFileData), new PropertyMetadata((double)0));
			IsPressedProperty = DependencyProperty.Register("IsPressed", typeof(bool), typeof(FentatoLauncherRecentFileData), new PropertyMetadata(false));
			DefaultStyleKeyProperty.OverrideMetadata(typeof(FentatoLauncherRecentFileData), new FrameworkPropertyMetadata(typeof(FentatoLauncherRecentFileData)));
		}

		/// <summary>
		/// Example: for C:\Docs\report.txt the name becomes report.txt and the directory C:\Docs;
		/// for a root such as C:\ the directory is null. The setters run here, before any outside
		/// handler can have subscribed.
		/// </summary>
		public FentatoLauncherRecentFileData(string filePath, bool isFiexd, bool isNetffice, int index)
		{
			FilePath = filePath;
			FileName = System.IO.Path.GetFileName(filePath);
			FileDirectory = System.IO.Path.GetDirectoryName(filePath);
			IsFiexd = isFiexd;
			IsNetffice = isNetffice;
			Index = index;
		}
		#endregion

		#region IDispose
		public event EventHandler Disposing;

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Only the first call does work. With disposing true, clearing the images goes through
		/// their setters, so each held image has Dispose called on it; with false only the flag is
		/// set.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (disposed == true) return;
			if (disposing == true)
			{
				// Disposing is raised with this item as sender and null args, before the images are
				// released, so handlers can still reach them.
				if (Disposing != null) Disposing(this, null);
				FilePreviewImage = null;
				PdfIconImage = null;
			}
			disposed = true;
		}
		#endregion

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

		}

		/// <summary>
		/// ItemsControlFromItemContainer finds the list that holds this container. If that list is
		/// a FentatoLauncherRecentFileListImpl that already has a selection and the event arrives
		/// already handled, the item deselects itself and skips the base handler; otherwise
		/// selection proceeds normally.
		/// </summary>
		protected override void OnSelected(RoutedEventArgs e)
		{
			FentatoLauncherRecentFileListImpl owner = ItemsControl.ItemsControlFromItemContainer(this) as FentatoLauncherRecentFileListImpl;
			if (owner != null && -1 < owner.SelectedIndex && e.Handled == true)
			{
				IsSelected = false;
				return;
			}
			base.OnSelected(e);
		}

		/// <summary>
		/// IsPressed tracks the left button: set on button down, and on enter or move while the
		/// button is held; cleared on leave and on button up. Dragging out and back in with the
		/// button held therefore shows the pressed state again.
		/// </summary>
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			IsPressed = false;
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				IsPressed = true;
			}
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			IsPressed = false;
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			IsPressed = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				IsPressed = true;
			}
		}

		/// <summary>
		/// Reserves 102 pixels of the item's width for the non-text parts. Example: a new width of
		/// 400 gives a TextMaxWidth of 298; widths under 102 give a negative value.
		/// </summary>
		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			base.OnRenderSizeChanged(sizeInfo);
			double textMargins = 102;
			TextMaxWidth = (sizeInfo.NewSize.Width - textMargins); 
		}

		#region property change notification
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises PropertyChanged with this item as sender after checking the name with
		/// Debug.AssertThrow; with no subscribers nothing else happens.
		/// </summary>
		protected void OnNotifyPropertyChanged(string propertyName)
		{
			Debug.AssertThrow(propertyName != null,ErrorCode.Argument);
			if(this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
	}

	/// <summary>
	/// Observable list of recent-file items that adds no behaviour to ObservableCollection.
	/// </summary>
	public class FentatoLauncherRecentFileDataCollection : System.Collections.ObjectModel.ObservableCollection<FentatoLauncherRecentFileData>
	{
		public FentatoLauncherRecentFileDataCollection()
			: base()
		{ }
	}
}
