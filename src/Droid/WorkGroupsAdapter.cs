/*
 * Binds a list of working groups to rows that show each group's name, reusing the row view the
 * list hands back when there is one. When built for the selection list, each row also shows a
 * check box that is ticked when the application's communication client holds a group with the same
 * id; otherwise the box is hidden.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using FleetView.Core.Api;

namespace FleetView.Droid
{
    /// <summary>
    /// Lists working groups by name; in the selection list it also shows whether each is followed.
    /// </summary>
    public class WorkGroupsAdapter : BaseAdapter<WorkGroup>
    {
        private readonly LayoutInflater _inflater;
        private readonly Context _context;
        private readonly bool _showFollowed;

        public List<WorkGroup> Workgroups { get; set; }

        public WorkGroupsAdapter(Context context, bool showFollowed)
        {
            _inflater = LayoutInflater.FromContext(context);
            _context = context;
            _showFollowed = showFollowed;
            Workgroups = new List<WorkGroup>();
        }

        public override WorkGroup this[int index]
        {
            get { return Workgroups[index]; }
        }

        public override int Count
        {
            get { return Workgroups.Count; }
        }

        public override long GetItemId(int position)
        {
            // The row position serves as the item id, so ids shift whenever Workgroups is replaced
            // or reordered.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? _inflater.Inflate(Resource.Layout.row_workgroup, parent, false);
            var workgroup = Workgroups[position];

            view.FindViewById<TextView>(Resource.Id.tv_title).Text = workgroup.Name;

            var followed = view.FindViewById<CheckBox>(Resource.Id.cb_followed);
            followed.Visibility = _showFollowed ? ViewStates.Visible : ViewStates.Gone;
            // This is set on every call, so a reused row never keeps the tick of the group it
            // showed before; null entries in the client's list are skipped.
            followed.Checked = ((FleetViewApplication)_context.ApplicationContext).CommunicationClient.Workgroups.Any(w => w != null && w.Id == workgroup.Id);

            return view;
        }
    }
}
