/*
 * Shows the working groups held by the application's communication client in a list built in code.
 * The adapter's list is refilled from the client on every resume. The row click handler is added
 * on resume and removed on pause, so pausing and resuming do not stack handlers. A tapped row
 * starts the details activity with that group's id, and the menu item starts the selection
 * activity.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace FleetView.Droid
{
    /// <summary>
    /// Lists the followed working groups; a row opens its details, the menu the selection list.
    /// </summary>
    public class WorkGroupsFragment : Fragment
    {
        private ListView _listView;
        private WorkGroupsAdapter _adapter;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetHasOptionsMenu(true);
            Activity.Title = GetString(Resource.String.workgroups_title);
            // The adapter is made without check boxes, and before OnCreateView, which hands it to
            // the list.
            _adapter = new WorkGroupsAdapter(Activity, false);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The list is built in code, so no layout resource is needed.
            _listView = new ListView(inflater.Context);
            _listView.Id = Resource.Id.workGroupsListView;
            _listView.Adapter = _adapter;
            return _listView;
        }

        public override void OnResume()
        {
            base.OnResume();
            // The followed groups may have changed on the selection screen.
            _adapter.Workgroups = ((FleetViewApplication)Activity.Application).CommunicationClient.Workgroups.Where(w => w != null).ToList();
            _adapter.NotifyDataSetChanged();
            _listView.ItemClick += ListView_ItemClick;
        }

        public override void OnPause()
        {
            _listView.ItemClick -= ListView_ItemClick;
            base.OnPause();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.workgroups, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.menu_select_workgroups)
            {
                Activity.StartActivity(new Intent(Activity, typeof(WorkGroupsListActivity)));
                // True tells Android the item is handled, so the base handling is skipped.
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var intent = new Intent(Activity, typeof(WorkGroupDetailsActivity));
            intent.PutExtra("WorkGroupId", _adapter.Workgroups[e.Position].Id);
            Activity.StartActivity(intent);
        }
    }
}
