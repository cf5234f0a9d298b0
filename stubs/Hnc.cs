// Stand-in for the Hnc framework, the maker's base library that no registry serves. It holds only
// what Fentato.Controls and its example call.
using System;
using System.Windows;
using System.Windows.Media;

namespace Hnc.Base.Type
{
	public enum ErrorCode
	{
		Argument
	}

	public static class Debug
	{
		public static void AssertThrow(bool condition, ErrorCode code)
		{
			if (condition == false) throw new ArgumentException(code.ToString());
		}
	}
}

namespace Hnc.Foundation.Interface
{
	public interface IHncView
	{
	}
}

namespace Hnc.Controls
{
	public class Engine
	{
	}

	/// <summary>
	/// A reference-counted image: each holder adds one to RefCount and calls Dispose when it lets
	/// go. The ImageSource is released when no reference is left.
	/// </summary>
	public class Image : IDisposable
	{
		public Image(ImageSource source)
		{
			Source = source;
			Width = source.Width;
			Height = source.Height;
		}

		public ImageSource Source { get; private set; }
		public double Width { get; private set; }
		public double Height { get; private set; }
		public int RefCount { get; set; }

		public void Dispose()
		{
			if (RefCount > 0) RefCount--;
			if (RefCount == 0) Source = null;
		}
	}
}

namespace Hnc.Controls.Manager
{
	public class RecentFileData
	{
		public string PathName { get; set; }
		public bool IsFixed { get; set; }
	}

	public interface IMnemonicContainer
	{
	}
}

namespace Hnc.Controls.Native
{
	public interface IEventLocker
	{
		bool IsEventLock { get; set; }
	}
}

namespace Hnc.Controls.Widgets
{
	public delegate void ItemEventHandler<T>(object sender, ItemEventArgs<T> e);

	public class ItemEventArgs<T> : EventArgs
	{
		public ItemEventArgs(T item)
		{
			Item = item;
		}

		public T Item { get; private set; }

		public static implicit operator ItemEventArgs<T>(T item)
		{
			return new ItemEventArgs<T>(item);
		}
	}

	public static class AttrType
	{
		public enum Visibility
		{
			Show,
			Hide
		}
	}

	/// <summary>
	/// The host sets a widget's Updater; Widget.Update hands the flag on to it.
	/// </summary>
	public interface IUpdater
	{
		void Update(Widget widget, int flag);
	}

	public abstract class Widget : IDisposable
	{
		// The stand-in has no use for the engine beyond taking it.
		protected Widget(Engine engine)
		{
			Visibility = AttrType.Visibility.Show;
		}

		public bool IsEventLock { get; set; }
		public AttrType.Visibility Visibility { get; set; }
		public IUpdater Updater { get; set; }

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		public abstract Hnc.Foundation.Interface.IHncView Find(string id, bool descendant);
		public abstract void Update(int flag);
		public abstract FrameworkElement GetNativeImpl();

		public virtual Manager.IMnemonicContainer DoMnemonic()
		{
			return null;
		}
	}
}
