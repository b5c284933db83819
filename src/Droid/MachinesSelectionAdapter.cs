/*
 * Shows machines for selection in a ListView and highlights those whose id is in the current work
 * group. Which id counts depends on ShowDonorname: MachineIds when false, CouplingIds when true,
 * and in that mode each row also shows the donor of the coupling that holds the machine.
 * NotifyDataSetChanged is overridden to refresh the selected ids from SelectedWorkGroup, so
 * SelectedWorkGroup has to be set before the first notification.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Color = Android.Graphics.Color;
using FleetView.Core.Api;
using Android.Content;
using Java.Lang;

namespace FleetView.Droid
{
    public class MachinesSelectionAdapter : BaseAdapter<Machine>
    {
        readonly LayoutInflater inflater;
        private readonly Context _context;
        /// <summary>
        /// Empty until the first NotifyDataSetChanged; after that it holds the MachineIds or
        /// CouplingIds of SelectedWorkGroup.
        /// </summary>
        private List<long> _selectedMachineIds;
        
        public List<Machine> Machines { get; set; }

        public bool ShowDonorname { get; set; }

        public List<Coupling> Couplings { get; set; }

        public WorkGroup SelectedWorkGroup { get; set; }

        public MachinesSelectionAdapter(Context context)
        {
            inflater = LayoutInflater.FromContext(context);
            _context = context;
            Machines = new List<Machine>();
            Couplings = new List<Coupling>();
            _selectedMachineIds = new List<long>();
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
            View rowView = convertView ?? inflater.Inflate(Resource.Layout.row_select_machine, parent, false);

            var machine = Machines[position];

            MachineSelectionViewHolder viewHolder;

            // A freshly inflated row has no Tag, so its child views are looked up once and the
            // holder is stored on the row.
            if ((viewHolder = rowView.Tag as MachineSelectionViewHolder) == null)
            {
                viewHolder = new MachineSelectionViewHolder();
            
                viewHolder.Title = rowView.FindViewById<TextView>(Resource.Id.tv_title);
                viewHolder.Icon = rowView.FindViewById<ImageView>(Resource.Id.iv_icon);
                viewHolder.MachineName = rowView.FindViewById<TextView>(Resource.Id.tv_machine_name);
                viewHolder.DonorName = rowView.FindViewById<TextView>(Resource.Id.tv_donor_name);

                rowView.Tag = viewHolder;
            }

            viewHolder.Icon.SetImageBitmap(null);

            string icon = string.Empty;
            // Families map to an icon name suffix, with "combine" sharing the Maehdrescher icon
            // and anything else getting traktor; e.g. Haecksler resolves icon_wg_m_feldhaecksler
            // by name.
            if (machine.ProductFamily == "Haecksler")
            {
                icon = "feldhaecksler";
            }
            else if (machine.ProductFamily == "Maehdrescher" || machine.ProductFamily == "combine")
            {
                icon = "maehdrescher";
            }
            else
            {
                icon = "traktor";
            }

            viewHolder.Icon.SetImageResource(_context.Resources.GetIdentifier(string.Format("icon_wg_m_{0}", icon),
                                                                              "drawable", _context.PackageName));

            // The list holds MachineIds or CouplingIds depending on ShowDonorname, so the machine's
            // id of that kind is looked up.
            if (_selectedMachineIds.Contains(ShowDonorname ? machine.CouplingId : machine.MachineId))
            { 
                rowView.SetBackgroundColor(Color.LightGray);
            }
            else
            {
                rowView.SetBackgroundColor(Color.Transparent);
            }

            // Exactly one layout is shown: the single title without donors, or machine name plus
            // donor name with them.
            if (!ShowDonorname)
            {
                viewHolder.Title.Text = machine.Name;
                
                viewHolder.Title.Visibility = ViewStates.Visible;
               viewHolder.MachineName.Visibility = ViewStates.Gone;
                viewHolder.DonorName.Visibility = ViewStates.Gone;
            }
            else
            {
                viewHolder.MachineName.Visibility = ViewStates.Visible;
                viewHolder.DonorName.Visibility = ViewStates.Visible;

                viewHolder.Title.Visibility = ViewStates.Gone;

                // Scans every coupling for the machine's MachineId; if several couplings hold it,
                // the last one found sets the texts.
                foreach (Coupling coupling in Couplings)
                {
                    foreach (Machine coupledMachine in coupling.CoupledMachines)
                    {
                        if (coupledMachine.MachineId == machine.MachineId)
                        {
                            viewHolder.MachineName.Text = machine.Name;
                            viewHolder.DonorName.Text = coupling.DonorName;
                        }
                    }
                }
            }

            return rowView;
        }

        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();

            // Picks the id list for the current mode, so SelectedWorkGroup has to be set before
            // this is called.
            if (!ShowDonorname)
            {
                _selectedMachineIds = SelectedWorkGroup.MachineIds;
            }
            else
            {
                _selectedMachineIds = SelectedWorkGroup.CouplingIds;
            }
        }
    }

    /// <summary>
    /// Derives from Java.Lang.Object so it can be stored in a View's Tag.
    /// </summary>
    internal class MachineSelectionViewHolder : Java.Lang.Object
    {
        public TextView Title { get; set; }

        public ImageView Icon { get; set; }

        public TextView MachineName { get; set; }

        public TextView DonorName { get; set; }
        
    }
}
