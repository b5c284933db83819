/*
 * Supplies the machine rows of one section. Own machines show their name; borrowed machines show
 * their name and the lending party's name, looked up in Couplings. Rows recycle views through a
 * holder kept on each view's Tag, so each branch of GetView sets the visibility of the views it
 * uses. NotifyDataSetChanged puts one blank Machine into an empty list, and GetView hides every
 * field of a row when the first entry has MachineId 0.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using FleetView.Core.Api;

namespace FleetView.Droid
{
    public class WorkGroupDetailsAdapter : BaseAdapter<Machine>
    {
        private readonly LayoutInflater inflater;
        private readonly Context _context;

        public List<Machine> Machines { get; set; }
        /// <summary>
        /// Empty until set; GetView then leaves donor names blank.
        /// </summary>
        public List<Coupling> Couplings { get; set; }

        public WorkGroupDetailsAdapter(Context context)
        {
            inflater = LayoutInflater.FromContext(context);
            _context = context;
            Machines = new List<Machine>();
            Couplings = new List<Coupling>();
        }

        public override Machine this[int index]
        {
            get { return Machines[index]; }
        }

        public override int Count
        {
            get { return Machines.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Inflated with the parent for correct layout params but not attached; the list
            // attaches it.
            var newView = convertView ?? inflater.Inflate(Resource.Layout.adapter_workGroup_machines, parent, false);
            var machine = Machines[position];

            var holder = newView.Tag as WorkGroupDetailsViewHolder;
            if (holder == null)
            {
                holder = new WorkGroupDetailsViewHolder
                {
                    MachineName = newView.FindViewById<TextView>(Resource.Id.machineName),
                    Icon = newView.FindViewById<ImageView>(Resource.Id.icon),
                    ExternalMachineName = newView.FindViewById<TextView>(Resource.Id.externalMachineName),
                    DonorName = newView.FindViewById<TextView>(Resource.Id.donorName)
                };

                newView.Tag = holder;
            }

            // hide empty list items
            if (Machines[0].MachineId == 0)
            {
                // The test reads the first entry, not the row at position; all four views, icon
                // included, are hidden, leaving a blank row.
                holder.MachineName.Visibility = ViewStates.Gone;
                holder.Icon.Visibility = ViewStates.Gone;
                holder.ExternalMachineName.Visibility = ViewStates.Gone;
                holder.DonorName.Visibility = ViewStates.Gone;
                return newView;
            }

            holder.Icon.Visibility = ViewStates.Visible;
            // Clears the icon left by a recycled row before the new one is set.
            holder.Icon.SetImageBitmap(null);

            // Two product family values pick their own icon names; any other value, null included,
            // falls back to the third.
            string productImg = string.Empty;
            if (machine.ProductFamily == "Haecksler")
                productImg = "feldhaecksler";
            else if (machine.ProductFamily == "Maehdrescher" || machine.ProductFamily == "combine")
                productImg = "maehdrescher";
            else
                productImg = "traktor";

            // The drawable is looked up by name at run time, e.g. icon_wg_m_traktor, within this
            // app's package.
            holder.Icon.SetImageResource(
                _context.Resources.GetIdentifier(
                    string.Format("icon_wg_m_{0}", productImg),
                    "drawable", _context.PackageName));

            // external machine
            if (machine.CouplingId != 0)
            {
                // A borrowed machine shows its name in the external label and hides the
                // own-machine label.
                holder.MachineName.Visibility = ViewStates.Gone;
                holder.ExternalMachineName.Visibility = ViewStates.Visible;
                holder.DonorName.Visibility = ViewStates.Visible;
                holder.ExternalMachineName.Text = machine.Name;

                // The donor comes from the coupling that lists this MachineId; if several match,
                // the last one wins, and with none the label stays empty.
                holder.DonorName.Text = string.Empty;
                foreach (var coupling in Couplings)
                {
                    foreach (var m in coupling.CoupledMachines)
                    {
                        if (machine.MachineId == m.MachineId)
                        {
                            holder.DonorName.Text = coupling.DonorName;
                        }
                    }
                }
            }
            else
            {
                // An own machine shows only its name; the borrowed-machine views are hidden, since
                // a recycled view may have shown them.
                holder.MachineName.Text = machine.Name;
                holder.MachineName.Visibility = ViewStates.Visible;
                holder.ExternalMachineName.Visibility = ViewStates.Gone;
                holder.DonorName.Visibility = ViewStates.Gone;
            }

            return newView;
        }

        public override void NotifyDataSetChanged()
        {
            // The placeholder is added before notifying, so the list reads the count with it.
            // Callers that assign Machines must call this to get the blank row when the list is
            // empty.
            if (Machines.Count == 0)
            {
                Machines.Add(new Machine());
            }

            base.NotifyDataSetChanged();
        }
    }

    /// <summary>
    /// Holds a row's views on its Tag so FindViewById runs once per inflated view.
    /// </summary>
    internal class WorkGroupDetailsViewHolder : Java.Lang.Object
    {
        public TextView MachineName { get; set; }
        public ImageView Icon { get; set; }
        public TextView ExternalMachineName { get; set; }
        public TextView DonorName { get; set; }
    }
}
