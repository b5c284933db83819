/*
 * Fills a RecyclerView strip with one cell per map pin, each cell sized to an equal share of the
 * screen width. UpdateMachines swaps in a new list, and when the count changes from a non-empty
 * list it sets a flag that makes OnBindViewHolder resize every cell it binds; OnCreateViewHolder
 * sizes new cells the same way. OnBindViewHolder first hides the optional views, then shows either
 * a grain tank level with speed or a status icon with speed or offline time, depending on product
 * family and status, and finally paints the color bar. UpdateMachines raises no change
 * notification, so the caller has to do that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using FleetView.Core.Api;
using Java.Lang;

namespace FleetView.Droid
{
    public class MachineInfobarAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Set by UpdateMachines once the item count changes from a non-empty list; while set,
        /// every bind recomputes the cell width, because cells created for the old count keep their
        /// old width.
        /// </summary>
        private bool _updateCellView;
        /// <summary>
        /// Replaced as a whole by UpdateMachines; ItemCount and the cell width both depend on its
        /// count.
        /// </summary>
        private List<MapPinModel> _machines;
        private Context _context;

        public override int ItemCount
        {
            get { return _machines.Count; }
        }

        public MachineInfobarAdapter(Context context)
        {
            _machines = new List<MapPinModel>();
            _context = context;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (_updateCellView)
            {
                DisplayMetrics displaymetrics = _context.Resources.DisplayMetrics;
                int screenWidth = displaymetrics.WidthPixels;

                // Equal share of the screen width, e.g. a 1080-pixel-wide screen with 3 machines
                // gives each cell 360 pixels.
                holder.ItemView.LayoutParameters.Width = screenWidth / _machines.Count;
            }

            var viewHolder = (MachineInfoBarCellViewHolder)holder;

            MapPinModel machine = _machines[position];

            // Recycled holders keep the visibilities of the item bound before, so the optional
            // views are reset to hidden and each branch turns on only what it needs.
            viewHolder.GrainTankLevelValue.Visibility = ViewStates.Gone;
            viewHolder.GrainTankIcon.Visibility = ViewStates.Gone;
            viewHolder.StatusIcon.Visibility = ViewStates.Gone;
            viewHolder.PercentTextView.Visibility = ViewStates.Invisible;

            if (machine.ProductFamily == "Maehdrescher")
            {
                if (machine.Status.ToLowerInvariant() == "online")
                {
                    viewHolder.PercentTextView.Visibility = ViewStates.Visible;
                    
                    // Below 70 picks grey, 70 to 89 yellow, 90 and above red; e.g. a level of 75
                    // resolves the drawable value_icon_list_korntank_yellow by name at run time.
                    var mode = (machine.GrainTankLevel < 70 ? "grey" : (machine.GrainTankLevel < 90 ? "yellow" : "red"));
                    var resId = _context.Resources.GetIdentifier(
                        string.Format("value_icon_list_korntank_{0}", mode), "drawable", _context.PackageName);
                    viewHolder.GrainTankIcon.SetImageResource(resId);

                    viewHolder.GrainTankIcon.Visibility = ViewStates.Visible;
                    // A negative level is shown as 0.
                    viewHolder.GrainTankLevelValue.Text = machine.GrainTankLevel < 0 ? "0" : machine.GrainTankLevel.ToString();
                    viewHolder.GrainTankLevelValue.Visibility = ViewStates.Visible;
                    // Speed is split at its last space into number and unit: "12.5 km/h" gives
                    // "12.5" here and " km/h" (with its leading space) on the next line; a speed
                    // without a space is shown whole, with km/h as the unit.
                    viewHolder.RightValueTextView.Text = machine.Speed == null ? "-" : (machine.Speed.Contains(" ") ? machine.Speed.Remove(machine.Speed.LastIndexOf(' ')) : machine.Speed);
                    viewHolder.UnitTextView.Text = machine.Speed == null ? "-" : (machine.Speed.Contains(" ") ? machine.Speed.Substring(machine.Speed.LastIndexOf(' ')) : "km/h");
                }
                else
                {
                    viewHolder.StatusIcon.SetImageResource(Resource.Drawable.map_icon_vorsatz_red);
                    viewHolder.StatusIcon.Visibility = ViewStates.Visible;
                    viewHolder.UnitTextView.Text = "h";
                    // Offline cells show the part of OfflineSince before its last space, with h as
                    // the unit; a value without a space is shown whole.
                    viewHolder.RightValueTextView.Text = machine.OfflineSince == null ? "-" : (machine.OfflineSince.Contains(" ") ? machine.OfflineSince.Remove(machine.OfflineSince.LastIndexOf(' ')) : machine.OfflineSince);
                }
            }
            else
            {
                // Other families switch on Status equal to "offline" in any case, while the branch
                // above tests for "online"; any other status counts as online here.
                var offline = machine.Status.ToLowerInvariant() == "offline";

                if (!string.IsNullOrWhiteSpace(machine.Speed))
                {
                    viewHolder.UnitTextView.Text = offline ? "h" : (machine.Speed.Contains(" ") ? machine.Speed.Substring(machine.Speed.LastIndexOf(' ')) : "km/h");

                }
                else
                {
                    viewHolder.UnitTextView.Text = offline ? "h" : "km/h";
                }

                if (offline)
                {
                    // Here a value without a space shows "-", whereas the first branch shows such
                    // a value whole.
                    if (machine.OfflineSince != null && machine.OfflineSince.Contains(" "))
                    {
                        viewHolder.RightValueTextView.Text = machine.OfflineSince.Remove(machine.OfflineSince.LastIndexOf(' '));
                    }
                    else
                    {
                        viewHolder.RightValueTextView.Text = "-";
                    }
                }
                else
                {
                    if (machine.Speed != null && machine.Speed.Contains(" "))
                    {
                        viewHolder.RightValueTextView.Text = machine.Speed.Remove(machine.Speed.LastIndexOf(' '));
                    }
                    else
                    {
                        viewHolder.RightValueTextView.Text = "-";
                    }
                }
                
                // Resolves map_icon_vorsatz_grey or map_icon_vorsatz_green by name.
                var resId = _context.Resources.GetIdentifier(string.Format("map_icon_vorsatz_{0}", (offline ? "grey" : "green")),
                                                                          "drawable", _context.PackageName);

                viewHolder.StatusIcon.SetImageResource(resId);
                viewHolder.StatusIcon.Visibility = ViewStates.Visible;
            }

            // ColorCode goes through Color.ParseColor, so it has to be a string that method
            // accepts, such as "#RRGGBB".
            viewHolder.ColorBar.SetBackgroundColor(Android.Graphics.Color.ParseColor(machine.ColorCode));
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            DisplayMetrics displaymetrics = _context.Resources.DisplayMetrics;
            int screenWidth = displaymetrics.WidthPixels;
                
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.machine_infobar_cell, parent, false);
            // New cells get the same equal width share and a height of -1, which is match parent.
            view.LayoutParameters = new Android.Widget.LinearLayout.LayoutParams(screenWidth/_machines.Count, -1);
            return new MachineInfoBarCellViewHolder(view);
        }

       

        public void UpdateMachines(List<MapPinModel> machines)
        {
            // The resize flag is raised only when the old list was non-empty and the count
            // differs; a first load from an empty list relies on the sizing in OnCreateViewHolder.
            if(_machines.Count != 0 && _machines.Count != machines.Count)
            {
                _updateCellView = true;
            }
            _machines = machines;
        }
    }

    /// <summary>
    /// Looks up the cell's child views once per inflated cell, so binding doesn't search the view
    /// tree again.
    /// </summary>
    internal class MachineInfoBarCellViewHolder : RecyclerView.ViewHolder
    {
        public ImageView StatusIcon { get; set; }

        public ImageView GrainTankIcon { get; set; }

        public TextView GrainTankLevelValue { get; set; }

        public TextView RightValueTextView { get; set; }

        /// <summary>
        /// Used only for its background color.
        /// </summary>
        public TextView ColorBar { get; set; }

        public TextView UnitTextView { get; set; }
        public TextView PercentTextView { get; set; }

        public MachineInfoBarCellViewHolder(View view) : base(view)
        {
            StatusIcon = view.FindViewById<ImageView>(Resource.Id.iv_machine_state);
            GrainTankIcon = view.FindViewById<ImageView>(Resource.Id.iv_machine_tank);
            GrainTankLevelValue = view.FindViewById<TextView>(Resource.Id.tv_machine_tank);
            RightValueTextView = view.FindViewById<TextView>(Resource.Id.tv_machine_speed);
            ColorBar = view.FindViewById<TextView>(Resource.Id.tv_color_bar);
            UnitTextView = view.FindViewById<TextView>(Resource.Id.tv_machine_unit);
            PercentTextView = view.FindViewById<TextView>(Resource.Id.tv_machine_percent);
        }
    }
}
