/*
 * Defines the map pin record and a ListView adapter that shows each pin as a row with name, color
 * bar, family icon and status details. GetView reuses convertView when one is given and caches the
 * row's child lookups in a holder kept in the row's Tag. Each bind hides every optional detail
 * view, then turns on the ones that fit the product family (grain tank level, or a busy or parking
 * icon) and the status (speed when not offline, offline time otherwise). Machines is a public
 * list, so whoever replaces it has to notify the adapter afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using CheckBox = Android.Widget.CheckBox;
using Color = Android.Graphics.Color;

namespace FleetView.Droid
{
    /// <summary>
    /// Flat per-machine record read by both list adapters; Speed and OfflineSince are display
    /// strings, which the infobar splits at their last space into value and unit.
    /// </summary>
    public class MapPinModel
    {
        public long MachineId { get; set; }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string ProductFamily { get; set; }
        /// <summary>
        /// Read as a percentage for the Maehdrescher family; for Haecksler only whether it is above
        /// zero matters.
        /// </summary>
        public int GrainTankLevel { get; set; }

        /// <summary>
        /// Passed to Color.ParseColor when a row or cell is bound.
        /// </summary>
        public string ColorCode { get; set; }

        /// <summary>
        /// Compared case-insensitively with "offline" and "online" by the adapters.
        /// </summary>
        public string Status { get; set; }
        public int Heading { get; set; }
        public string Name { get; set; }
        public string Speed { get; set; }
        public string OfflineSince { get; set; }
    }

    public class MachinelistAdapter : BaseAdapter<MapPinModel>
    {
        readonly LayoutInflater inflater;

        private readonly Context _context;

        /// <summary>
        /// Read on every Count, indexer and GetView call, so after replacing it
        /// NotifyDataSetChanged is needed to keep the list view in step.
        /// </summary>
        public List<MapPinModel> Machines { get; set; }
        
        public MachinelistAdapter(Context context)
        {
            inflater = LayoutInflater.FromContext(context);
            _context = context;
            Machines = new List<MapPinModel>();
        }

        public override MapPinModel this[int index]
        {
            get { return Machines[index]; }
        }

        public override int Count
        {
            get { return Machines.Count; }
        }

        public override long GetItemId(int position)
        {
            // The position doubles as the id, so ids don't stay with a machine when the list
            // changes.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Reuses the recycled row when the list view passes one, and inflates a new row
            // otherwise.
            View rowView = convertView ?? inflater.Inflate(Resource.Layout.row_machine_list, parent, false);

            var machine = Machines[position];

            MachinelistViewHolder viewHolder;

            // A freshly inflated row has no Tag, so its child views are looked up once and the
            // holder is stored on the row; later binds of that recycled row reuse it.
            if ((viewHolder = rowView.Tag as MachinelistViewHolder) == null)
            {
                viewHolder = new MachinelistViewHolder();

                viewHolder.MachineName = rowView.FindViewById<TextView>(Resource.Id.tv_machine_name);

                viewHolder.MachineIcon = rowView.FindViewById<ImageView>(Resource.Id.iv_machine_icon);

                viewHolder.ColorBar = rowView.FindViewById<TextView>(Resource.Id.tv_color_bar);

                viewHolder.StatusIcon = rowView.FindViewById<ImageView>(Resource.Id.iv_status_icon);

                viewHolder.OfflineTimeIcon = rowView.FindViewById<ImageView>(Resource.Id.iv_offline_icon);

                viewHolder.OfflineTimeText = rowView.FindViewById<TextView>(Resource.Id.tv_offline_since);

                viewHolder.OfflineTimeValue = rowView.FindViewById<TextView>(Resource.Id.tv_offline_since_content);

                viewHolder.GrainTankLevelIcon = rowView.FindViewById<ImageView>(Resource.Id.iv_grain_tank_level_icon);

                viewHolder.GrainTankLevelText = rowView.FindViewById<TextView>(Resource.Id.tv_grain_tank_level);

                viewHolder.GrainTankLevelValue = rowView.FindViewById<TextView>(Resource.Id.tv_grain_tank_level_content);

                viewHolder.SpeedIcon = rowView.FindViewById<ImageView>(Resource.Id.iv_speed_icon);

                viewHolder.SpeedText = rowView.FindViewById<TextView>(Resource.Id.tv_speed);

                viewHolder.SpeedValue = rowView.FindViewById<TextView>(Resource.Id.tv_speed_content);

                rowView.Tag = viewHolder;
            }

            // A recycled row keeps the visibilities of the machine bound before, so every optional
            // detail view is reset first.
            viewHolder.OfflineTimeIcon.Visibility = ViewStates.Gone;
            viewHolder.OfflineTimeText.Visibility = ViewStates.Gone;
            viewHolder.OfflineTimeValue.Visibility = ViewStates.Gone;
            viewHolder.GrainTankLevelIcon.Visibility = ViewStates.Gone;
            viewHolder.GrainTankLevelText.Visibility = ViewStates.Gone;
            viewHolder.GrainTankLevelValue.Visibility = ViewStates.Gone;
            viewHolder.SpeedIcon.Visibility = ViewStates.Gone;
            viewHolder.SpeedText.Visibility = ViewStates.Gone;
            viewHolder.SpeedValue.Visibility = ViewStates.Gone;
            // Starts visible and is hidden again below for any status other than offline.
            viewHolder.StatusIcon.Visibility = ViewStates.Visible;

            viewHolder.MachineName.Text = machine.Name;

            viewHolder.ColorBar.SetBackgroundColor(Color.ParseColor(machine.ColorCode));

            // Haecksler and Maehdrescher get their own icons; every other family falls back to the
            // traktor icon.
            if (machine.ProductFamily == "Haecksler")
            {
                viewHolder.MachineIcon.SetImageResource(Resource.Drawable.icon_wl_m_feldhaecksler);
            }
            else if (machine.ProductFamily == "Maehdrescher")
            {
                viewHolder.MachineIcon.SetImageResource(Resource.Drawable.icon_wl_m_maehdrescher);
            }
            else
            {
                viewHolder.MachineIcon.SetImageResource(Resource.Drawable.icon_wl_m_traktor);
            }

            if (machine.ProductFamily == "Maehdrescher")
            {
                viewHolder.GrainTankLevelIcon.Visibility = ViewStates.Visible;
                viewHolder.GrainTankLevelText.Visibility = ViewStates.Visible;
                viewHolder.GrainTankLevelValue.Visibility = ViewStates.Visible;

                // Same thresholds as the infobar, but the low band uses black: a level of 95 gives
                // red, 80 gives yellow and 40 gives black.
                string mode = machine == null || machine.GrainTankLevel < 70 ? "black" : (machine.GrainTankLevel < 90 ? "yellow" : "red");
                int resId = _context.Resources.GetIdentifier(
                    string.Format("value_icon_list_korntank_{0}", mode), "drawable", _context.PackageName);
                viewHolder.GrainTankLevelIcon.SetImageResource(resId);
                
                viewHolder.GrainTankLevelText.Text = _context.GetString(Resource.String.grain_tank_level);
                // Adds a percent sign; a negative level shows as "0%".
                viewHolder.GrainTankLevelValue.Text = (machine.GrainTankLevel < 0 ? "0" : machine.GrainTankLevel.ToString()) + "%";
            }

            if (machine.ProductFamily == "Haecksler")
            {
                viewHolder.GrainTankLevelIcon.Visibility = ViewStates.Visible;
                viewHolder.GrainTankLevelText.Visibility = ViewStates.Visible;
                // The label is cleared so a row recycled from a Maehdrescher doesn't keep its
                // text; the value view stays hidden for this family.
                viewHolder.GrainTankLevelText.Text = string.Empty;

                // Any level above zero shows the busy icon; zero or below shows parking.
                if (machine.GrainTankLevel > 0)
                {
                    viewHolder.GrainTankLevelIcon.SetImageResource(Resource.Drawable.value_icon_list_busy);
                }
                else
                {
                    viewHolder.GrainTankLevelIcon.SetImageResource(Resource.Drawable.value_icon_list_parking);
                }
            }

            // Any status other than "offline", ignoring case, shows the Speed string as it is.
            if (machine.Status.ToLowerInvariant() != "offline")
            {
                viewHolder.StatusIcon.Visibility = ViewStates.Gone;
                viewHolder.SpeedIcon.Visibility = ViewStates.Visible;
                viewHolder.SpeedText.Visibility = ViewStates.Visible;
                viewHolder.SpeedValue.Visibility = ViewStates.Visible;

                viewHolder.SpeedText.Text = _context.GetString(Resource.String.value_description_speed);
                viewHolder.SpeedValue.Text = machine.Speed;
            }
            else
            {
                viewHolder.OfflineTimeIcon.Visibility = ViewStates.Visible;
                viewHolder.OfflineTimeText.Visibility = ViewStates.Visible;
                viewHolder.OfflineTimeValue.Visibility = ViewStates.Visible;

                viewHolder.OfflineTimeText.Text = _context.GetString(Resource.String.value_description_offline);
                // A null, empty or blank OfflineSince shows " - ".
                viewHolder.OfflineTimeValue.Text = string.IsNullOrWhiteSpace(machine.OfflineSince) ? " - " : machine.OfflineSince;
            }

            return rowView;
        }
    }

    /// <summary>
    /// Derives from Java.Lang.Object so it can be stored in a View's Tag.
    /// </summary>
    internal class MachinelistViewHolder : Java.Lang.Object
    {
        public TextView ColorBar { get; set; }

        public ImageView MachineIcon { get; set; }

        public TextView MachineName { get; set; }

        public ImageView StatusIcon { get; set; }

        public ImageView OfflineTimeIcon { get; set; }

        public TextView OfflineTimeText { get; set; }
        public TextView OfflineTimeValue { get; set; }

        public ImageView GrainTankLevelIcon { get; set; }

        public TextView GrainTankLevelText { get; set; }

        public TextView GrainTankLevelValue { get; set; }

        public ImageView SpeedIcon { get; set; }

        public TextView SpeedText { get; set; }

        public TextView SpeedValue { get; set; }
    }
}
