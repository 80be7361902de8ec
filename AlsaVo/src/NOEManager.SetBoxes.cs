/*
 * Applies box updates that arrive as native structs to the matching widgets in the objects table,
 * traces each field, and repaints. Each set_* method looks the widget up by objectid and stops
 * when it is absent. Otherwise it copies position, size and content fields, decoding strings
 * through get_uni_string or get_uni_string_listbox, and ends with Refresh; under blind_option that
 * repaint only happens for visible boxes. Two setters write back into the caller's struct: the
 * input box value buffer gets a "?" marker and the list box active index gets 255, so the same
 * data is not applied twice. After each list box update, get_differentCounters parses counters out
 * of the item labels according to PBX_TYPE and the list box ids, and set_listbox sends their
 * clamped sum to the main window listener.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using log4net;


namespace AlsaVo
{
    public partial class NOEManager : UserControl
    {
        /// <summary>
        /// Reduces a marked caller string to one line of text. \R becomes a space, only the text
        /// before the first newline is kept, then \X becomes a space; \B is left in place. Example:
        /// "\XDesk" + newline + "Room 4" gives " Desk". An empty string comes back empty, since
        /// Split yields one empty element.
        /// </summary>
        public string getCallerForToaster( string str)
        {
            String letreturn = str;

            letreturn = letreturn.Replace("\\R", " ");
            letreturn = letreturn.Split('\n')[0];
            letreturn = letreturn.Replace("\\X", " ");
            

            return letreturn;
        }

        /// <summary>
        /// Picks the font from the marker at the very start of str, then removes every \B, \X and
        /// \R wherever it appears; both arguments are overwritten through ref. A marker that is not
        /// at the start changes the text but not the font: "Line \BTwo" gives fontRegular and "Line
        /// Two", while "\BName" gives fontBold and "Name".
        /// </summary>
        public static void getLabelFont(ref string str, ref System.Drawing.Font f)
        {
            // fontRegular is the default when no marker leads, and the \R branch below just keeps
            // it.
            f = fontRegular;

            if (str.StartsWith("\\X"))
            {
                f = fontExtraBold;
            }
            else if (str.StartsWith("\\B"))
            {
                f = fontBold;
            }
            else if (str.StartsWith("\\R"))
            {
                f = fontRegular;
            }

            str = str.Replace("\\B", "");
            str = str.Replace("\\X", "");
            str = str.Replace("\\R", "");
        }
        
        /// <summary>
        /// Copies every action box field from the native struct onto the widget stored under
        /// objectid; that entry must be an NOEActionBox or the cast throws InvalidCastException.
        /// Fields are re-applied on every call without comparing them to the current values, and
        /// valign is always forced to 1 whatever the struct holds.
        /// </summary>
        public unsafe void set_actionbox (C_actionbox_t * item)
		{	
			trace.add_trace ("objectid: " + item->objectid.ToString()) ;
			trace.add_trace ("anchorid: " + item->anchorid.ToString()) ;

            // An update for an id that has no widget is dropped after its ids are traced; no
            // widget is created here.
            if (!objects.Contains(item->objectid))
            {
                return; 
            }

			((NOEActionBox)objects [item->objectid]).x = item->x;
			trace.add_trace ("x: " + item->x.ToString()) ;
			((NOEActionBox)objects [item->objectid]).y = item->y ;
			trace.add_trace ("y: " + item->y.ToString()) ;
			((NOEActionBox)objects [item->objectid]).w = item->w ;
			trace.add_trace ("w: " + item->w.ToString()) ;
			((NOEActionBox)objects [item->objectid]).h = item->h ;
			trace.add_trace ("h: " + item->h.ToString()) ;
			((NOEActionBox)objects [item->objectid]).grid = item->grid ;
			trace.add_trace ("grid: " + item->grid.ToString()) ;
			((NOEActionBox)objects [item->objectid]).visible = item->visible ;
			trace.add_trace ("visible: " + item->visible.ToString()) ;
			((NOEActionBox)objects [item->objectid]).icon = item->icon ;
			trace.add_trace ("icon: " + item->icon.ToString()) ;
			((NOEActionBox)objects [item->objectid]).ownership = item->ownership ;
			trace.add_trace ("ownership: " + item->ownership.ToString()) ;
			((NOEActionBox)objects [item->objectid]).valign = 1;
            
            ((NOEActionBox)objects[item->objectid]).label = get_uni_string(item->label);
			// The label and the value are decoded a second time for the trace, so each string is
			// read twice from native memory.
			trace.add_trace ("label: " + get_uni_string(item->label));
			((NOEActionBox)objects [item->objectid]).value = get_uni_string(item->value) ;
			trace.add_trace ("value: " + get_uni_string(item->value));

            // The icon is offset by 32768 and wrapped to 16 bits before the comparison. For
            // example, an icon of 33284 gives 516 and turns the forward icon on, and any
            // non-matching icon turns it off, so each accepted action box update sets the forward
            // icon state.
            if (((ushort)(item->icon - 32768) == 516) || ((ushort)(item->icon - 32768) == 520))
            {
                activate_Forward_Icon(true);
            }
            else
            {
                activate_Forward_Icon(false);
            }
			
			trace.add_trace ("---------------------------");
            // With blind_option set, an update for a hidden box stores its data but does not
            // repaint; without it, every accepted update repaints.
            if (blind_option)
            {
                if (item->visible) Refresh();
            }
            else
            {
                Refresh();
            }
        }
		
		/// <summary>
		/// Each frame box field is written only when it differs from the widget's current value, so
		/// an unchanged field does not go through its setter again. The y comparison reads _y while
		/// the write goes through y. cycling and cycling_time are applied but not traced.
		/// </summary>
		public unsafe void set_framebox (C_framebox_t * item)
		{
			trace.add_trace ("objectid: " + item->objectid.ToString()) ;
			trace.add_trace ("anchorid: " + item->anchorid.ToString()) ;

            if (!objects.Contains(item->objectid))
            {
                return;
            }
			if (((NOEFrameBox)objects [item->objectid]).border != item->border)
				((NOEFrameBox)objects [item->objectid]).border = item->border;
			trace.add_trace ("border : " + item->border.ToString()) ;
			if (((NOEFrameBox)objects [item->objectid]).h != item->h)
				((NOEFrameBox)objects [item->objectid]).h = item->h;
			trace.add_trace ("h : " + item->h.ToString()) ;
			if (((NOEFrameBox)objects [item->objectid]).x != item->x)
				((NOEFrameBox)objects [item->objectid]).x = item->x;
			trace.add_trace ("x : " + item->x.ToString()) ;
			if (((NOEFrameBox)objects [item->objectid])._y != item->y)
				((NOEFrameBox)objects [item->objectid]).y = item->y;
			trace.add_trace ("y : " + item->y.ToString()) ;
			if (((NOEFrameBox)objects [item->objectid]).grid != item->grid)
				((NOEFrameBox)objects [item->objectid]).grid = item->grid;
			trace.add_trace ("grid : " + item->grid.ToString()) ;
			if (((NOEFrameBox)objects [item->objectid]).visible != item->visible)
				((NOEFrameBox)objects [item->objectid]).visible = item->visible;
			trace.add_trace ("visible : " + item->visible.ToString()) ;
			if (((NOEFrameBox)objects [item->objectid]).vsplit != item->vsplit)
				((NOEFrameBox)objects [item->objectid]).vsplit = item->vsplit;
			trace.add_trace ("vsplit : " + item->vsplit.ToString()) ;
			if (((NOEFrameBox)objects [item->objectid]).autospread != item->autospread)
				((NOEFrameBox)objects [item->objectid]).autospread = item->autospread;
			trace.add_trace ("autospread : " + item->autospread.ToString()) ;
			if (((NOEFrameBox)objects [item->objectid]).cycling != item->cycling)
				((NOEFrameBox)objects [item->objectid]).cycling = item->cycling;
			if (((NOEFrameBox)objects [item->objectid]).cycling_time != item->cycling_time)
				((NOEFrameBox)objects [item->objectid]).cycling_time = item->cycling_time;
			trace.add_trace ("---------------------------");

            if (blind_option)
            {
                if (item->visible) Refresh();
            }
            else
            {
                Refresh();
            }
        }

        /// <summary>
        /// Unlike the other setters, this one checks the id before tracing anything, and it applies
        /// focus before the remaining fields.
        /// </summary>
        public unsafe void set_inputbox(C_inputbox_t* item)
        {

            if (!objects.Contains(item->objectid))
            {
                return;
            }

			
			((NOEInputBox)objects [item->objectid]).focus = item->focus;
			trace.add_trace ("focus : " + item->focus.ToString()) ;
			trace.add_trace ("objectid: " + item->objectid.ToString()) ;
			trace.add_trace ("anchorid: " + item->anchorid.ToString()) ;
            
            if (!objects.Contains(item->objectid))
            {
                return;
            }

            // For a password box, the text in the inner inputBox is cleared on every update,
            // before the other fields are applied.
            if (item->password)
            {
                ((NOEInputBox)objects[item->objectid]).inputBox.Text = "";
            }

			((NOEInputBox)objects [item->objectid]).h = item->h;
			trace.add_trace ("h : " + item->h.ToString()) ;
			((NOEInputBox)objects [item->objectid]).x = item->x;
			trace.add_trace ("x : " + item->x.ToString()) ;
			((NOEInputBox)objects [item->objectid]).y = item->y;
			trace.add_trace ("y : " + item->y.ToString()) ;
			((NOEInputBox)objects [item->objectid]).w = item->w;
			((NOEInputBox)objects [item->objectid]).grid = item->grid;
			trace.add_trace ("grid : " + item->grid.ToString()) ;
			((NOEInputBox)objects [item->objectid]).icon = item->icon;
			trace.add_trace ("icon : " + item->icon.ToString()) ;
            ((NOEInputBox)objects[item->objectid]).label = get_uni_string(item->label);
            trace.add_trace("label : " + get_uni_string(item->label));
            ((NOEInputBox)objects[item->objectid]).mask = get_uni_string(item->mask);
			trace.add_trace ("mask : " + get_uni_string(item->mask));
			((NOEInputBox)objects [item->objectid]).password = item->password;
			trace.add_trace ("password : " + item->password.ToString()) ;
			String value = get_uni_string(item->value);
			// The native value buffer works as a one-shot handover. A new value is copied into the
			// widget, then the first two bytes of the buffer are overwritten with '?' and a zero
			// byte. A later update that reads the marker "?" from the same buffer therefore leaves
			// the widget's value unchanged. The buffer must be writable and at least two bytes
			// long.
			if (value != "?" && item->value != IntPtr.Zero) {
				((NOEInputBox)objects [item->objectid]).value = value;
				byte * value_ptr = (byte *) ((IntPtr) item->value).ToPointer();
				if (value_ptr != null)
				{
					*value_ptr = (byte)'?';
					*(value_ptr + 1) = 0;
				}
			}
			// When the value was taken over above, this trace reads the rewritten buffer, not the
			// value handed to the widget.
			trace.add_trace ("value : " + get_uni_string(item->value));
			((NOEInputBox)objects [item->objectid]).size = item->size;
			trace.add_trace ("size : " + item->size.ToString()) ;
			((NOEInputBox)objects [item->objectid]).inputborder = item->inputborder;
			((NOEInputBox)objects [item->objectid]).count = item->count;
			trace.add_trace ("---------------------------");
			((NOEInputBox)objects [item->objectid]).visible = item->visible;
			trace.add_trace ("visible : " + item->visible.ToString()) ;
			((NOEInputBox)objects [item->objectid]).halign = item->halign;

            if (blind_option)
            {
                if (item->visible) Refresh();
            }
            else
            {
                Refresh();
            }
        }
		
		/// <summary>
		/// All check box fields are re-applied on every call, and state is copied as given with no
		/// check of its range.
		/// </summary>
		public unsafe void set_checkbox (C_checkbox_t * item)
		{
			trace.add_trace ("objectid: " + item->objectid.ToString()) ;
			trace.add_trace ("anchorid: " + item->anchorid.ToString()) ;

            if (!objects.Contains(item->objectid))
            {
                return; 
            }
			((NOECheckBox)objects [item->objectid]).h = item->h;
			trace.add_trace ("h : " + item->h.ToString()) ;
			((NOECheckBox)objects [item->objectid]).x = item->x;
			trace.add_trace ("x : " + item->x.ToString()) ;
			((NOECheckBox)objects [item->objectid]).y = item->y;
			trace.add_trace ("y : " + item->y.ToString()) ;
			((NOECheckBox)objects [item->objectid]).grid = item->grid;
			trace.add_trace ("grid : " + item->grid.ToString()) ;
			((NOECheckBox)objects [item->objectid]).visible = item->visible;
			trace.add_trace ("visible : " + item->visible.ToString()) ;
			((NOECheckBox)objects [item->objectid]).icon = item->icon;
			trace.add_trace ("icon : " + item->icon.ToString()) ;
			((NOECheckBox)objects [item->objectid]).label = get_uni_string(item->label);
			trace.add_trace ("label : " + get_uni_string(item->label));
			((NOECheckBox)objects [item->objectid]).state = item->state;
			trace.add_trace ("state : " + item->state.ToString()) ;
			trace.add_trace ("---------------------------");
            if (blind_option)
            {
                if (item->visible) Refresh();
            }
            else
            {
                Refresh();
            }
        }
		
		/// <summary>
		/// Rebuilds the tab box on every call: the widget is cleared, and up to 16 tab items are
		/// inserted again from the struct's tab1 to tab16 fields. The widget also keeps the
		/// struct's raw address in unsafe_item, so that memory has to stay valid for as long as the
		/// widget may read through it.
		/// </summary>
		public unsafe void set_tabbox (C_tabbox_t * tabbox)
		{
			trace.add_trace ("objectid: " + tabbox->objectid.ToString()) ;
			trace.add_trace ("anchorid: " + tabbox->anchorid.ToString()) ;

            if (!objects.Contains(tabbox->objectid))
            {
                return; 
            }

			((NOETabBox)objects [tabbox->objectid]).unsafe_item = ((IntPtr)tabbox);	
			((NOETabBox)objects [tabbox->objectid]).grid = tabbox->grid;
			trace.add_trace ("grid : " + tabbox->grid.ToString()) ;
			((NOEWidget)objects [tabbox->objectid]).x = tabbox->x;
			trace.add_trace ("x : " + tabbox->x.ToString()) ;
			((NOEWidget)objects [tabbox->objectid]).y = tabbox->y;
			trace.add_trace ("y : " + tabbox->y.ToString()) ;
			((NOEWidget)objects [tabbox->objectid]).w = tabbox->w;
			trace.add_trace ("w : " + tabbox->w.ToString()) ;
			((NOEWidget)objects [tabbox->objectid]).h = tabbox->h;
			trace.add_trace ("h : " + tabbox->h.ToString()) ;
			((NOETabBox)objects [tabbox->objectid]).count = tabbox->count;
			trace.add_trace ("count : " + tabbox->count.ToString()) ;
            // With video_tab equal to "-video", the widget's count is forced to 4. treatViewIndex,
            // label_tabbox and the insert loop below still use the count from the struct.
            if (video_tab == "-video")
            {
                ((NOETabBox)objects[tabbox->objectid]).count = 4;
            }
			// The sixteen tab fields are separate struct members, so they are copied into an array
			// that the loop can index; the array length caps how many tabs can be inserted.
			s_tabbox_item[] tab_items = new s_tabbox_item[16];
			tab_items[0] = tabbox->tab1;
			tab_items[1] = tabbox->tab2;
			tab_items[2] = tabbox->tab3;
			tab_items[3] = tabbox->tab4;
			tab_items[4] = tabbox->tab5;
			tab_items[5] = tabbox->tab6;
			tab_items[6] = tabbox->tab7;
			tab_items[7] = tabbox->tab8;
			tab_items[8] = tabbox->tab9;
			tab_items[9] = tabbox->tab10;
			tab_items[10] = tabbox->tab11;
			tab_items[11] = tabbox->tab12;
			tab_items[12] = tabbox->tab13;
			tab_items[13] = tabbox->tab14;
			tab_items[14] = tabbox->tab15;
			tab_items[15] = tabbox->tab16;

			((NOETabBox)objects [tabbox->objectid]).clear ();
            ((NOETabBox)objects[tabbox->objectid]).treatViewIndex(tabbox->count);

            // Replaces the previous label array with one new slot per reported tab; only the slots
            // the loop below reaches get a Label.
            label_tabbox = new Label[tabbox->count];


            // Example: a count of 20 inserts tabs 0 to 15 only, and a count of 0 inserts none.
            int tab_count = Math.Min((int)tabbox->count, tab_items.Length);
            for (int i = 0; i < tab_count; i++)
			{
                label_tabbox[i] = new Label(); 

				trace.add_trace ("item " + (i).ToString ());
				((NOETabBox)objects [tabbox->objectid]).insertItem ((byte)i, tab_items[i].icon, get_uni_string (tab_items[i].label), get_uni_string (tab_items[i].value));
				trace.add_trace ("    label : " + get_uni_string(tab_items[i].label));
				trace.add_trace ("    value : " + get_uni_string(tab_items[i].value));
			}

            ((NOEWidget)objects[tabbox->objectid]).visible = tabbox->visible;
			// visible and active are applied only after the items have been inserted, so active is
			// set once the tab items exist.
			trace.add_trace ("visible : " + tabbox->visible.ToString()) ;
			((NOETabBox)objects [tabbox->objectid]).active = tabbox->active;
			trace.add_trace ("active : " + tabbox->active.ToString()) ;
			trace.add_trace ("---------------------------");
            if (blind_option)
            {
                if (tabbox->visible) Refresh();
            }
            else
            {
                Refresh();
            }
        }

        /// <summary>
        /// Shows or hides the labels made by the latest set_tabbox call, so set_tabbox must have
        /// run first. Each slot is dereferenced, so every slot must hold a Label.
        /// </summary>
        public void set_label_tabbox_show(bool visible)
        {
            for(int i=0; i<label_tabbox.Length; i++)
            {
                label_tabbox[i].Visible = visible;
            }
        }
		
		/// <summary>
		/// Copies the header box fields. visible is written only when it changes; the other fields
		/// are written every time.
		/// </summary>
		public unsafe void set_headerbox (C_headerbox_t * headerbox)
		{
			trace.add_trace ("objectid: " + headerbox->objectid.ToString()) ;
			trace.add_trace ("anchorid: " + headerbox->anchorid.ToString()) ;

            if (!objects.Contains(headerbox->objectid))
            {
                return; 
            }

			((NOEHeaderBox)objects [headerbox->objectid]).icon = headerbox->icon;
			trace.add_trace ("icon : " + headerbox->icon.ToString()) ;
            // An icon 132 above 32768, after the 16-bit wrap, turns the forward icon off. A header
            // box never turns it on; only set_actionbox does that.
            if ((ushort)(headerbox->icon - 32768) == 132)
            {
                activate_Forward_Icon(false);
            }
			((NOEHeaderBox)objects [headerbox->objectid]).x = headerbox->x;
			trace.add_trace ("x : " + headerbox->x.ToString()) ;
			((NOEHeaderBox)objects [headerbox->objectid]).y = headerbox->y;
			trace.add_trace ("y : " + headerbox->y.ToString()) ;
			((NOEHeaderBox)objects [headerbox->objectid]).w = headerbox->w;
			trace.add_trace ("w : " + headerbox->w.ToString()) ;
			((NOEHeaderBox)objects [headerbox->objectid]).h = headerbox->h;
			trace.add_trace ("h : " + headerbox->h.ToString()) ;
			((NOEHeaderBox)objects [headerbox->objectid]).grid = headerbox->grid;
			trace.add_trace ("grid : " + headerbox->grid.ToString()) ;
			((NOEHeaderBox)objects [headerbox->objectid]).label = get_uni_string(headerbox->label);
			trace.add_trace ("label : " + get_uni_string(headerbox->label));
			if (((NOEHeaderBox)objects [headerbox->objectid]).visible != headerbox->visible)
				((NOEHeaderBox)objects [headerbox->objectid]).visible = headerbox->visible;
			trace.add_trace ("---------------------------");
            if (blind_option)
            {
                if (headerbox->visible) Refresh();
            }
            else
            {
                Refresh();
            }
        }
		
		/// <summary>
		/// Applies the list box fields and rebuilds its items from the struct's 32 item slots,
		/// masking external numbers in labels when configured. It then recomputes the call and
		/// message counters from the items and reports their sum to the main window.
		/// </summary>
		public unsafe void set_listbox (C_listbox_t * item)
		{
			trace.add_trace ("objectid: " + item->objectid.ToString()) ;
			trace.add_trace ("anchorid: " + item->anchorid.ToString()) ;

            if (!objects.Contains(item->objectid))
            {
                return;
            }

			((NOEListBox)objects [item->objectid]).border = item->border;
			((NOEListBox)objects [item->objectid]).x = item->x;
			((NOEListBox)objects [item->objectid]).w = item->w;
			((NOEListBox)objects [item->objectid]).y = item->y;
			((NOEListBox)objects [item->objectid]).h = item->h;
			((NOEListBox)objects [item->objectid]).mode = item->mode;
			((NOEListBox)objects [item->objectid]).grid = item->grid;
			((NOEListBox)objects [item->objectid]).visible = item->visible;
			((NOEListBox)objects [item->objectid]).count = item->count;
			((NOEListBox)objects [item->objectid]).realcount = item->realcount;
			((NOEListBox)objects [item->objectid]).start = item->start;
			((NOEListBox)objects [item->objectid]).showActive = item->showactive;
            ((NOEListBox)objects[item->objectid]).circular = item->circular;
            ((NOEListBox)objects[item->objectid]).showEvent = item->showevent;
			// 255 means no new active index. A real index is applied once, then 255 is written
			// back into the caller's struct, so resending the same struct does not set active
			// again.
			if (item->active != 255) {
				((NOEListBox)objects [item->objectid]).active = item->active ;
				item->active = 255;
			}
			trace.add_trace ("border : " + item->border.ToString()) ;
			trace.add_trace ("x : " + item->x.ToString()) ;
			trace.add_trace ("w : " + item->w.ToString()) ;
			trace.add_trace ("y : " + item->y.ToString()) ;
			trace.add_trace ("h : " + item->h.ToString()) ;
			trace.add_trace ("mode : " + item->mode.ToString()) ;
			trace.add_trace ("grid : " + item->grid.ToString()) ;
			trace.add_trace ("visible : " + item->visible.ToString()) ;
			trace.add_trace ("count : " + item->count.ToString()) ;
			trace.add_trace ("start : " + item->start.ToString()) ;
			trace.add_trace ("showactive : " + item->showactive.ToString()) ;

			// The 32 item fields are separate struct members, copied into an array so the loop can
			// index them; at most 32 items are inserted, even when count is larger.
			s_listbox_item[] listbox_items = new s_listbox_item[32];
			listbox_items[0] = item->item1;
			listbox_items[1] = item->item2;
			listbox_items[2] = item->item3;
			listbox_items[3] = item->item4;
			listbox_items[4] = item->item5;
			listbox_items[5] = item->item6;
			listbox_items[6] = item->item7;
			listbox_items[7] = item->item8;
			listbox_items[8] = item->item9;
			listbox_items[9] = item->item10;
			listbox_items[10] = item->item11;
			listbox_items[11] = item->item12;
			listbox_items[12] = item->item13;
			listbox_items[13] = item->item14;
			listbox_items[14] = item->item15;
			listbox_items[15] = item->item16;
			listbox_items[16] = item->item17;
			listbox_items[17] = item->item18;
			listbox_items[18] = item->item19;
			listbox_items[19] = item->item20;
			listbox_items[20] = item->item21;
			listbox_items[21] = item->item22;
			listbox_items[22] = item->item23;
			listbox_items[23] = item->item24;
			listbox_items[24] = item->item25;
			listbox_items[25] = item->item26;
			listbox_items[26] = item->item27;
			listbox_items[27] = item->item28;
			listbox_items[28] = item->item29;
			listbox_items[29] = item->item30;
			listbox_items[30] = item->item31;
			listbox_items[31] = item->item32;
			trace.add_trace ("set_listbox: GUI.count = " + ((NOEListBox)objects [item->objectid]).count.ToString ());
			((NOEListBox)objects [item->objectid]).clear ();
			trace.add_trace ("set_listbox: item->count = " + item->count.ToString ());
			trace.add_trace ("set_listbox: GUI.count = " + ((NOEListBox)objects [item->objectid]).count.ToString ());
            String name_label;
            // Replacement text for any label part that isExternalCall accepts.
            name_label = "External Call";
            bool ext_call;
            // Example: a count of 40 inserts items 0 to 31, and a count of 0 inserts nothing after
            // the clear.
            int listbox_count = Math.Min((int)item->count, listbox_items.Length);
			for (int i = 0; i < listbox_count; i++)
			{

                ext_call = false;

                // The label is trimmed before the colon search, so the colon index refers to the
                // trimmed text. Only the masked path uses this trimmed text; the other paths
                // insert the label as decoded.
                String tab_value = get_uni_string_listbox(listbox_items[i].label).Trim();

                int index_of_first_colon_letter = tab_value.IndexOf(":");
                int length = tab_value.Length;

                bool colon_found = false;

                if (index_of_first_colon_letter != -1)
                {
                    colon_found = true;
                }
                
				  // For the info list box on an OXE system, every trimmed label is passed to
				  // retrieveOwnNumberAndNotifyMainWindow, whatever the masking setting.
				  if (isOXEType() && item->objectid == NOEManager.INFO_LISTBOX_OBJECTID) {
                    retrieveOwnNumberAndNotifyMainWindow(tab_value);
                }


                // Masking applies only when the INI key maskExternalCallNumber under INIT is
                // exactly "1" (it is read again for each item), the label is not empty, and the
                // list box is one of the three ids tested next.
                if (ini.IniReadValue("INIT", "maskExternalCallNumber", "") == "1" && length != 0)
                {
                    if (item->objectid == OXE_2F50_LISTBOX_OBJID || item->objectid == 12608 || item->objectid == 14656)
                    {
                        String label_to_display = "";
                        // With a colon, the text before and after the first colon is tested
                        // separately. Example: for "Desk:123", where isExternalCall accepts "123",
                        // the result is "Desk : External Call". A part that is not replaced is
                        // copied untrimmed, so "Desk :123" gives "Desk  : External Call" with two
                        // spaces.
                        if (colon_found)
                        {
                            String label_before_colon = tab_value.Substring(0, index_of_first_colon_letter).Trim();
                            String label_after_colon = tab_value.Substring(index_of_first_colon_letter + 1).Trim();

                            if(isExternalCall(label_before_colon))
                            {
                                label_to_display += name_label;
                                ext_call = true;
                            }
                            else
                            {
                                label_to_display += tab_value.Substring(0, index_of_first_colon_letter);
                            }

                            label_to_display += " : ";

                            if (isExternalCall(label_after_colon))
                            {
                                label_to_display += name_label;
                                ext_call = true;
                            }
                            else
                            {
                                label_to_display += tab_value.Substring(index_of_first_colon_letter + 1);
                            }
                            

                        }
                        else
                        {
                            // Without a colon, the whole label is either replaced or shown as it
                            // is.
                            if (isExternalCall(tab_value.Trim()))
                            {
                                label_to_display = name_label;
                                ext_call = true;
                            }
                            else
                            {
                                label_to_display = tab_value;
                            }

                        }
                        ((NOEListBox)objects[item->objectid]).insertItem((byte)i, listbox_items[i].icon, label_to_display, get_uni_string_listbox(listbox_items[i].value), listbox_items[i].ownership);


                    }
                    else
                    {
                        ((NOEListBox)objects[item->objectid]).insertItem((byte)i, listbox_items[i].icon, get_uni_string_listbox(listbox_items[i].label), get_uni_string_listbox(listbox_items[i].value), listbox_items[i].ownership);
                    }
                }
                else
                {
                    ((NOEListBox)objects[item->objectid]).insertItem((byte)i, listbox_items[i].icon, get_uni_string_listbox(listbox_items[i].label), get_uni_string_listbox(listbox_items[i].value), listbox_items[i].ownership);
                }

                // Whenever any part of the label was replaced, the raw label is left out of this
                // trace; value, icon and ownership are still traced.
                if (!ext_call)
                {
                    trace.add_trace("item " + (i).ToString());
                    trace.add_trace("     label : " + get_uni_string_listbox(listbox_items[i].label));
                } 

                string str_s = get_uni_string(listbox_items[i].label);

                trace.add_trace ("     value : " + get_uni_string(listbox_items[i].value));
				trace.add_trace ("     icon : " + listbox_items[i].icon.ToString());
				trace.add_trace ("     ownership : " + listbox_items[i].ownership.ToString());
			}
			trace.add_trace ("set_listbox: GUI.count = " + ((NOEListBox)objects [item->objectid]).count.ToString ());
			trace.add_trace ("---------------------------");
			
			
			// get_differentCounters reads the counters from the widget's items as just inserted,
			// not from the struct.
			get_differentCounters((NOEListBox)objects [item->objectid]);
			
			
			trace.add_trace ("==>set_listbox: missed_calls_number = " + missed_calls_number.ToString() + " im_number = " + im_number.ToString() + " vm_number = " + vm_number.ToString());	
			
			// The counters are clamped at zero, and stored back, before summing. Example: missed
			// 3, im 2 and vm -1 give 3 + 2 + 0 = 5 sent to the main window; the trace above shows
			// the values before clamping.
			if(missed_calls_number < 0) missed_calls_number = 0;
			if(im_number < 0) im_number = 0;
			if(vm_number < 0) vm_number = 0;
			
			notifyMainWindowOfCounters(missed_calls_number+im_number+vm_number);
			
			if (blind_option)
            {
                if (item->visible) Refresh();
            }
            else
            {
                Refresh();
            }
        }
		
		/// <summary>
		/// Passes the combined count on to mainIPDSPnotificationlistener without clamping;
		/// set_listbox clamps before calling it.
		/// </summary>
		private void notifyMainWindowOfCounters(int counter)
		{
			mainIPDSPnotificationlistener.NotifyCounter(counter);			
		}
		
		/// <summary>
		/// Updates im_number, vm_number and missed_calls_number in place by parsing labels of the
		/// given list box. Which items are read depends on the PBX_TYPE environment variable and on
		/// the object and anchor ids. A list box that matches no branch, or whose labels do not
		/// parse, leaves the counters as they were, except that the OXE branch always resets
		/// vm_number. No clamping happens here.
		/// </summary>
		public void get_differentCounters(NOEListBox obj)
		{
			int previous_im_number;
			int previous_vm_number;
			int previous_missed_calls_number;
			
			previous_im_number = im_number;
			previous_vm_number = vm_number;
			previous_missed_calls_number = missed_calls_number;
			
			
			trace.add_trace ("1==>get_differentCounters before : missed_calls_number = " + missed_calls_number.ToString() + " im_number = " + im_number.ToString() + " vm_number = " + vm_number.ToString());	
			
			
			
			
			
			// Any PBX_TYPE value that does not equal OXO_TYPE takes the else branch below.
			if(Environment.GetEnvironmentVariable("PBX_TYPE") == OXO_TYPE)
			{
				if (obj.objectid==OXO_LISTBOX_OBJID && obj.anchorid==OXO_LISTBOX_ANCHORID) 
				{
					// This branch returns whenever the list has more than LISTBOX_ITEM_COUNT
					// items, whether or not any counter was updated; shorter lists fall through to
					// the 1080 check.
					if (obj.count > LISTBOX_ITEM_COUNT)
					{
                        int number_of_right_position = 0;
                        // Counts labels whose text after the last colon passes isLabelNum. That
                        // check skips the first character, so the usual space after the colon is
                        // allowed; for example, "Missed: 3" counts.
                        for (int i = 0; i < obj.count; i++)
                        {
                            if ((obj.items[i] as NOEListBox.ListBoxItem).label != null && (obj.items[i] as NOEListBox.ListBoxItem).label != "")
                            {
                                String str1 = (obj.items[i] as NOEListBox.ListBoxItem).label;
                                int x1 = (obj.items[i] as NOEListBox.ListBoxItem).label.LastIndexOf(':');
                                if (x1 >= 0)
                                {
                                    String tab = str1.Substring(x1 + 1);
                                    if (tab != null && isLabelNum(tab))
                                    {
                                        number_of_right_position = number_of_right_position + 1;
                                    }
                                }
                            }
                        }

                        // j becomes the index of the first label that is null or contains a colon,
                        // or obj.count when there is none; the counters are then read from items
                        // j, j+1 and j+2.
                        int j = 0;
                        for (j = 0; j < obj.count; j++)
                        {
                            if ((obj.items[j] as NOEListBox.ListBoxItem).label == null)
                            {
                                break;
                            }
                            else if ((obj.items[j] as NOEListBox.ListBoxItem).label.LastIndexOf(':') >= 0)
                            {
                                break;
                            }
                        }


                        // Needs at least LISTBOX_ITEM_COUNT + 1 numeric labels. Example: labels
                        // "Missed: 3", "Messages: 2" and "Voice: 1" starting at j give missed 3,
                        // im 2 and vm 1; Int32.TryParse accepts the leading space. A part that
                        // fails to parse leaves its counter unchanged.
                        if (number_of_right_position >= LISTBOX_ITEM_COUNT + 1)
                        {


                            String str = (obj.items[1 + j] as NOEListBox.ListBoxItem).label;
                            int x = (obj.items[1 + j] as NOEListBox.ListBoxItem).label.LastIndexOf(':');
                            if (str != null && x >= 0)
                            {
                                String tab = str.Substring(x + 1);
                                int k;
                                if (tab != null && Int32.TryParse(tab, out k))
                                {
                                    im_number = k;
                                }
                            }

                            str = (obj.items[2 + j] as NOEListBox.ListBoxItem).label;
                            x = (obj.items[2 + j] as NOEListBox.ListBoxItem).label.LastIndexOf(':');
                            if (str != null && x >= 0)
                            {
                                String tab = str.Substring(x + 1);
                                int k;
                                if (tab != null && Int32.TryParse(tab, out k))
                                {
                                    vm_number = k;
                                }
                            }

                            str = (obj.items[0 + j] as NOEListBox.ListBoxItem).label;
                            x = (obj.items[0 + j] as NOEListBox.ListBoxItem).label.LastIndexOf(':');
                            if (str != null && x >= 0)
                            {
                                string tab = str.Substring(x + 1);
                                int k;
                                if (tab != null && Int32.TryParse(tab, out k))
                                {
                                    missed_calls_number = k;
                                }
                            }

                        }
                        trace.add_trace("2==>get_differentCounters after: missed_calls_number = " + missed_calls_number.ToString() + " im_number = " + im_number.ToString() + " vm_number = " + vm_number.ToString());
                        return;
					} 
				}
                    // Reached for an OXO list box that is not the first kind or is not long
                    // enough; this kind needs more than LISTBOX_ITEM_COUNT + 2 items.
                    if (obj.objectid == OXO_1080_LISTBOX_OBJID && obj.anchorid == OXO_1080_LISTBOX_ANCHORID)
                    {
                        if (obj.count > LISTBOX_ITEM_COUNT + 2)
                        {
                            int number_of_right_position = 0;
                            // Only the first LISTBOX_ITEM_COUNT + 2 labels are counted. Any label
                            // with a colon counts here, numeric or not, since Substring never
                            // returns null.
                            for (int i = 0; i < LISTBOX_ITEM_COUNT + 2; i++)
                            {
                                if ((obj.items[i] as NOEListBox.ListBoxItem).label != null && (obj.items[i] as NOEListBox.ListBoxItem).label != "")
                                {


                                    String str1 = (obj.items[i] as NOEListBox.ListBoxItem).label;
                                    int x1 = (obj.items[i] as NOEListBox.ListBoxItem).label.LastIndexOf(':');
                                    if (x1 >= 0)
                                    {
                                        String tab = str1.Substring(x1 + 1);
                                        if (tab != null)
                                        {
                                            number_of_right_position = number_of_right_position + 1;
                                        }
                                    }
                                }

                            }

                            // The counters are read only when exactly LISTBOX_ITEM_COUNT of those
                            // labels have a colon. Items 0, 2 and 4 then give missed calls, im and
                            // vm, each from the text after its last colon.
                            if (number_of_right_position == LISTBOX_ITEM_COUNT)
                            {


                                String str = (obj.items[2] as NOEListBox.ListBoxItem).label;
                                int x = (obj.items[2] as NOEListBox.ListBoxItem).label.LastIndexOf(':');
                                if (str != null && x >= 0)
                                {
                                    String tab = str.Substring(x + 1);
                                    int k;
                                    if (tab != null && Int32.TryParse(tab, out k))
                                    {
                                        im_number = k;
                                    }
                                }

                                str = (obj.items[4] as NOEListBox.ListBoxItem).label;
                                x = (obj.items[4] as NOEListBox.ListBoxItem).label.LastIndexOf(':');
                                if (str != null && x >= 0)
                                {
                                    String tab = str.Substring(x + 1);
                                    int k;
                                    if (tab != null && Int32.TryParse(tab, out k))
                                    {
                                        vm_number = k;
                                    }
                                }

                                str = (obj.items[0] as NOEListBox.ListBoxItem).label;
                                x = (obj.items[0] as NOEListBox.ListBoxItem).label.LastIndexOf(':');
                                if (str != null && x >= 0)
                                {
                                    String tab = str.Substring(x + 1);
                                    int k;
                                    if (tab != null && Int32.TryParse(tab, out k))
                                    {
                                        missed_calls_number = k;
                                    }
                                }

                            }
                            trace.add_trace("3==>get_differentCounters after: missed_calls_number = " + missed_calls_number.ToString() + " im_number = " + im_number.ToString() + " vm_number = " + vm_number.ToString());
                            // Returns once the list is long enough, whether or not the counters
                            // changed.
                            return;
                        }
                    }
			} 
			
			else 
			{
				
				
				// OXE list box: each count is the first space-separated word of its label, with
				// item 0 giving im and item 1 giving missed calls. Example: "4 new" gives 4. A
				// label that starts with a space has an empty first word and so gives 0, as does a
				// non-numeric word. A null or empty label leaves the counter unchanged.
				if ((obj.objectid==OXE_LISTBOX_OBJID && obj.anchorid==OXE_LISTBOX_ANCHORID) && obj.count > LISTBOX_ITEM_COUNT) 
				{
					
					string tab_value = ((obj.items[0] as NOEListBox.ListBoxItem).label);
				
					if (tab_value != null && tab_value.Length != 0)
					
					{
						int im;
						string tab0 = tab_value.Split(' ')[0];
						if (Int32.TryParse(tab0, out im))
						im_number = im;
						else im_number = 0;
					}
					
					// In this branch vm_number is always reset to 0.
					vm_number = 0;
				
					tab_value = ((obj.items[1] as NOEListBox.ListBoxItem).label);
				
					if (tab_value != null && tab_value.Length != 0)
					{
						int missed;
						string tab1 = tab_value.Split(' ')[0];
						if (Int32.TryParse(tab1, out missed))
						missed_calls_number = missed;
						else missed_calls_number = 0;
					}
					
					trace.add_trace ("4==>get_differentCounters after: missed_calls_number = " + missed_calls_number.ToString() + " im_number = " + im_number.ToString() + " vm_number = " + vm_number.ToString());	
					return;
				} 
				else if ((obj.objectid==OXE_2F50_LISTBOX_OBJID && obj.anchorid==OXE_2F50_LISTBOX_ANCHORID) && obj.count > LISTBOX_ITEM_COUNT) 
				{
					// 2F50 list box: items 0 and 1 hold two voicemail totals that are added into
					// im_number; item 2 is not read, and item 3 gives missed calls. Each label
					// must pass both isLabelNum and Int32.TryParse, so "12" is used, while "1 2"
					// passes isLabelNum but fails to parse and is ignored.
					int total_GA_new_voicemail = 0;
					int total_GA_old_voicemail = 0;
					bool good_format = false;
					
					
					string tab_value = ((obj.items[0] as NOEListBox.ListBoxItem).label);
					
					if (tab_value != null && tab_value.Length != 0 && isLabelNum(tab_value))
					{						
						int old;
						if (Int32.TryParse(tab_value, out old))
						{
							total_GA_old_voicemail = old;
							good_format = true;
						}
						
					}
				


					tab_value = ((obj.items[1] as NOEListBox.ListBoxItem).label);
					if (tab_value != null && tab_value.Length != 0 && isLabelNum(tab_value))
					{
						
						int newbox;
						if (Int32.TryParse(tab_value, out newbox))
						{
							total_GA_new_voicemail = newbox;
							good_format = true;
						}
						
						
					}

					
					// im_number changes only when at least one of the two totals parsed, and a
					// total that failed counts as 0 in the sum. Example: "3" and "x" give im 3.
					// vm_number is not touched in this branch.
					if (good_format)
						im_number = total_GA_new_voicemail + total_GA_old_voicemail;
				

					
					
					tab_value = ((obj.items[3] as NOEListBox.ListBoxItem).label);
				
					if (tab_value != null && tab_value.Length != 0 && isLabelNum(tab_value))
					{
						int missed;
						if (Int32.TryParse(tab_value, out missed))
						missed_calls_number = missed;
						
					}
					
					trace.add_trace ("5==>get_differentCounters after: missed_calls_number = " + missed_calls_number.ToString() + " im_number = " + im_number.ToString() + " vm_number = " + vm_number.ToString());	
				} 
			}
			
		}
		
		
		/// <summary>
		/// Reads the digits of ch from the left, skipping spaces, and stops at the first other
		/// character. Example: " 1 2a3" gives 12, while "abc" and "" give 0.
		/// </summary>
		private int i_in_a ( string ch)
		{
			int az=0;
			int i;

			for(i=0; i<ch.Length; i++)
			{
				if(ch[i] != ' ')
				{
					if (!Char.IsDigit(ch, i))
						break;
					az = (az*10) + (ch[i] - '0' );
				}
				
			}
			return az;

		}
		/// <summary>
		/// Returns true when every character from index 1 onward is a digit or a space. Index 0 is
		/// never checked, so ":5", "x5", any one-character string and the empty string all return
		/// true, and "5 5" also passes.
		/// </summary>
		private bool isLabelNum(string str)
		{
			
			for(int i=1; i<str.Length; i++)
			{
				if(str[i] != ' ')
				{
					if (!Char.IsDigit(str, i))
						return(false);
				}
				
			}
			return(true);
		}
		
		/// <summary>
		/// An exception from painting is written to the console and swallowed, so it never reaches
		/// the code that sent the widget update. Each refresh draws the whole screen again: the
		/// background first, so that a widget's old content does not stay under its new one.
		/// </summary>
		public override void Refresh()
        {
            trace.add_trace("Trace lock: test refresh");
            try
            {
                // The redraw flag is raised before base.Refresh starts the repaint.
                screen.redraw = true;
                base.Refresh();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            // The unlock trace is also written after a failed repaint, since the catch does not
            // rethrow.
            trace.add_trace("Trace unlock: test refresh");
        }
    }
}
