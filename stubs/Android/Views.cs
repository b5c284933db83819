// Stand-in for Android.Views, Android.Widget, Android.Webkit and the Support libraries' widgets:
// what FleetView uses. Views keep their state; the Device prints and touches them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 128
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action { get; }

        internal MotionEvent(MotionEventActions action) => Action = action;
    }

    public class View : Java.Lang.Object
    {
        internal string LayoutGravity;
        internal Color? Background;

        public View(Context context) => Context = context;
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyle) : this(context) { }

        public Context Context { get; }
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Focusable { get; set; }
        public bool FocusableInTouchMode { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public event EventHandler Click;

        internal void PerformClick() => Click?.Invoke(this, EventArgs.Empty);

        public void SetBackgroundColor(Color color) => Background = color;

        /// <summary>
        /// The views below this one as the screen shows them, list rows included.
        /// </summary>
        internal virtual IEnumerable<View> Children => Enumerable.Empty<View>();

        /// <summary>
        /// The views laid out below this one, closed drawers included, list rows not.
        /// </summary>
        internal virtual IEnumerable<View> AllChildren => Children;

        public View FindViewById(int id) => id == Id ? this : AllChildren.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);

        public T FindViewById<T>(int id) where T : View
        {
            var view = FindViewById(id);
            return view == null ? null : view as T ?? throw new InvalidCastException($"{view.GetType().FullName} cannot be cast to {typeof(T).FullName}");
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyle) : base(context) { }

        internal override IEnumerable<View> Children => _children.ToList();

        /// <summary>
        /// A child may be added twice, or to two parents, here. Android throws
        /// IllegalStateException when the child already has a parent.
        /// </summary>
        public void AddView(View child) => _children.Add(child);
        public void RemoveView(View view) => _children.Remove(view);

        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public int Width { get; set; }
            public int Height { get; set; }

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public int BottomMargin { get; set; }

            public MarginLayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
    }

    public interface IMenu
    {
        IMenuItem FindItem(int id);
    }

    internal class MenuItem : Java.Lang.Object, IMenuItem
    {
        public int ItemId { get; set; }
        public string Title { get; set; }
    }

    internal class Menu : Java.Lang.Object, IMenu
    {
        internal readonly List<MenuItem> Items = new();

        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);
    }

    public class MenuInflater : Java.Lang.Object
    {
        internal MenuInflater(Context context) { }

        public void Inflate(int menuRes, IMenu menu) => Inflate(Content.Res.Resources.FileOf(menuRes, "Menu", ".xml"), (Menu)menu);

        internal static void Inflate(string file, Menu menu)
        {
            foreach (var item in XDocument.Load(file).Descendants("item"))
            {
                menu.Items.Add(new MenuItem
                {
                    ItemId = LayoutInflater.IdOf(LayoutInflater.Attr(item, "id")),
                    Title = Content.Res.Resources.Text(LayoutInflater.Attr(item, "title"))
                });
            }
        }
    }

    /// <summary>
    /// Makes views from layout XML by element name: the last part of the name is the class, among
    /// the stand-in's views and the app's own.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private const string AndroidNs = "http://schemas.android.com/apk/res/android";

        public Context Context { get; }

        internal LayoutInflater(Context context) => Context = context;

        public static LayoutInflater From(Context context) => new LayoutInflater(context);
        public static LayoutInflater FromContext(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Create(XDocument.Load(Content.Res.Resources.FileOf(resource, "Layout", ".xml")).Root);
            if (root != null && attachToRoot)
                root.AddView(view);
            // The inflated view is returned even when it was attached, while Android returns root
            // in that case.
            return view;
        }

        internal static string Attr(XElement e, string name) => (string)e.Attribute(XName.Get(name, AndroidNs));

        internal static int IdOf(string reference)
        {
            return reference == null ? 0 : Device.Current.Resources.GetIdentifier(reference.Substring(reference.IndexOf('/') + 1), "id", null);
        }

        private View Create(XElement element)
        {
            string name = element.Name.LocalName.Split('.').Last();
            var type = typeof(View).Assembly.GetTypes().Concat(Device.Current.AppAssembly.GetTypes())
                .FirstOrDefault(t => t.Name == name && typeof(View).IsAssignableFrom(t))
                ?? throw new InvalidOperationException("Binary XML file: Error inflating class " + element.Name.LocalName);
            var attrs = new Attributes(element);
            var ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, new[] { typeof(Context), typeof(IAttributeSet) });
            // Falls back to the (Context) constructor here. Android inflation needs a (Context,
            // AttributeSet) constructor and fails without one.
            var view = (View)(ctor != null ? ctor.Invoke(new object[] { Context, attrs }) : Activator.CreateInstance(type, Context));

            // Only these attributes are read. Layout sizes are ignored, so LayoutParameters stays
            // null for child views, where Android sets it from the parent's layout.
            view.Id = IdOf(Attr(element, "id"));
            view.LayoutGravity = Attr(element, "layout_gravity");
            view.Visibility = Attr(element, "visibility") switch { "gone" => ViewStates.Gone, "invisible" => ViewStates.Invisible, _ => ViewStates.Visible };
            view.Enabled = Attr(element, "enabled") != "false";
            if (view is Widget.TextView text && Attr(element, "text") != null)
                text.Text = Content.Res.Resources.Text(Attr(element, "text"));
            if (view is Widget.ImageView image && Attr(element, "src") is string src)
                image.SetImageResource(Device.Current.Resources.GetIdentifier(src.Substring(src.IndexOf('/') + 1), "drawable", null));
            if (view is Support.Design.Widget.NavigationView navigation)
                MenuInflater.Inflate(Path.Combine(Content.Res.Resources.Folder, "menu", attrs.GetAttributeValue("menu").Substring(6) + ".xml"), navigation.Menu);
            if (view is ViewGroup group)
                foreach (var child in element.Elements())
                    group.AddView(Create(child));
            return view;
        }

        private class Attributes : IAttributeSet
        {
            private readonly XElement _element;

            public Attributes(XElement element) => _element = element;

            public string GetAttributeValue(string name) => (string)_element.Attributes().FirstOrDefault(a => a.Name.LocalName == name);
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Done = 6
    }
}

