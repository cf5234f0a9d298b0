/*
 * A WPF ListBox that shows recent-file entries, lets callers check, pin, delete and reorder them,
 * and turns item input and item state changes into its own events. The type constructor registers
 * class handlers on FentatoLauncherRecentFileData for key, double-click and left-button-up input;
 * each handler finds the list that owns the item and raises that list's matching event.
 * OnItemsChanged subscribes every added item's PropertyChanged and Disposing, and
 * item_PropertyChanged turns IsChecked and IsFiexd changes into CheckStateChanged and
 * FiexdStateChanged with the item's position. UpdateRecentFiles reconciles the items with an
 * external recent-file list, renumbers their Index and then lets Sort rebuild Items. Each image
 * property holds one reference-counted Image, which is released when it is replaced and in
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

using Hnc.Controls.Native;
using Hnc.Controls.Widgets;
using Fentato.Controls.ViewModel;

using Image = Hnc.Controls.Image;

namespace Fentato.Controls.Widget
{
    /// <summary>
    /// ListBox of recent-file entries. Every item is expected to be a
    /// FentatoLauncherRecentFileData, since the loops cast without checking. Pinned entries are
    /// listed ahead of unpinned ones by Sort.
    /// </summary>
    public sealed class FentatoLauncherRecentFileListImpl : ListBox, IDisposable, IEventLocker
    {
        #region Properties

        public bool IsEventLock { get; set; }

        /// <summary>
        /// A plain CLR property backed by a field, default 100, so bindings get no change notice
        /// when it is set.
        /// </summary>
        private int listHeight = 100;
        public int ListHeight
        {
            get { return listHeight; }
            set { listHeight = value; }
        }

        public static readonly DependencyProperty PanelTemplateTypeProperty = DependencyProperty.Register("PanelTemplateType", typeof(bool), typeof(FentatoLauncherRecentFileListImpl),
            new PropertyMetadata(false));
        public bool PanelTemplateType
        {
            get
            {
                return (bool)GetValue(FentatoLauncherRecentFileListImpl.PanelTemplateTypeProperty);
            }
            set
            {
                SetValue(FentatoLauncherRecentFileListImpl.PanelTemplateTypeProperty, value);
            }
        }

        /// <summary>
        /// Every Image property here follows the same setter pattern: assigning the same instance
        /// does nothing; otherwise the current image's Dispose is called, the new value is stored
        /// and its RefCount is raised by one. The bookkeeping runs only through this CLR setter; a
        /// direct SetValue, as XAML and bindings use for dependency properties, skips it.
        /// </summary>
        public static readonly DependencyProperty FixedUncheckedImageProperty = DependencyProperty.Register("FixedUncheckedImage", typeof(Image), typeof(FentatoLauncherRecentFileListImpl),
            new PropertyMetadata(null));
        public Image FixedUncheckedImage
        {
            get
            {
                return (Image)GetValue(FentatoLauncherRecentFileListImpl.FixedUncheckedImageProperty);
            }
            set
            {
                if (this.FixedUncheckedImage == value)
                {
                    return;
                }
                // The old image is released before the swap, so a caller that still uses it must
                // hold its own reference.
                if (this.FixedUncheckedImage != null)
                {
                    this.FixedUncheckedImage.Dispose();
                }

                this.SetValue(FentatoLauncherRecentFileListImpl.FixedUncheckedImageProperty, value);
                // Null clears the property without touching any count; Dispose(bool) relies on
                // this to release each image by assigning null.
                if (value != null)
                {
                    value.RefCount += 1;
                }
            }
        }

        public static readonly DependencyProperty FixedCheckedImageProperty = DependencyProperty.Register("FixedCheckedImage", typeof(Image), typeof(FentatoLauncherRecentFileListImpl),
            new PropertyMetadata(null));
        /// <summary>
        /// Same dispose-then-store-then-count setter as FixedUncheckedImage.
        /// </summary>
        public Image FixedCheckedImage
        {
            get
            {
                return (Image)GetValue(FentatoLauncherRecentFileListImpl.FixedCheckedImageProperty);
            }
            set
            {
                if (this.FixedCheckedImage == value)
                {
                    return;
                }
                if (this.FixedCheckedImage != null)
                {
                    this.FixedCheckedImage.Dispose();
                }

                this.SetValue(FentatoLauncherRecentFileListImpl.FixedCheckedImageProperty, value);
                if (value != null)
                {
                    value.RefCount += 1;
                }
            }
        }

        public static readonly DependencyProperty FixedUncheckedHoverImageProperty = DependencyProperty.Register("FixedUncheckedHoverImage", typeof(Image), typeof(FentatoLauncherRecentFileListImpl),
            new PropertyMetadata(null));
        /// <summary>
        /// Same dispose-then-store-then-count setter as FixedUncheckedImage.
        /// </summary>
        public Image FixedUncheckedHoverImage
        {
            get
            {
                return (Image)GetValue(FentatoLauncherRecentFileListImpl.FixedUncheckedHoverImageProperty);
            }
            set
            {
                if (this.FixedUncheckedHoverImage == value)
                {
                    return;
                }
                if (this.FixedUncheckedHoverImage != null)
                {
                    this.FixedUncheckedHoverImage.Dispose();
                }

                this.SetValue(FentatoLauncherRecentFileListImpl.FixedUncheckedHoverImageProperty, value);
                if (value != null)
                {
                    value.RefCount += 1;
                }
            }
        }

        public static readonly DependencyProperty FixedCheckedHoverImageProperty = DependencyProperty.Register("FixedCheckedHoverImage", typeof(Image), typeof(FentatoLauncherRecentFileListImpl),
            new PropertyMetadata(null));
        /// <summary>
        /// Same dispose-then-store-then-count setter as FixedUncheckedImage.
        /// </summary>
        public Image FixedCheckedHoverImage
        {
            get
            {
                return (Image)GetValue(FentatoLauncherRecentFileListImpl.FixedCheckedHoverImageProperty);
            }
            set
            {
                if (this.FixedCheckedHoverImage == value)
                {
                    return;
                }
                if (this.FixedCheckedHoverImage != null)
                {
                    this.FixedCheckedHoverImage.Dispose();
                }

                this.SetValue(FentatoLauncherRecentFileListImpl.FixedCheckedHoverImageProperty, value);
                if (value != null)
                {
                    value.RefCount += 1;
                }
            }
        }

        public static readonly DependencyProperty SelectCheckedImageProperty = DependencyProperty.Register("SelectCheckedImage", typeof(Image), typeof(FentatoLauncherRecentFileListImpl),
            new PropertyMetadata(null));
        /// <summary>
        /// Besides the reference counting, this setter copies the image size into
        /// SelectCheckedImageWidth and SelectCheckedImageHeight so templates can bind to plain
        /// doubles.
        /// </summary>
        public Image SelectCheckedImage
        {
            get
            {
                return (Image)GetValue(FentatoLauncherRecentFileListImpl.SelectCheckedImageProperty);
            }
            set
            {
                if (this.SelectCheckedImage == value)
                {
                    return;
                }
                if (this.SelectCheckedImage != null)
                {
                    this.SelectCheckedImage.Dispose();
                }

                this.SetValue(FentatoLauncherRecentFileListImpl.SelectCheckedImageProperty, value);
                if (value != null)
                {
                    value.RefCount += 1;

                    // The size is copied only for a non-null image; assigning null leaves the last
                    // width and height in place.
                    this.SelectCheckedImageWidth = this.SelectCheckedImage.Width;
                    this.SelectCheckedImageHeight = this.SelectCheckedImage.Height;
                }
            }
        }

        /// <summary>
        /// Set by the SelectCheckedImage setter; it stays 0.0 until a non-null image is assigned.
        /// </summary>
        public static readonly DependencyProperty SelectCheckedImageWidthProperty = DependencyProperty.Register("SelectCheckedImageWidth", typeof(double), typeof(FentatoLauncherRecentFileListImpl),
            new PropertyMetadata(0.0));
        public double SelectCheckedImageWidth
        {
            get
            {
                return (double)GetValue(FentatoLauncherRecentFileListImpl.SelectCheckedImageWidthProperty);
            }
            set
            {
                SetValue(FentatoLauncherRecentFileListImpl.SelectCheckedImageWidthProperty, value);
            }
        }

        public static readonly DependencyProperty SelectCheckedImageHeightProperty = DependencyProperty.Register("SelectCheckedImageHeight", typeof(double), typeof(FentatoLauncherRecentFileListImpl),
            new PropertyMetadata(0.0));
        public double SelectCheckedImageHeight
        {
            get
            {
                return (double)GetValue(FentatoLauncherRecentFileListImpl.SelectCheckedImageHeightProperty);
            }
            set
            {
                SetValue(FentatoLauncherRecentFileListImpl.SelectCheckedImageHeightProperty, value);
            }
        }

        public static readonly DependencyProperty NoListItemImageProperty = DependencyProperty.Register("NoListItemImage", typeof(Image), typeof(FentatoLauncherRecentFileListImpl),
            new PropertyMetadata(null));
        /// <summary>
        /// Image shown when the list has no entries; like SelectCheckedImage, it mirrors its size
        /// into the two double properties below, and only when the new value is non-null.
        /// </summary>
        public Image NoListItemImage
        {
            get
            {
                return (Image)GetValue(FentatoLauncherRecentFileListImpl.NoListItemImageProperty);
            }
            set
            {
                if (this.NoListItemImage == value)
                {
                    return;
                }
                if (this.NoListItemImage != null)
                {
                    this.NoListItemImage.Dispose();
                }

                this.SetValue(FentatoLauncherRecentFileListImpl.NoListItemImageProperty, value);
                if (value != null)
                {
                    value.RefCount += 1;

                    this.NoListItemImageWidth = this.NoListItemImage.Width;
                    this.NoListItemImageHeight = this.NoListItemImage.Height;
                }
            }
        }

        public static readonly DependencyProperty NoListItemImageWidthProperty = DependencyProperty.Register("NoListItemImageWidth", typeof(double), typeof(FentatoLauncherRecentFileListImpl),
            new PropertyMetadata(0.0));
        public double NoListItemImageWidth
        {
            get
            {
                return (double)GetValue(FentatoLauncherRecentFileListImpl.NoListItemImageWidthProperty);
            }
            set
            {
                SetValue(FentatoLauncherRecentFileListImpl.NoListItemImageWidthProperty, value);
            }
        }

        public static readonly DependencyProperty NoListItemImageHeightProperty = DependencyProperty.Register("NoListItemImageHeight", typeof(double), typeof(FentatoLauncherRecentFileListImpl),
            new PropertyMetadata(0.0));
        public double NoListItemImageHeight
        {
            get
            {
                return (double)GetValue(FentatoLauncherRecentFileListImpl.NoListItemImageHeightProperty);
            }
            set
            {
                SetValue(FentatoLauncherRecentFileListImpl.NoListItemImageHeightProperty, value);
            }
        }

        /// <summary>
        /// Text paired with NoListItemImage; a plain dependency property with no side effects,
        /// default null.
        /// </summary>
        public static readonly DependencyProperty NoListItemTextProperty = DependencyProperty.Register("NoListItemText", typeof(string), typeof(FentatoLauncherRecentFileListImpl),
            new PropertyMetadata(null));
        public string NoListItemText
        {
            get
            {
                return (string)GetValue(FentatoLauncherRecentFileListImpl.NoListItemTextProperty);
            }
            set
            {
                SetValue(FentatoLauncherRecentFileListImpl.NoListItemTextProperty, value);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Runs once per type, so the class handlers below are shared by every list instance rather
        /// than attached per item.
        /// </summary>
        static FentatoLauncherRecentFileListImpl()
        {
            // Points the default style key at this type so the theme style for
            // FentatoLauncherRecentFileListImpl is applied instead of the ListBox one.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(FentatoLauncherRecentFileListImpl), new FrameworkPropertyMetadata(typeof(FentatoLauncherRecentFileListImpl)));

            // Class handlers fire for every FentatoLauncherRecentFileData in the application, so
            // each static handler must work out which list owns the sender before raising
            // anything.
            EventManager.RegisterClassHandler(typeof(FentatoLauncherRecentFileData), FentatoLauncherRecentFileData.KeyDownEvent, new KeyEventHandler(Data_ItemKeyDown));
            EventManager.RegisterClassHandler(typeof(FentatoLauncherRecentFileData), FentatoLauncherRecentFileData.MouseDoubleClickEvent, new MouseButtonEventHandler(Data_MouseDoubleClick));
            EventManager.RegisterClassHandler(typeof(FentatoLauncherRecentFileData), FentatoLauncherRecentFileData.MouseLeftButtonUpEvent, new MouseButtonEventHandler(Data_MouseLeftButtonUp));
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Guards Dispose(bool) so a second Dispose call returns at once.
        /// </summary>
        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only reached through the public Dispose with disposing true; no finalizer calls it.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                // Assigning null goes through each property setter, which calls Dispose on the
                // image currently held.
                this.FixedUncheckedImage = null;
                this.FixedCheckedImage = null;
                this.FixedUncheckedHoverImage = null;
                this.FixedCheckedHoverImage = null;
                this.SelectCheckedImage = null;
                this.NoListItemImage = null;

                // Items are disposed before Clear so each one is still reachable here; null
                // entries are skipped.
                foreach (FentatoLauncherRecentFileData item in this.Items)
                {
                    if (item != null)
                    {
                        item.Dispose();
                    }
                }
                this.Items.Clear();

                UnregisterEvent();
            }

            disposed = true;
        }

        #endregion

        #region Private

        private void UnregisterEvent()
        {
        }

        /// <summary>
        /// Forwards the selection change unchanged, with this list as sender.
        /// </summary>
        private void OnCommanding(SelectionChangedEventArgs e)
        {
            if (this.Commanding != null)
            {
                this.Commanding(this, e);
            }
        }

        #region Events

        /// <summary>
        /// Raised for every selection change, including SelectedIndex set by a mouse press and
        /// changes caused by removing or clearing items.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> Commanding;
        /// <summary>
        /// Raised from item_PropertyChanged with the item as sender and its position in Items at
        /// that moment.
        /// </summary>
        public event ItemEventHandler<int> CheckStateChanged;
        public event ItemEventHandler<int> FiexdStateChanged;
        /// <summary>
        /// Raised by the static class handlers with this list as sender; the item is still
        /// reachable through the event args' source.
        /// </summary>
        public event MouseButtonEventHandler ItemDoubleClick;
        public event MouseButtonEventHandler ItemMouseLeftButtonUp;
        public event KeyEventHandler ItemKeyDown;

        #endregion

        #region Event handler

        /// <summary>
        /// Base runs first so SelectedItem and SelectedIndex already hold the new state when
        /// Commanding listeners read them.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            OnCommanding(e);
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);

            // Only Add is handled; items removed by Remove or Clear keep their subscriptions until
            // they raise Disposing.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Sort clears and re-adds the same items. Without the removal first, each
                    // re-add would attach other handlers and CheckStateChanged or
                    // FiexdStateChanged would fire once per re-add. The two delegates compare
                    // equal because they share the target and the method.
                    foreach (FentatoLauncherRecentFileData item in e.NewItems)
                    {
                        item.PropertyChanged -= new PropertyChangedEventHandler(item_PropertyChanged);
                        item.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                        item.Disposing -= new EventHandler(item_Disposing);
                        item.Disposing += new EventHandler(item_Disposing);
                    }
                    break;
            }
        }

        /// <summary>
        /// Detaches only PropertyChanged, so a disposed item no longer raises CheckStateChanged or
        /// FiexdStateChanged through this list.
        /// </summary>
        private void item_Disposing(object sender, EventArgs e)
        {
            ((FentatoLauncherRecentFileData)sender).PropertyChanged -= new PropertyChangedEventHandler(item_PropertyChanged);
        }

        /// <summary>
        /// Property names are matched as exact strings, so a renamed property on
        /// FentatoLauncherRecentFileData stops these events silently.
        /// </summary>
        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked")
            {
                if (this.CheckStateChanged != null)
                {
                    // IndexOf runs at the moment of the change, so the index reflects the current
                    // order after any Sort, and is -1 for an item no longer in Items.
                    this.CheckStateChanged(sender, this.Items.IndexOf(sender));
                }
            }
            else if (e.PropertyName == "IsFiexd")
            {
                if (this.FiexdStateChanged != null)
                {
                    this.FiexdStateChanged(sender, this.Items.IndexOf(sender));
                }
            }
        }

        private static void Data_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // ItemsControlFromItemContainer returns null when the item is not a container of a
            // FentatoLauncherRecentFileListImpl, and the event is then ignored.
            FentatoLauncherRecentFileListImpl listBox = ItemsControl.ItemsControlFromItemContainer(sender as FentatoLauncherRecentFileData) as FentatoLauncherRecentFileListImpl;
            if (listBox == null)
            {
                return;
            }

            // The double click is forwarded only while the left button is down; double clicks with
            // other buttons are dropped.
            if (listBox.ItemDoubleClick != null &&
                e.LeftButton == MouseButtonState.Pressed)
            {
                listBox.ItemDoubleClick(listBox, e);
            }
        }

        private static void Data_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FentatoLauncherRecentFileListImpl listBox = ItemsControl.ItemsControlFromItemContainer(sender as FentatoLauncherRecentFileData) as FentatoLauncherRecentFileListImpl;
            if (listBox == null)
            {
                return;
            }

            if (listBox.ItemMouseLeftButtonUp != null)
            {
                listBox.ItemMouseLeftButtonUp(listBox, e);
            }
        }

        /// <summary>
        /// ItemKeyDown listeners run before the Return handling below, and setting e.Handled there
        /// does not stop the selection.
        /// </summary>
        private static void Data_ItemKeyDown(object sender, KeyEventArgs e)
        {
            FentatoLauncherRecentFileData data = sender as FentatoLauncherRecentFileData;

            FentatoLauncherRecentFileListImpl listBox = ItemsControl.ItemsControlFromItemContainer(data) as FentatoLauncherRecentFileListImpl;
            if (listBox == null)
            {
                return;
            }

            if (listBox.ItemKeyDown != null)
            {
                listBox.ItemKeyDown(listBox, e);
            }

            // Return selects the focused item, which goes through OnSelectionChanged and so also
            // raises Commanding.
            if (e.Key == Key.Return)
            {
                Selector.SetIsSelected(data, true);
            }
        }

        /// <summary>
        /// After the base handling, the selection is forced to the item under the pointer; a press
        /// on empty space gives -1 and clears the selection.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            this.SelectedIndex = HitTest(e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Returns the position of the item element under the pointer, or -1 when the pointer is
        /// over no item.
        /// </summary>
        private int HitTest(MouseButtonEventArgs e)
        {
            FrameworkElement element = ItemHitTest(this, e);
            if (element != null)
            {
                // The element found is the item itself, so IndexFromContainer maps it back to its
                // position in Items.
                return this.ItemContainerGenerator.IndexFromContainer(element);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Called only with this list as sender, so the cast to FentatoLauncherRecentFileListImpl
        /// is expected to succeed.
        /// </summary>
        private static FrameworkElement ItemHitTest(object sender, MouseButtonEventArgs e)
        {
            FentatoLauncherRecentFileListImpl listBox = sender as FentatoLauncherRecentFileListImpl;

            UIElement elem;
            // Walks up the visual tree from the deepest hit element until a
            // FentatoLauncherRecentFileData is met; a hit on nothing, or a parent that is not a
            // UIElement, ends the walk with null.
            for (elem = listBox.InputHitTest(e.GetPosition(listBox)) as UIElement; elem != null; elem = VisualTreeHelper.GetParent(elem as DependencyObject) as UIElement)
            {
                if (elem is FentatoLauncherRecentFileData)
                {
                    return (FentatoLauncherRecentFileData)elem;
                }
            }

            return null;
        }

        #endregion

        #region Item

        /// <summary>
        /// Two passes: first the items are gathered in ascending Index order, then that order is
        /// split into pinned and unpinned groups, each keeping its Index order. Example: Index 0 A
        /// unpinned, 1 B pinned, 2 C unpinned gives tmpItems A,B,C and datas B,A,C, with C marked
        /// as the last item.
        /// </summary>
        private void Sort()
        {
            List<FentatoLauncherRecentFileData> tmpItems = new List<FentatoLauncherRecentFileData>();
            List<FentatoLauncherRecentFileData> datas = new List<FentatoLauncherRecentFileData>();
            // maxIndex is the largest Index among the items and tells the gathering loop when to
            // stop.
            int maxIndex = 0;
            int i;

            //tmp sort1
            for (i = 0; i < this.Items.Count; i++)
            {
                FentatoLauncherRecentFileData item = this.Items[i] as FentatoLauncherRecentFileData;
                if (item.Index > maxIndex)
                {
                    maxIndex = item.Index;
                }
            }
            int nextIndex = 0;
            bool arrayInit = true;
            // Each pass scans all items for the one whose Index equals nextIndex, so the cost
            // grows with item count times maxIndex; an empty list skips the loop and Sort only
            // clears Items.
            while (arrayInit & this.Items.Count > 0)
            {
                for (i = 0; i < this.Items.Count; i++)
                {
                    FentatoLauncherRecentFileData item = this.Items[i] as FentatoLauncherRecentFileData;
                    if (nextIndex == item.Index)
                    {
                        tmpItems.Add(item);
                        // Reaching the item with maxIndex ends gathering, since no item can have a
                        // larger Index.
                        if (nextIndex == maxIndex)
                        {
                            arrayInit = false;
                            break;
                        }
                    }
                }
                nextIndex = nextIndex + 1;
            }

            //final sort
            for (i = 0; i < tmpItems.Count; i++)
            {
                FentatoLauncherRecentFileData item = tmpItems[i];
                // Pinned items are copied first and unpinned items in the second loop, so the
                // Index order survives within each group.
                if (item.IsFiexd == true)
                {
                    datas.Add(item);
                }
            }
            for (i = 0; i < tmpItems.Count; i++)
            {
                FentatoLauncherRecentFileData item = tmpItems[i];
                if (item.IsFiexd == false)
                {
                    datas.Add(item);
                }
            }

            // Clearing and re-adding fires OnItemsChanged with Add for every item again, which is
            // why that handler removes before it subscribes.
            this.Items.Clear();
            for (i = 0; i < datas.Count; i++)
            {
                // Only the final entry gets IsLastItem true; every other entry is reset to false
                // so a former last item loses the flag.
                if (i != datas.Count - 1)
                {
                    datas[i].IsLastItem = false;
                }
                else
                {
                    datas[i].IsLastItem = true;
                }

                this.Items.Add(datas[i]);
            }
        }

        /// <summary>
        /// Appends without sorting and without updating IsLastItem; the new item's order takes
        /// effect at the next Sort.
        /// </summary>
        public void Add(FentatoLauncherRecentFileData data)
        {
            this.Items.Add(data);
        }

        /// <summary>
        /// Returns the first item whose FilePath equals filePath by ordinal, case-sensitive string
        /// comparison, or null when none matches.
        /// </summary>
        public FentatoLauncherRecentFileData GetItem(string filePath)
        {
            foreach (FentatoLauncherRecentFileData item in this.Items)
            {
                if (item.FilePath == filePath)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns a new list in display order; an empty list means nothing is checked.
        /// </summary>
        public List<FentatoLauncherRecentFileData> GetCheckedItems()
        {
            List<FentatoLauncherRecentFileData> checkedItems = new List<FentatoLauncherRecentFileData>();

            foreach (FentatoLauncherRecentFileData item in this.Items)
            {
                if (item.IsChecked)
                {
                    checkedItems.Add(item);
                }
            }

            return checkedItems;
        }

        public void DeleteCheckedItems()
        {
            // Items cannot change while foreach runs over them, so they are copied out first and
            // the collection is rebuilt from the copy.
            List<FentatoLauncherRecentFileData> items = new List<FentatoLauncherRecentFileData>();

            foreach (FentatoLauncherRecentFileData item in this.Items)
            {
                items.Add(item);
            }

            this.Items.Clear();
            foreach (FentatoLauncherRecentFileData item in items)
            {
                if (item.IsChecked == false)
                {
                    this.Items.Add(item);
                }
                else
                {
                    // Checked items are disposed as well as removed, so callers must not reuse
                    // them afterwards.
                    item.Dispose();
                }
            }
        }

        /// <summary>
        /// Each checked item flips on its own, so a mixed selection swaps pinned and unpinned
        /// items; no Sort follows, so the display order is unchanged.
        /// </summary>
        public void ChangeFiexdStateCheckedItems()
        {
            foreach (FentatoLauncherRecentFileData item in this.Items)
            {
                if (item.IsChecked)
                {
                    item.IsFiexd = !item.IsFiexd;
                }
            }
        }

        /// <summary>
        /// Counts checked items in one pass; 0 when the list is empty.
        /// </summary>
        public int GetCheckedItemCount()
        {
            int result = 0;

            foreach (FentatoLauncherRecentFileData item in this.Items)
            {
                if (item.IsChecked)
                {
                    result++;
                }
            }

            return result;
        }

        /// <summary>
        /// Reconciles the items with recentFiles in three steps: remove and dispose items whose
        /// path is not listed, give each remaining item an Index following its position in
        /// recentFiles, then Sort. Example: recentFiles X,Y,Z and items Z,W,X; W is removed, X gets
        /// Index 0, Y has no item and is skipped, Z gets Index 1.
        /// </summary>
        public void UpdateRecentFiles(List<Hnc.Controls.Manager.RecentFileData> recentFiles, bool updateFixed)
        {
            List<FentatoLauncherRecentFileData> items = new List<FentatoLauncherRecentFileData>();
            // Items to drop are collected first and removed in a second loop, since removing
            // inside this indexed loop would shift the positions still to be visited.
            for (int i = 0; i < this.Items.Count; i++)
            {
                FentatoLauncherRecentFileData item = this.Items[i] as FentatoLauncherRecentFileData;

                FentatoLauncherRecentFileData match = null;
                foreach (Hnc.Controls.Manager.RecentFileData data in recentFiles)
                {
                    if (item.FilePath == data.PathName)
                    {
                        match = item;
                        break;
                    }
                }

                // match is used only as a flag; an item whose path appears in recentFiles keeps
                // its place.
                if (match == null)
                {
                    items.Add(item);
                }
            }

            //remove invalid item
            foreach (FentatoLauncherRecentFileData item in items)
            {
                this.Items.Remove(item);
                item.Dispose();
            }

            // index grows only when an item is found, so the Index values are contiguous from 0
            // even when recentFiles lists paths that have no item.
            int index = 0;
            foreach (Hnc.Controls.Manager.RecentFileData data in recentFiles)
            {
                for (int i = 0; i < this.Items.Count; i++)
                {
                    FentatoLauncherRecentFileData item = this.Items[i] as FentatoLauncherRecentFileData;

                    if (item.FilePath == data.PathName)
                    {
                        // Only the first item with a given path gets the Index; entries in
                        // recentFiles never create new items here.
                        item.Index = index;

                        if (updateFixed)
                        {
                            if (item.IsFiexd != data.IsFixed)
                            {
                                item.IsFiexd = data.IsFixed;
                            }
                        }

                        index++;

                        break;
                    }
                }
            }

            // Sort then orders the items by the new Index values with pinned items first.
            this.Sort();
        }

        /// <summary>
        /// Copies IsFixed from recentFiles onto the matching items but does not Sort, so the
        /// display order stays as it was; unmatched items keep their state.
        /// </summary>
        public void UpdateFixedState(List<Hnc.Controls.Manager.RecentFileData> recentFiles)
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                FentatoLauncherRecentFileData item = this.Items[i] as FentatoLauncherRecentFileData;

                foreach (Hnc.Controls.Manager.RecentFileData data in recentFiles)
                {
                    if (item.FilePath == data.PathName)
                    {
                        // Items already in the listed state are not written to.
                        if (item.IsFiexd != data.IsFixed)
                        {
                            item.IsFiexd = data.IsFixed;
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The matching item's pinned state is toggled; data.IsFixed is not read, only
        /// data.PathName.
        /// </summary>
        public void UpdateFixedState(Hnc.Controls.Manager.RecentFileData data)
        {
            FentatoLauncherRecentFileData itemData = null;

            for (int i = 0; i < this.Items.Count; i++)
            {
                FentatoLauncherRecentFileData item = this.Items[i] as FentatoLauncherRecentFileData;

                if (item.FilePath == data.PathName)
                {
                    item.IsFiexd = !item.IsFiexd;
                    itemData = item;

                    break;
                }
            }

            // When no item has that path nothing changed, so Sort is skipped.
            if (itemData == null)
            {
                return;
            }

           this.Sort();
        }

        /// <summary>
        /// Summarises the pinned state of the checked items: 0 when none is checked or the checked
        /// items are mixed, 1 when every checked item is unpinned, 2 when every checked item is
        /// pinned. Example: three checked items, none pinned, gives baseCount 3 equal to
        /// countFixed0, so 1.
        /// </summary>
        public int GetFiexdButtonState()
        {
            int baseCount = 0;
            int countFixed1 = 0;
            int countFixed0 = 0;

            foreach (FentatoLauncherRecentFileData item in this.Items)
            {
                if (item.IsChecked && item.IsChecked)
                {
                    baseCount++;
                    if (item.IsFiexd)
                    {
                        countFixed1++;
                    }
                    else
                    {
                        countFixed0++;
                    }
                }
            }

            if (baseCount == 0)
            {
                return 0;
            }

            // countFixed0 is tested first, but with baseCount above zero both counts cannot equal
            // it at once, so the order does not matter.
            if (baseCount == countFixed0)
            {
                return 1;
            }
            else if (baseCount == countFixed1)
            {
                return 2;
            }

            return 0;
        }

        #endregion

        #endregion
    }
}
