// Stand-in for AndroidX.RecyclerView.Widget: the list holds one row view per adapter item, made and bound
// by the adapter whenever the adapter reports a change.
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    /// <summary>
    /// Each change drops all rows and makes and binds a new holder, view type 0, for every item,
    /// where RecyclerView binds only visible rows, reuses holders and asks for view types.
    /// </summary>
    public class RecyclerView : ViewGroup
    {
        Adapter adapter;

        public RecyclerView(Context context) : base(context)
        {
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal RecyclerView Owner { get; set; }

            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public void NotifyDataSetChanged()
            {
                Owner?.Rebind();
            }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView;
            }

            public View ItemView { get; }
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
        }

        public IList<ItemDecoration> ItemDecorations { get; } = new List<ItemDecoration>();

        public LayoutManager Layout { get; private set; }

        /// <summary>
        /// Only stored: nothing here lays the rows out by it.
        /// </summary>
        public void SetLayoutManager(LayoutManager layout)
        {
            Layout = layout;
        }

        public void AddItemDecoration(ItemDecoration decor)
        {
            ItemDecorations.Add(decor);
        }

        public void SetAdapter(Adapter value)
        {
            adapter = value;
            adapter.Owner = this;
            Rebind();
        }

        void Rebind()
        {
            while (ChildCount > 0)
                RemoveView(GetChildAt(0));
            for (var position = 0; position < adapter.ItemCount; position++)
            {
                var holder = adapter.OnCreateViewHolder(this, 0);
                adapter.OnBindViewHolder(holder, position);
                AddView(holder.ItemView);
            }
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Vertical = 1;

        public LinearLayoutManager(Context context)
        {
        }

        public int Orientation { get; set; } = Vertical;
    }

    public class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public DividerItemDecoration(Context context, int orientation)
        {
        }
    }
}