namespace Android.Widget
{
    using Android.Views;

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public class Toast : Java.Lang.Object
    {
        private string _text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { _text = text };

        public void Show() => Device.Current.ShowToast(_text);
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context) { }

        public string Text { get; set; } = "";

        public event EventHandler<EditorActionEventArgs> EditorAction;

        internal void PerformEditorAction(Android.Views.InputMethods.ImeAction action) => EditorAction?.Invoke(this, new EditorActionEventArgs(action));

        public class EditorActionEventArgs : EventArgs
        {
            public Android.Views.InputMethods.ImeAction ActionId { get; }

            public EditorActionEventArgs(Android.Views.InputMethods.ImeAction actionId) => ActionId = actionId;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context, IAttributeSet attrs) : base(context) { }
    }

    public class CheckBox : TextView
    {
        public CheckBox(Context context, IAttributeSet attrs) : base(context) { }

        public bool Checked { get; set; }
    }

    public class ImageView : View
    {
        internal string Image;

        public ImageView(Context context, IAttributeSet attrs) : base(context) { }

        public void SetImageResource(int resId)
        {
            Image = resId == 0 ? null : Content.Res.Resources.NameOrThrow(resId, "Drawable");
            if (Image != null)
                Content.Res.Resources.FileOf(resId, "Drawable", ".png");
        }

        public void SetImageBitmap(Bitmap bitmap) => Image = bitmap?.Name;
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyle) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context, IAttributeSet attrs) : base(context) { }

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context) { }

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public virtual int ViewTypeCount => 1;
        public virtual int GetItemViewType(int position) => 0;
        public virtual bool AreAllItemsEnabled() => true;
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        /// <summary>
        /// Does nothing here, where Android tells registered observers to redraw. The stub's lists
        /// ask the adapter again each time their rows are read.
        /// </summary>
        public virtual void NotifyDataSetChanged() { }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public class AdapterView : ViewGroup
    {
        public AdapterView(Context context, IAttributeSet attrs) : base(context) { }

        public class ItemClickEventArgs : EventArgs
        {
            public int Position { get; }
            public View View { get; }
            public long Id { get; }

            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                View = view;
                Position = position;
                Id = id;
            }
        }
    }

    public class ListView : AdapterView
    {
        private readonly List<View> _headers = new();
        internal readonly HashSet<int> CheckedPositions = new();

        public ListView(Context context) : base(context, null) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public BaseAdapter Adapter { get; set; }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public void AddHeaderView(View v, Java.Lang.Object data, bool isSelectable) => _headers.Add(v);

        internal override IEnumerable<View> AllChildren => _headers.ToList();

        public void SetItemChecked(int position, bool value)
        {
            // Any number of positions is kept and the choice mode is not checked here. Android
            // ignores this call with no choice mode and keeps only one position in single-choice
            // mode.
            if (value)
                CheckedPositions.Add(position);
            else
                CheckedPositions.Remove(position);
        }

        /// <summary>
        /// Headers, then one fresh row view from the adapter per item.
        /// </summary>
        internal override IEnumerable<View> Children
        {
            get
            {
                var rows = _headers.ToList();
                for (int i = 0; Adapter != null && i < Adapter.Count; i++)
                    rows.Add(Adapter.GetView(i, null, this));
                return rows;
            }
        }

        internal void PerformItemClick(int position)
        {
            var row = Children.ElementAt(position);
            // The id is the position here, with headers counted. Android passes the adapter's
            // GetItemId for a row, and -1 for a header.
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, row, position, position));
        }
    }
}

namespace Android.Webkit
{
    public enum CacheModes
    {
        Default = -1
    }

