using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using Pelravel.CustomForms.Droid.Models;

namespace Pelravel.CustomForms.Droid.Adapters
{
    /// <summary>
    /// This class populates a recycler view with selectable items
    /// <para>All the items are wrapped inside <see cref="CheckBoxListItem"/></para>
    /// </summary>
    public class SearchDialogAdapter : RecyclerView.Adapter, View.IOnClickListener, CompoundButton.IOnCheckedChangeListener
    {
        /// <summary>
        /// Item selection listener event handler
        /// </summary>
        public event EventHandler<int> ItemClick;


        private bool _isItemRefresh;
        private LayoutInflater _inflater;
        private Context _context;
        private List<CheckBoxListItem> _mainList;
        private Android.Runtime.JavaList<CheckBoxListItem> _arrayList;

        private bool _isSingleSelect;

        /// <summary>
        /// Event handler used when a view is clicked
        /// </summary>
        /// <param name="v"></param>
        public void OnClick(View v)
        {
            // A row tap flips the checkbox, which then reports through OnCheckedChanged.
            var viewHolder = v.Tag as SelectViewHolder;
            if (viewHolder != null)
            {
                var newValue = !viewHolder.Checkbox.Checked;
                viewHolder.Checkbox.Checked = newValue;
            }
        }

        /// <summary>
        /// Checkbox handler changed listener
        /// </summary>
        /// <param name="buttonView"></param>
        /// <param name="isChecked"></param>
        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            // The checkbox tag holds the bound position within the current filtered list, set in
            // OnBindViewHolder.
            var position = (((View)buttonView).Tag as Integer).IntValue();
            _mainList.ElementAtOrDefault(position).Selected = isChecked;
            // Changes caused by binding a recycled row are not reported as user picks; the check
            // animation is skipped so the row shows its state at once.
            if (!_isItemRefresh)
            {
                OnItemClick(position);
            }
            else
            {
                buttonView.JumpDrawablesToCurrentState();
            }
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="context">Context context</param>
        /// <param name="items">List of <see cref="CheckBoxListItem"/> items</param>
        /// <param name="isSingleSelect">Single selection flag</param>
        public SearchDialogAdapter(Context context, List<CheckBoxListItem> items, bool isSingleSelect)
        {
            _context = context;
            // The caller's list becomes the shown list and is cleared and refilled in place by
            // Filter.
            _mainList = items;
            _inflater = LayoutInflater.From(context);
            // Keeps a separate copy of every item so filtering can rebuild the shown list; items
            // removed from the shown list remain here.
            _arrayList = new Android.Runtime.JavaList<CheckBoxListItem>(items);
            _isSingleSelect = isSingleSelect;
        }

        /// <summary>
        /// Retrieve a <see cref="CheckBoxListItem"/> at a specific position.
        /// </summary>
        /// <param name="position">Position of the item</param>
        /// <returns>A <see cref="CheckBoxListItem"/> type object</returns>
        public CheckBoxListItem GetCheckBoxItem(int position)
        {
            return _mainList.ElementAtOrDefault(position);
        }

        /// <summary>
        /// Number of items currently displayed 
        /// </summary>
        public override int ItemCount => _mainList.Count;

        /// <summary>
        /// Filter list based on a character sequence.
        /// </summary>
        /// <param name="charText">String used to match an item</param>
        public void Filter(string charText)
        {
            // An empty search restores every item; otherwise an item stays when its title or
            // subtitle contains the text, ignoring case.
            charText = charText.ToLower();
            _mainList.Clear();
            if (charText.Length == 0)
            {
                _mainList.AddRange(_arrayList);
            }
            else
            {
                foreach (var item in _arrayList)
                {
                    if (item.Title.ToLower().Contains(charText) || item.Subtitle.ToLower().Contains(charText))
                    {
                        _mainList.Add(item);
                    }
                }
            }
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Bind view holder with data
        /// </summary>
        /// <param name="holder">View holder</param>
        /// <param name="position">Current item position</param>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var selectViewHolder = holder as SelectViewHolder;
            if (selectViewHolder == null)
            {
                return;
            }

            // The flag stays set while the checked state is restored, so OnCheckedChanged treats
            // that change as a refresh.
            _isItemRefresh = true;
            var checkBoxListItem = GetCheckBoxItem(position);
            selectViewHolder.Position = position;
            selectViewHolder.Title.Text = checkBoxListItem.Title;
            selectViewHolder.Subtitle.Text = checkBoxListItem.Subtitle;
            selectViewHolder.Checkbox.Tag = position;
            // A recycled row keeps the listener it already has, so it is attached only once per
            // view.
            if (!selectViewHolder.MainLayout.HasOnClickListeners)
            {
                selectViewHolder.MainLayout.SetOnClickListener(this);
            }
            // Detaching first stops the listener from firing for the previous position this
            // recycled view was bound to.
            selectViewHolder.Checkbox.SetOnCheckedChangeListener(null);
            selectViewHolder.Checkbox.SetOnCheckedChangeListener(this);
            selectViewHolder.Checkbox.Checked = checkBoxListItem.Selected;
            _isItemRefresh = false;
        }

        /// <summary>
        /// Create a view holder
        /// </summary>
        /// <param name="parent">Parent view</param>
        /// <param name="viewType">View type</param>
        /// <returns>A <see cref="SelectViewHolder"/></returns>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = _inflater.Inflate(Resource.Layout.SelectionListViewItem, parent, false);
            var viewHolder = new SelectViewHolder(view);
            // The item view carries its holder so OnClick can find the checkbox to toggle.
            view.Tag = viewHolder;
            return viewHolder;
        }

        /// <summary>
        /// Handler invoked when user selects an item from the list.
        /// </summary>
        /// <param name="position">Position of the selected item</param>
        private void OnItemClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }

        /// <summary>
        /// Provide a reference to the type of views you're using.
        /// </summary>
        private class SelectViewHolder : RecyclerView.ViewHolder
        {
            public int Position;
            public RelativeLayout MainLayout;
            public TextView Title;
            public TextView Subtitle;
            public CheckBox Checkbox;

            public SelectViewHolder(View itemView) : base(itemView)
            {
                MainLayout = itemView as RelativeLayout;
                Title = itemView.FindViewById<TextView>(Resource.Id.Title);
                Subtitle = itemView.FindViewById<TextView>(Resource.Id.Subtitle);
                Checkbox = itemView.FindViewById<CheckBox>(Resource.Id.Check);
            }
        }
    }
}
