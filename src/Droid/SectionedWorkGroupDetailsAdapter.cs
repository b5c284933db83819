/*
 * Merges several child adapters into one ListView list, with a header row before each section's
 * rows. Count, GetItemViewType and GetView each walk Sections in order. They subtract each
 * section's size (its rows plus one header) from the position until it falls inside a section,
 * then hand that section's adapter the position less one. Header rows are plain caption views, or,
 * for an admin, views with an edit button whose click opens MachinesSelectionActivity with the
 * shared WorkGroup serialized to JSON. The owner must keep WorkGroup current, since headers and
 * the click read it at the moment they run.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using FleetView.Core.Api;
using Java.Lang;
using Newtonsoft.Json;

namespace FleetView.Droid
{
    public class SectionedWorkGroupDetailsAdapter : BaseAdapter<Section>
    {
        /// <summary>
        /// View type 0 is reserved for every header; child view types are shifted past it and past
        /// the types of earlier sections.
        /// </summary>
        private const int TYPE_SECTION_HEADER = 0;
        private LayoutInflater _inflater;
        private Context _context;
        /// <summary>
        /// Chooses the editable header layout in GetView; fixed at construction.
        /// </summary>
        private bool _isAdmin;

        /// <summary>
        /// Read by admin headers to pick the edit or plus icon, and serialized whole when the edit
        /// button is clicked; it is an empty WorkGroup until the owner assigns one.
        /// </summary>
        public WorkGroup WorkGroup { get; set; }

        public SectionedWorkGroupDetailsAdapter(Context context, bool isAdmin)
        {
            _inflater = LayoutInflater.From(context);
            Sections = new List<Section>();
            _context = context;
            _isAdmin = isAdmin;
            WorkGroup = new WorkGroup();
        }

        public List<Section> Sections { get; set; }

        public override int Count
        {
            get
            {
                // Example: sections with 2 and 3 machines give (2 + 1) + (3 + 1) = 7 rows.
                var total = 0;
                foreach (var section in Sections)
                {
                    // add +1 for header
                    total += (section.Adapter.Count + 1);
                }
                return total;
            }
        }

        public override int ViewTypeCount
        {
            get
            {
                // Starts at 1 for the shared header type, then reserves each child's range; two
                // children using one view type each give 3.
                var total = 1;
                foreach (var section in Sections)
                {
                    total += section.Adapter.ViewTypeCount;
                }
                return total;
            }
        }

        /// <summary>
        /// Indexed by section, not by list position, so this[1] is the second section whatever rows
        /// precede it.
        /// </summary>
        public override Section this[int index]
        {
            get { return Sections[index]; }
        }

        /// <summary>
        /// Reports that rows may differ in being enabled, so the list consults IsEnabled per row
        /// instead of assuming every row is enabled.
        /// </summary>
        public override bool AreAllItemsEnabled()
        {
            return false;
        }

        public override int GetItemViewType(int position)
        {
            // Example with sections of 2 and 3 rows, each child with one type: position 4 skips
            // the first section (size 3) to become 1 with offset 2, then lands on the second
            // section's first machine and returns 2 + 0 = 2; a position past the last row returns
            // -1.
            var typeOffset = TYPE_SECTION_HEADER + 1;
            foreach (var section in Sections)
            {
                if (position == 0)
                    return TYPE_SECTION_HEADER;

                var size = section.Adapter.Count + 1;

                if (position < size)
                    return typeOffset + section.Adapter.GetItemViewType(position - 1);

                // otherwise jump into next section
                position -= size;
                typeOffset += section.Adapter.ViewTypeCount;
            }
            return -1;
        }

        public override long GetItemId(int position)
        {
            // The flat list position serves as the id, so ids shift whenever section contents
            // change.
            return position;
        }

        public void AddSection(string caption, BaseAdapter adapter)
        {
            // Sections appear in the order added; the notify makes the list re-read Count and
            // redraw.
            Sections.Add(new Section { Caption = caption, Adapter = adapter });
            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            foreach (var section in Sections)
            {
                if (position == 0)
                {
                    if (_isAdmin)
                    {
                        // Recycling goes by view type, and headers have their own type, so a
                        // non-null convertView here is a header layout already carrying its
                        // holder.
                        var view = convertView ?? _inflater.Inflate(Resource.Layout.adapter_workGroup_detailsSectionHeader, null);
                        var holder = view.Tag as SectionViewHolder;
                        if (holder == null)
                        {
                            holder = new SectionViewHolder
                            {
                                Title = view.FindViewById<TextView>(Resource.Id.title),
                                EditButton = view.FindViewById<ImageButton>(Resource.Id.editbutton)
                            };
                            // The click handler is attached only when the holder is created, so a
                            // recycled header never gets a second handler.
                            holder.EditButton.Click += Button_Click;
                            view.Tag = holder;
                        }
                        holder.Title.Text = section.Caption;
                        // The button's Tag marks the section: 0 when the caption equals the first
                        // section's caption, 1 otherwise; Button_Click reads it back.
                        if (holder.Title.Text == Sections[0].Caption)
                        {
                            holder.EditButton.Tag = 0;
                        }
                        else
                        {
                            holder.EditButton.Tag = 1;
                        }

                        if (((int)holder.EditButton.Tag) == 0)
                        {
                            // Own machines have CouplingId 0; the icon shows edit when the group
                            // has some and plus when it has none.
                            var ownMachines = WorkGroup.Machines.Where(m => m.CouplingId == 0).ToList();
                            if (ownMachines.Count > 0)
                            {
                                holder.EditButton.SetImageResource(Resource.Drawable.ic_editBlue);
                            }
                            else
                            {
                                holder.EditButton.SetImageResource(Resource.Drawable.ic_plusBlue);
                            }
                        }
                        else
                        {
                            // Borrowed machines have a non-zero CouplingId; the same edit-or-plus
                            // choice applies to them.
                            var donorMachines = WorkGroup.Machines.Where(m => m.CouplingId != 0).ToList();
                            if (donorMachines.Count > 0)
                            {
                                holder.EditButton.SetImageResource(Resource.Drawable.ic_editBlue);
                            }
                            else
                            {
                                holder.EditButton.SetImageResource(Resource.Drawable.ic_plusBlue);
                            }
                        }

                        return view;
                    }
                    else
                    {
                        // Without admin rights the header is a bare TextView; a convertView that
                        // is not a TextView is ignored and a new one inflated.
                        var textView = convertView as TextView ?? _inflater.Inflate(Resource.Layout.adapter_workGroup_details, null) as TextView;
                        textView.Text = section.Caption;
                        return textView;
                    }
                }

                var size = section.Adapter.Count + 1;

                if (position < size)
                {
                    // Child positions start after the header, so section position 1 is the child's
                    // row 0; convertView can be passed on because each section's types are
                    // distinct.
                    return section.Adapter.GetView(position - 1, convertView, parent);
                }

                // otherwise jump into next section
                position -= size;
            }
            return null;
        }

        private void Button_Click(object sender, System.EventArgs e)
        {
            var button = sender as ImageButton;
            // button never should be null, but just to make sure to don't crash
            if (button == null)
            {
                return;
            }

            bool showOwnMachines = false;
            // Tag 0 (first section) asks the selection screen for own machines; any other value
            // asks for borrowed ones.
            if (((int)button.Tag) == 0)
            {
                showOwnMachines = true;
            }

            Intent workgroupDetailsIntent = new Intent(_context, typeof(MachinesSelectionActivity));
            workgroupDetailsIntent.PutExtra("ShowOwnMachines", showOwnMachines);
            // The group travels as JSON text, so the next screen receives a copy rather than this
            // instance.
            workgroupDetailsIntent.PutExtra("WorkGroup", JsonConvert.SerializeObject(WorkGroup));
            _context.StartActivity(workgroupDetailsIntent);
        }
    }

    /// <summary>
    /// Caches a header's views on the view's Tag; it derives from Java.Lang.Object because Tag
    /// takes Java objects.
    /// </summary>
    internal class SectionViewHolder : Java.Lang.Object
    {
        public TextView Title { get; set; }
        public ImageButton EditButton { get; set; }
    }

    /// <summary>
    /// One section: the caption shown in its header row and the adapter supplying its rows.
    /// </summary>
    public class Section
    {
        public string Caption { get; set; }
        public BaseAdapter Adapter { get; set; }
    }
}