    public class WebSettings : Java.Lang.Object
    {
        public CacheModes CacheMode { get; set; }
        public bool JavaScriptEnabled { get; set; }
    }

    public class WebView : Views.View
    {
        internal string Page;

        public WebView(Content.Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();

        /// <summary>
        /// Only the data is kept here. The base URL, MIME type, encoding and history URL are
        /// ignored and nothing is rendered, while Android renders the data against the base URL.
        /// </summary>
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) => Page = data;
    }
}

namespace Android.Support.V4.Widget
{
    using Android.Views;

    public class DrawerLayout : ViewGroup
    {
        private readonly HashSet<View> _open = new();

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context) { }

        public interface IDrawerListener
        {
        }

        /// <summary>
        /// Drawers (children with a layout_gravity) show only while open.
        /// </summary>
        internal override IEnumerable<View> Children => base.Children.Where(c => c.LayoutGravity == null || _open.Contains(c));

        internal override IEnumerable<View> AllChildren => base.Children;

        /// <summary>
        /// The listener is dropped, so no drawer event reaches it here. Android reports drawer
        /// slides, opens and closes to it.
        /// </summary>
        public void AddDrawerListener(IDrawerListener listener) { }
        public bool IsDrawerOpen(View drawerView) => _open.Contains(drawerView);
        /// <summary>
        /// Any view can be opened here. Android throws IllegalArgumentException for a view that is
        /// not a sliding drawer.
        /// </summary>
        public void OpenDrawer(View drawerView) => _open.Add(drawerView);
        public void CloseDrawer(View drawerView) => _open.Remove(drawerView);
        public void CloseDrawers() => _open.Clear();
    }

    public class ViewDragHelper : Java.Lang.Object
    {
        public static ViewDragHelper Create(ViewGroup forParent, float sensitivity, Callback cb) => new ViewDragHelper();

        /// <summary>
        /// Never intercepts here, and the callback is never called. Android's helper drives drags
        /// through the callback.
        /// </summary>
        public bool ShouldInterceptTouchEvent(MotionEvent ev) => false;

        public void Cancel() { }

        public abstract class Callback : Java.Lang.Object
        {
            public abstract bool TryCaptureView(View child, int pointerId);
            public virtual void OnViewPositionChanged(View changedView, int left, int top, int dx, int dy) { }
            public virtual int ClampViewPositionHorizontal(View child, int left, int dx) => 0;
            public virtual int ClampViewPositionVertical(View child, int top, int dy) => 0;
            public virtual void OnViewCaptured(View capturedChild, int activePointerId) { }
        }
    }
}

namespace Android.Support.Design.Widget
{
    using Android.Views;

    public class NavigationView : Android.Widget.FrameLayout
    {
        internal readonly Menu Menu = new();

        public NavigationView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        internal int CheckedItem;

        public void SetCheckedItem(int id) => CheckedItem = id;

        internal void Select(IMenuItem item) => NavigationItemSelected?.Invoke(this, new NavigationItemSelectedEventArgs(true, item));

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public bool Handled { get; set; }
            public IMenuItem MenuItem { get; }

            public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem)
            {
                Handled = handled;
                MenuItem = menuItem;
            }
        }
    }
}

namespace Android.Support.V7.Widget
{
    using Android.Views;

    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context, IAttributeSet attrs) : base(context) { }
    }

    public class RecyclerView : ViewGroup
    {
        private Adapter _adapter;

        public RecyclerView(Context context, IAttributeSet attrs) : base(context) { }

        public void SetAdapter(Adapter adapter) => _adapter = adapter;
        public void SetLayoutManager(LayoutManager layout) { }

        internal override IEnumerable<View> AllChildren => Enumerable.Empty<View>();

        internal override IEnumerable<View> Children
        {
            get
            {
                for (int i = 0; _adapter != null && i < _adapter.ItemCount; i++)
                {
                    // A new holder is made per item on each read, always of view type 0.
                    // RecyclerView reuses holders and binds only visible items.
                    var holder = _adapter.OnCreateViewHolder(this, 0);
                    _adapter.OnBindViewHolder(holder, i);
                    yield return holder.ItemView;
                }
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            /// <summary>
            /// Does nothing here, while RecyclerView rebinds its visible items.
            /// </summary>
            public void NotifyDataSetChanged() { }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            public View ItemView { get; }

            protected ViewHolder(View itemView) => ItemView = itemView;
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { }
    }

    public class AppCompatDrawableManager : Java.Lang.Object
    {
        public static AppCompatDrawableManager Get() => new AppCompatDrawableManager();

        public Graphics.Drawables.Drawable GetDrawable(Context context, int resId)
        {
            Content.Res.Resources.FileOf(resId, "Drawable", ".png");
            return new Graphics.Drawables.Drawable(Content.Res.Resources.NameOf(resId, "Drawable"));
        }
    }
}
