/*
 * Copies display records, each passed as a pointer to an unmanaged struct, into the matching
 * emulated screen objects of NOEManager and then redraws the control. Each setter looks up its
 * target in the shared objects collection by the record's objectid (set_date uses DATE_OBJECTID
 * instead), returns quietly for unknown ids, casts the entry to its box type and copies geometry,
 * visibility and type-specific fields, converting string fields with get_uni_string. List-like
 * boxes are cleared and then refilled through insertItem from a fixed-size array built from the
 * record's numbered item fields, bounded by the record's count. Caller labels that isExternalCall
 * accepts are replaced by "External Call" and kept out of the trace. Most setters end with
 * Refresh, and several repaint only visible boxes when blind_option is on.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using NAudio.CoreAudioApi;
using System.Diagnostics.Eventing.Reader;
using log4net;
using System.Security.AccessControl;

namespace AlsaVo
{
    /// <summary>
    /// this is the Manager of this DLL
    /// it emulates the external state of the display when there is an input
    /// </summary>
    public partial class NOEManager : UserControl
    {
        /// <summary>
        /// compute the AOMV and fill the object that are concerned
        /// </summary>
        /// <param name="item"> item coming from the shared memory</param>
        unsafe public void set_aomv(C_AOMV_t *item)
        {

            // The objectid is traced before the lookup, so records for ids that are not registered
            // still show in the trace even though nothing else happens for them.
            trace.add_trace("objectid: " + item->objectid);
            
            // Objects are found by objectid in the shared objects collection; an id that was never
            // registered makes the method return with no field written and no repaint. The entry
            // stored under the id must be a NOEAomv, otherwise the cast on the next line throws.
            if (!objects.Contains(item->objectid))
                return;
                
            ((NOEAomv)objects[item->objectid]).count = item->count;
            
            // The record exposes its entries as 72 separate fields, item1 to item72, so they are
            // copied into an array to make them indexable in the loop below. The array length of
            // 72 is therefore the most entries one record can put on screen.
            s_AOMV_item[] aomv_item = new s_AOMV_item[72];
            aomv_item[0] = item->item1;
            aomv_item[1] = item->item2;
            aomv_item[2] = item->item3;
            aomv_item[3] = item->item4;
            aomv_item[4] = item->item5;
            aomv_item[5] = item->item6;
            aomv_item[6] = item->item7;
            aomv_item[7] = item->item8;
            aomv_item[8] = item->item9;
            aomv_item[9] = item->item10;
            aomv_item[10] = item->item11;
            aomv_item[11] = item->item12;
            aomv_item[12] = item->item13;
            aomv_item[13] = item->item14;
            aomv_item[14] = item->item15;
            aomv_item[15] = item->item16;
            aomv_item[16] = item->item17;
            aomv_item[17] = item->item18;
            aomv_item[18] = item->item19;
            aomv_item[19] = item->item20;
            aomv_item[20] = item->item21;
            aomv_item[21] = item->item22;
            aomv_item[22] = item->item23;
            aomv_item[23] = item->item24;
            aomv_item[24] = item->item25;
            aomv_item[25] = item->item26;
            aomv_item[26] = item->item27;
            aomv_item[27] = item->item28;
            aomv_item[28] = item->item29;
            aomv_item[29] = item->item30;
            aomv_item[30] = item->item31;
            aomv_item[31] = item->item32;
            aomv_item[32] = item->item33;
            aomv_item[33] = item->item34;
            aomv_item[34] = item->item35;
            aomv_item[35] = item->item36;
            aomv_item[36] = item->item37;
            aomv_item[37] = item->item38;
            aomv_item[38] = item->item39;
            aomv_item[39] = item->item40;
            aomv_item[40] = item->item41;
            aomv_item[41] = item->item42;
            aomv_item[42] = item->item43;
            aomv_item[43] = item->item44;
            aomv_item[44] = item->item45;
            aomv_item[45] = item->item46;
            aomv_item[46] = item->item47;
            aomv_item[47] = item->item48;
            aomv_item[48] = item->item49;
            aomv_item[49] = item->item50;
            aomv_item[50] = item->item51;
            aomv_item[51] = item->item52;
            aomv_item[52] = item->item53;
            aomv_item[53] = item->item54;
            aomv_item[54] = item->item55;
            aomv_item[55] = item->item56;
            aomv_item[56] = item->item57;
            aomv_item[57] = item->item58;
            aomv_item[58] = item->item59;
            aomv_item[59] = item->item60;
            aomv_item[60] = item->item61;
            aomv_item[61] = item->item62;
            aomv_item[62] = item->item63;
            aomv_item[63] = item->item64;
            aomv_item[64] = item->item65;
            aomv_item[65] = item->item66;
            aomv_item[66] = item->item67;
            aomv_item[67] = item->item68;
            aomv_item[68] = item->item69;
            aomv_item[69] = item->item70;
            aomv_item[70] = item->item71;
            aomv_item[71] = item->item72;





            // This trace shows the count just copied from the record, before clear runs.
            trace.add_trace("set_aomv: GUI.count = " + ((NOEAomv)objects[item->objectid]).count);

            ((NOEAomv)objects[item->objectid]).clear();
            
            // Tracing both the record's count and the box's count right after clear lets the log
            // show what clear left in the box compared with what the record announced.
            trace.add_trace("set_aomv: item->count = " + item->count);
            trace.add_trace("set_aomv: GUI.count = " + ((NOEAomv)objects[item->objectid]).count);

            // Because the list was cleared just before, entries are rebuilt from index 0 and the
            // box mirrors the record instead of accumulating old entries. The loop stops at the
            // smaller of the record's count and 72: a count of 80 inserts 72 entries, and a count
            // of 0 leaves the list empty. The index never exceeds 71, so the byte cast keeps its
            // value.
            for (int i = 0; i < item->count && i < aomv_item.Length; i++)
            {
                
                ((NOEAomv)objects[item->objectid]).insertItem((byte)i, aomv_item[i].type, aomv_item[i].all_icons_off, aomv_item[i].icon, get_uni_string(aomv_item[i].label), get_uni_string(aomv_item[i].value), aomv_item[i].ownership);

                // Each inserted entry is traced with its label, value, icon and ownership;
                // get_uni_string runs again here, so the strings are converted a second time only
                // for the log.
                trace.add_trace("item " + i);
                trace.add_trace("     label : " + get_uni_string(aomv_item[i].label));
                trace.add_trace("     value : " + get_uni_string(aomv_item[i].value));
                trace.add_trace("     icon : " + aomv_item[i].icon);
                trace.add_trace("     ownership : " + aomv_item[i].ownership);

            }


            trace.add_trace("set_listbox: GUI.count = " + ((NOEAomv)objects[item->objectid]).count);
            trace.add_trace("---------------------------");


            // The AOMV box is flagged as changed only when aomv._aomvbox exists. The repaint that
            // follows does not consult blind_option, unlike most setters below.
            if (aomv._aomvbox != null)
                aomv._aomvbox.hasChanged = true;
            
            // The control is invalidated and repainted
            this.Refresh();

        }

        /// <summary>
        /// compute the aomvbox and fill the object that are concerned
        /// </summary>
        /// <param name="item"> item coming from the shared memory</param>
        unsafe public void set_aomvbox(C_AOMVbox_t *item)
        {
            // The objectid is traced before the lookup, so unknown ids are still logged.
            trace.add_trace("objectid: " + item->objectid);

            // Unknown ids are ignored; the registered entry must be a NOEAomvBox for the casts
            // below to succeed.
            if (!objects.Contains(item->objectid))
                return;

            ((NOEAomvBox)objects[item->objectid]).x = item->x;
            ((NOEAomvBox)objects[item->objectid]).w = item->w;
            ((NOEAomvBox)objects[item->objectid]).y = item->y;
            ((NOEAomvBox)objects[item->objectid]).h = item->h;
            ((NOEAomvBox)objects[item->objectid]).page_active = item->page_active;            
            ((NOEAomvBox)objects[item->objectid]).grid = item->grid;
            ((NOEAomvBox)objects[item->objectid]).visible = item->visible;

            // With blind_option on, the control is repainted only when the record makes the box
            // visible, so hiding a box just updates its fields and leaves the last painted image
            // in place. Example: visible false with blind_option true means fields are copied and
            // Refresh is not called; with blind_option off every update repaints.
            if (blind_option)
            {
                if (item->visible)
                    this.Refresh();
            }
            else
                // The control is invalidated and repainted
                this.Refresh();
        }

        /// <summary>
        /// compute the actionlistbox and fill the object that are concerned
        /// </summary>
        /// <param name="item"> item coming from the shared memory</param>
        unsafe public void set_actionlistbox(C_actionlistbox_t *item)
        {
            // Both ids are traced before the lookup; anchorid is only logged and never stored on
            // the box.
            trace.add_trace("objectid: " + item->objectid);
            trace.add_trace("anchorid: " + item->anchorid);

            // Unknown ids return before any field is written; the entry must be a
            // NOEActionListBox.
            if (!objects.Contains(item->objectid))
                return;

            ((NOEActionListBox)objects[item->objectid]).border = item->border;
            ((NOEActionListBox)objects[item->objectid]).x = item->x;
            ((NOEActionListBox)objects[item->objectid]).w = item->w;
            ((NOEActionListBox)objects[item->objectid]).y = item->y;
            ((NOEActionListBox)objects[item->objectid]).h = item->h;
            ((NOEActionListBox)objects[item->objectid]).mode = item->mode;
            ((NOEActionListBox)objects[item->objectid]).grid = item->grid;
            ((NOEActionListBox)objects[item->objectid]).visible = item->visible;
            ((NOEActionListBox)objects[item->objectid]).count = item->count;



            // The record carries 16 numbered entries, item1 to item16, so 16 is the most entries
            // one action list record can show.
            s_actionlistbox_item[] as_item = new s_actionlistbox_item[16];

            as_item[0] = item->item1;
            as_item[1] = item->item2;
            as_item[2] = item->item3;
            as_item[3] = item->item4;
            as_item[4] = item->item5;
            as_item[5] = item->item6;
            as_item[6] = item->item7;
            as_item[7] = item->item8;
            as_item[8] = item->item9;
            as_item[9] = item->item10;
            as_item[10] = item->item11;
            as_item[11] = item->item12;
            as_item[12] = item->item13;
            as_item[13] = item->item14;
            as_item[14] = item->item15;
            as_item[15] = item->item16;




            ((NOEActionListBox)objects[item->objectid]).clear();

            // Since clear ran just before, a record with fewer entries than the previous one
            // shrinks the list. The loop is bounded by both count and 16: a count of 20 inserts 16
            // entries.
            for (int i = 0; i < item->count && i < as_item.Length; i++)
            {
                ((NOEActionListBox)objects[item->objectid]).insertItem((byte)i, get_uni_string(as_item[i].label), get_uni_string(as_item[i].value), as_item[i].ownership);
            }

            // Same rule as the other boxes: in blind mode only a visible box triggers a repaint.
            if (blind_option)
            {
                if (item->visible)
                    this.Refresh();
            }
            else
                // The control is invalidated and repainted
                this.Refresh();
        }

        /// <summary>
        /// compute the dialogbox and fill the object that are concerned
        /// </summary>
        /// <param name="item"> item coming from the shared memory</param>
        unsafe public void set_dialogbox(C_dialogbox_t *item)
        {
            // Both ids are traced before the lookup, so unknown ids are still logged.
            trace.add_trace("objectid : " + item->objectid);
            trace.add_trace("anchorid : " + item->anchorid);

            // Unknown ids return with no change; the entry must be a NOEDialogBox.
            if (!objects.Contains(item->objectid))
                return;

            ((NOEDialogBox)objects[item->objectid]).border = item->border;
            trace.add_trace("border : " + item->border);
            ((NOEDialogBox)objects[item->objectid]).x = item->x;
            trace.add_trace("x : " + item->x);
            ((NOEDialogBox)objects[item->objectid]).w = item->w;
            trace.add_trace("w : " + item->w);
            ((NOEDialogBox)objects[item->objectid]).y = item->y;
            trace.add_trace("y : " + item->y);
            ((NOEDialogBox)objects[item->objectid]).h = item->h;
            trace.add_trace("h : " + item->h);
            ((NOEDialogBox)objects[item->objectid]).mode = item->mode;
            trace.add_trace("mode : " + item->mode);
            ((NOEDialogBox)objects[item->objectid]).grid = item->grid;
            trace.add_trace("grid : " + item->grid);
            ((NOEDialogBox)objects[item->objectid]).count = item->count;
            trace.add_trace("count : " + item->count);


            ((NOEDialogBox)objects[item->objectid]).label = get_uni_string((item->label));
            // isMaskExternalName records whether the caller label was replaced, so that the raw
            // label is kept out of the trace further down.
            bool isMaskExternalName = false;
            // The label is first stored as received and then overwritten with the fixed text
            // "External Call" when isExternalCall accepts the full converted label.
            if (isExternalCall(get_uni_string(item->label)))
            {
                isMaskExternalName = true;
                ((NOEDialogBox)objects[item->objectid]).label = "External Call";
            }

            // Only a label that was not masked reaches the trace.
            if (isMaskExternalName == false)
                trace.add_trace("label : " + get_uni_string(item->label));

            ((NOEDialogBox)objects[item->objectid]).timeout = (uint)item->timeout;
            ((NOEDialogBox)objects[item->objectid]).visible = item->visible;
            trace.add_trace("visible : " + item->visible);

            ((NOEDialogBox)objects[item->objectid]).icon = item->icon;

            // A dialog box record carries four action entries, item1 to item4, which caps the list
            // at four.
            s_dialogbox_item[] do_item = new s_dialogbox_item[4];
            do_item[0] = item->item1;
            do_item[1] = item->item2;
            do_item[2] = item->item3;
            do_item[3] = item->item4;

            ((NOEDialogBox)objects[item->objectid]).clear();

            // After the clear above, at most four actions are inserted; a count larger than 4 is
            // cut to 4, and 0 leaves the list empty.
            for (int i = 0; i < item->count && i < do_item.Length; i++)
            {
                ((NOEDialogBox)objects[item->objectid]).insertItem((byte)i, do_item[i].action_icon, get_uni_string(do_item[i].action_label), get_uni_string(do_item[i].action_value));
            }


            trace.add_trace("---------------------------");

            // In blind mode a hidden dialog box is updated without a repaint; otherwise every
            // update repaints.
            if (blind_option)
            {
                if (item->visible)
                    this.Refresh();
            }
            else
                // The control is invalidated and repainted
                this.Refresh();

        }

        /// <summary>
        /// compute the textbox and fill the object that are concerned
        /// </summary>
        /// <param name="item"> item coming from the shared memory</param>
        unsafe public void set_textbox(C_textbox_t *item)
        {
            // Unknown ids return before any field is written. Unlike the setters above, this one
            // traces only after all fields have been set.
            if (!objects.Contains(item->objectid))
                return;
            
            ((NOETextBox)objects[item->objectid]).x = item->x;
            ((NOETextBox)objects[item->objectid]).w = item->w;
            ((NOETextBox)objects[item->objectid]).y = item->y;
            ((NOETextBox)objects[item->objectid]).h = item->h;
            ((NOETextBox)objects[item->objectid]).grid = item->grid;
            // The stored label is converted with get_uni_string_textbox, while the masking checks
            // further down use a separate get_uni_string conversion of the same field.
            string label = get_uni_string_textbox(item->label);
            // triangle records which marker characters frame the label: 0 for none, 1 for a
            // leading marker, 2 for a trailing marker, 3 for both.
            byte triangle = 0;

            // The three checks run in order and each later match overwrites the earlier value. A
            // label with only the leading marker ends at 1 and one with only the trailing marker
            // ends at 2. With both markers the value goes 1, then 2, then 3.
            if (label.StartsWith("\uE0F7"))
            {
                triangle = 1;
            }

            if (label.EndsWith("\uE0F6"))
            {
                triangle = 2;
            }
            if (label.StartsWith("\uE0F7") && label.EndsWith("\uE0F6"))
            {
                triangle = 3;
            }


            ((NOETextBox)objects[item->objectid]).triangleIcon = triangle;

            // replaceLormevanCharacters runs after the marker tests, so triangle is taken from the
            // label as received. The replaced text becomes the box label unless the masking below
            // overwrites it.
            label = replaceLormevanCharacters(label);


            ((NOETextBox)objects[item->objectid]).label = label;

            // The flag decides whether the received label text is written to the trace at the end
            // of the method.
            bool isMaskExternalName = false;

            string labelExternalCall = "External Call";
            isMaskExternalName = false;
            // The masking works on a fresh get_uni_string conversion trimmed at both ends, not on
            // the replaced label, so a masked label never passes through
            // replaceLormevanCharacters.
            string fullLabelExternalCall = get_uni_string(item->label).Trim();
            // index is the position of the first colon, or -1 when there is none, in which case
            // the condition below fails and only the whole-label check applies.
            int index = fullLabelExternalCall.IndexOf(":");
            int labelLength = fullLabelExternalCall.Length;

            
            // Split masking applies only when the INI key maskExternalCallNumber in section INIT
            // reads exactly "1", the trimmed label is non-empty and contains a colon, and the
            // object is OXE_CALLER_NAME_OBJID or object 14640 under anchor 14608. Every other
            // textbox falls through to the whole-label check.
            if (ini.IniReadValue("INIT", "maskExternalCallNumber", "") == "1" && labelLength != 0 && index >= 0
                && (item->objectid == OXE_CALLER_NAME_OBJID || (item->objectid == 14640 && item->anchorid == 14608)))
            {

                // newScreen is built as the left part, then " : ", then the right part. Each part
                // is replaced by "External Call" on its own when isExternalCall accepts its
                // trimmed text.
                string newScreen = "";
                // Example: for "Anna:0123", if isExternalCall accepts "0123" but not "Anna", the
                // result is "Anna : External Call" and the flag becomes true.
                if (isExternalCall(fullLabelExternalCall.Substring(0, index).Trim()))
                {
                    newScreen += labelExternalCall;
                    isMaskExternalName = true;
                }
                else
                {
                    // The untrimmed left part is kept, so any spaces before the colon stay in
                    // front of the inserted " : ".
                    newScreen += fullLabelExternalCall.Substring(0, index);
                }

                newScreen += " : ";

                // Substring(index + 1) takes everything after the first colon, so further colons
                // stay inside the right part. A colon at the very end gives an empty right part.
                if (isExternalCall(fullLabelExternalCall.Substring(index + 1).Trim()))
                {
                    newScreen += labelExternalCall;
                    isMaskExternalName = true;
                }
                else
                {
                    newScreen += fullLabelExternalCall.Substring(index + 1);
                }

                ((NOETextBox)objects[item->objectid]).label = newScreen;

            }
            else if (isExternalCall(get_uni_string(item->label)))
            {
                // In this fallback the whole label is tested, and only a match replaces it and
                // sets the flag.
                isMaskExternalName = true;
                ((NOETextBox)objects[item->objectid]).label = labelExternalCall;
            }

            ((NOETextBox)objects[item->objectid]).mode = item->mode;
            ((NOETextBox)objects[item->objectid]).visible = item->visible;
            ((NOETextBox)objects[item->objectid]).halign = item->halign;

            ((NOETextBox)objects[item->objectid]).icon = item->icon;
            ((NOETextBox)objects[item->objectid]).cycling_time = item->cycling_time;

            // Tracing happens after every field is set; anchorid is logged here but never stored
            // on the box.
            trace.add_trace("objectid: " + item->objectid);
            trace.add_trace("anchorid: " + item->anchorid);

            trace.add_trace("x : " + item->x);
            trace.add_trace("w : " + item->w);
            trace.add_trace("y : " + item->y);
            trace.add_trace("h : " + item->h);
            trace.add_trace("mode : " + item->mode);
            trace.add_trace("grid : " + item->grid);
            trace.add_trace("visible : " + item->visible);

            // Only an unmasked label is traced, so a masked caller name or number does not reach
            // the log.
            if (isMaskExternalName == false)
                trace.add_trace("Textlabel : " + get_uni_string(item->label));

            // append is only traced and is not copied to the box.
            trace.add_trace("Text append : " + get_uni_string(item->append));
            trace.add_trace("icon : " + item->icon);
            trace.add_trace("---------------------------");

            
            // For a textbox, blind mode with visible false calls hide() on the box instead of
            // skipping the repaint silently as most other setters do.
            if (blind_option)
            {
                if (item->visible)
                    this.Refresh();
                else
                    ((NOETextBox)objects[item->objectid]).hide();
            }
            else
                // The control is invalidated and repainted
                this.Refresh();

        }

        /// <summary>
        /// compute the timerbox and fill the object that are concerned
        /// </summary>
        /// <param name="item"> item coming from the shared memory</param>
        unsafe public void set_timerbox(C_timerbox_t *item)
        {
            // Unknown ids return with no change; the entry must be a NOETimerBox.
            if (!objects.Contains(item->objectid))
                return;
                
            ((NOETimerBox)objects[item->objectid]).x = item->x;
            ((NOETimerBox)objects[item->objectid]).w = item->w;
            ((NOETimerBox)objects[item->objectid]).y = item->y;
            ((NOETimerBox)objects[item->objectid]).h = item->h;
            ((NOETimerBox)objects[item->objectid]).grid = item->grid;
            ((NOETimerBox)objects[item->objectid]).halign = item->halign;
            ((NOETimerBox)objects[item->objectid]).valign = item->valign;
            ((NOETimerBox)objects[item->objectid]).label = get_uni_string(item->label);
            ((NOETimerBox)objects[item->objectid]).visible = item->visible;
            ((NOETimerBox)objects[item->objectid]).icon = item->icon;
            // state is assigned only when the record carries a value different from the box's
            // current one, so an unchanged state never goes through the box's state assignment.
            if (item->state != ((NOETimerBox)objects[item->objectid]).state)
            {
                ((NOETimerBox)objects[item->objectid]).state = item->state;
            }
            ((NOETimerBox)objects[item->objectid]).incdec = item->incdec;
            ((NOETimerBox)objects[item->objectid]).format = get_uni_string(item->format);
            ((NOETimerBox)objects[item->objectid]).mode = item->mode;
            // A value of -1 means the record carries no new time. Any other value is copied to the
            // box, and then -1 is written back through the pointer into the record, so reading the
            // same record again does not reapply that time.
            if (item->value != -1)
            {
                ((NOETimerBox)objects[item->objectid]).value = item->value;
                // Reinit the time if it is not changed
                item->value = -1;
            }

            ((NOETimerBox)objects[item->objectid]).value_notify = item->value_notify;
                        
            // These traces run after the fields are copied; anchorid is only logged.
            trace.add_trace("objectid: " + item->objectid);
            trace.add_trace("anchorid: " + item->anchorid);

            trace.add_trace("x : " + item->x);
            trace.add_trace("w : " + item->w);
            trace.add_trace("y : " + item->y);
            trace.add_trace("h : " + item->h);
            trace.add_trace("mode : " + item->mode);
            trace.add_trace("grid : " + item->grid);
            trace.add_trace("visible : " + item->visible);
            // The timer label is traced as received, with no external-call masking.
            trace.add_trace("Textlabel : " + get_uni_string(item->label));

            trace.add_trace("---------------------------");


            
            // In blind mode a visible timer box repaints and a hidden one is hidden through hide()
            // when item->value is -1; with blind_option off every update repaints.
            if (blind_option)
            {
                if (item->visible)
                    this.Refresh();
                else if (item->value == -1)
                    ((NOETimerBox)objects[item->objectid]).hide();
            }
            else
                // The control is invalidated and repainted
                this.Refresh();
        }

        /// <summary>
        /// compute the sliderbar and fill the object that are concerned
        /// </summary>
        /// <param name="item"> item coming from the shared memory</param>
        unsafe public void set_sliderbar(C_sliderbar_t *item)
        {
            // Unknown ids return with no change; the entry must be a NOESliderBox.
            if (!objects.Contains(item->objectid))
                return;
                
            ((NOESliderBox)objects[item->objectid]).x = item->x;
            ((NOESliderBox)objects[item->objectid]).w = item->w;
            ((NOESliderBox)objects[item->objectid]).y = item->y;
            ((NOESliderBox)objects[item->objectid]).h = item->h;
            ((NOESliderBox)objects[item->objectid]).grid = item->grid;
            ((NOESliderBox)objects[item->objectid]).halign = item->halign;
            ((NOESliderBox)objects[item->objectid]).label = get_uni_string(item->label);
            ((NOESliderBox)objects[item->objectid]).visible = item->visible;
            ((NOESliderBox)objects[item->objectid]).icon = item->icon;
            // The slider value comes first from NOESliderBox.getVolumeDeviceFromSystem, and the
            // record's value is used only when that call returns -1. Example: a return of 7 sets
            // the value to 7 whatever the record holds. The range is then fixed at 1 to 10,
            // whatever the record holds.
            int idRet = NOESliderBox.getVolumeDeviceFromSystem();
            if (idRet != -1)
            {
                ((NOESliderBox)objects[item->objectid]).value = (uint)(idRet);
            }
            else
            {
                ((NOESliderBox)objects[item->objectid]).value = (uint)item->value;
            }

            ((NOESliderBox)objects[item->objectid]).incdec = item->incdec;
            ((NOESliderBox)objects[item->objectid]).min = 1;
            ((NOESliderBox)objects[item->objectid]).max = 10;
            ((NOESliderBox)objects[item->objectid]).border = item->border;
            
            // Geometry, visibility and label are traced after the fields are set; value and the
            // range are not traced.
            trace.add_trace("objectid: " + item->objectid);
            trace.add_trace("anchorid: " + item->anchorid);

            trace.add_trace("x : " + item->x);
            trace.add_trace("w : " + item->w);
            trace.add_trace("y : " + item->y);
            trace.add_trace("h : " + item->h);
            trace.add_trace("grid : " + item->grid);
            trace.add_trace("visible : " + item->visible);
            trace.add_trace("Textlabel : " + get_uni_string(item->label));
            trace.add_trace("---------------------------");


            
            // In blind mode only a visible slider triggers a repaint.
            if (blind_option)
            {
                if (item->visible)
                    this.Refresh();
            }
            else
                // The control is invalidated and repainted
                this.Refresh();
        }

        /// <summary>
        /// compute the telephonicbox and fill the object that are concerned
        /// </summary>
        /// <param name="item"> item coming from the shared memory</param>
        unsafe public void set_telephonicbox(C_telephonicbox_t *item)
        {
            // Unknown ids return with no change; the record's timeout is cast to int for the box.
            if (!objects.Contains(item->objectid))
                return;
                
            ((NOETelephonicBox)objects[item->objectid]).x = item->x;
            ((NOETelephonicBox)objects[item->objectid]).w = item->w;
            ((NOETelephonicBox)objects[item->objectid]).y = item->y;
            ((NOETelephonicBox)objects[item->objectid]).h = item->h;
            ((NOETelephonicBox)objects[item->objectid]).grid = item->grid;
            ((NOETelephonicBox)objects[item->objectid]).visible = item->visible;
            ((NOETelephonicBox)objects[item->objectid]).enable = item->enable;
            ((NOETelephonicBox)objects[item->objectid]).vsplit = item->vsplit;
            ((NOETelephonicBox)objects[item->objectid]).timeout = (int)item->timeout;
            
            // These traces run after the fields are written; anchorid is only logged.
            trace.add_trace("objectid: " + item->objectid);
            trace.add_trace("anchorid: " + item->anchorid);

            trace.add_trace("x : " + item->x);
            trace.add_trace("w : " + item->w);
            trace.add_trace("y : " + item->y);
            trace.add_trace("h : " + item->h);
            trace.add_trace("grid : " + item->grid);
            trace.add_trace("visible : " + item->visible);
            trace.add_trace("enable : " + item->enable);
            trace.add_trace("---------------------------");



            
            // In blind mode only a visible telephonic box triggers a repaint.
            if (blind_option)
            {
                if (item->visible)
                    this.Refresh();
            }
            else
                // The control is invalidated and repainted
                this.Refresh();
        }

        /// <summary>
        /// compute the telephonicboxitem and fill the object that are concerned
        /// </summary>
        /// <param name="item"> item coming from the shared memory</param>
        unsafe public void set_telephonicboxitem(C_telephonicboxitem_t *item)
        {
            // Entry, ids and icon are traced before the lookup, so unknown ids are still logged.
            trace.add_trace("Into set_telephonicboxitem method");

            trace.add_trace("objectid: " + item->objectid);
            trace.add_trace("anchorid: " + item->anchorid);

            trace.add_trace("icon : " + item->icon);

            // Unknown ids return before the notification and caller-name handling below, so those
            // run only for registered items.
            if (!objects.Contains(item->objectid))
                return;

            // For icons 33276 and 33280 the event is logged through log4net and
            // mainIPDSPnotificationlistener.NotifyCallBack is called before any field of the item
            // is written.
            if (item->icon == 33276 || item->icon == 33280)
            {
                log.Info("set_telephonicboxitem item->icon=[" + item->icon + "].");
                mainIPDSPnotificationlistener.NotifyCallBack();
            }

            // For icon 33280 the saved caller name and number are copied back into callerName and
            // callerNumber. Each is restored only when the saved value is non-empty and the
            // current one is null or empty, so a current value is never overwritten.
            if (item->icon == 33280)
            {
                trace.add_trace("===>icon hold call found: " + item->icon + " so restore callerName.");

                if (oldCallerName != null && oldCallerName.Length > 0)
                {
                    if (callerName == null || callerName.Length == 0)
                        callerName = oldCallerName;
                    else
                        trace.add_trace("===>set_telephonicboxitem callerName not restaured : " + callerName);
                }
                else
                    trace.add_trace("===>set_telephonicboxitem oldCallerName null or empty");

                if (oldCallerNumber != null && oldCallerNumber.Length > 0)
                {
                    if (callerNumber == null || callerNumber.Length == 0)
                        callerNumber = oldCallerNumber;
                    else
                        trace.add_trace("===>set_telephonicboxitem callerNumber not restaured : " + callerNumber);
                }
                else
                    trace.add_trace("===>set_telephonicboxitem oldCallerNumber null or empty");

                // Both saved values are emptied after the restore attempt, whether they were used
                // or not, so a later 33280 icon finds nothing left to restore.
                oldCallerName = "";
                oldCallerNumber = "";
            }


            ((NOETelephonicBoxItem)objects[item->objectid]).icon = item->icon;
            ((NOETelephonicBoxItem)objects[item->objectid]).accesskey = item->accesskey;
            // The access key is traced after being copied.
            trace.add_trace("accesskey : " + item->accesskey);

            // Focus is copied only when it changes to true; a record with focus false never clears
            // the item's focus here.
            if (((NOETelephonicBoxItem)objects[item->objectid]).focus != item->focus && item->focus == true)
            { // if the focus request comes from the screen
                ((NOETelephonicBoxItem)objects[item->objectid]).focus = item->focus;

            }

            // The write goes through the pointer into the record itself, so a focus request is
            // used once by this call and has to be sent again to take effect again.
            item->focus = false; // this is to be sure to have an updated state from the windowmanager
            trace.add_trace("focus : " + item->focus);

            ((NOETelephonicBoxItem)objects[item->objectid]).label = get_uni_string(item->label);

            trace.add_trace("label : " + get_uni_string(item->label));

            // The item is repainted after the trace whether or not blind_option is set.
            trace.add_trace("----------Out from set_telephonicboxitem-----------------");

            // The control is invalidated and repainted
            this.Refresh();
        }

        /// <summary>
        /// compute the iconbox and fill the object that are concerned
        /// </summary>
        /// <param name="item"> item coming from the shared memory</param>
        unsafe public void set_iconbox(C_iconbox_t *item)
        {
            // Ids are traced before the lookup, so unknown ids are still logged.
            trace.add_trace("objectid : " + item->objectid);
            trace.add_trace("anchorid : " + item->anchorid);

            // Unknown ids return with no change; the entry must be a NOEIconBox.
            if (!objects.Contains(item->objectid))
                return;
                
            ((NOEIconBox)objects[item->objectid]).x = 0;
            // The box's x is always set to 0, whatever the record holds; the trace still shows the
            // received x.
            trace.add_trace("x : " + item->x);
            ((NOEIconBox)objects[item->objectid]).y = item->y;
            trace.add_trace("y : " + item->y);
            ((NOEIconBox)objects[item->objectid]).w = item->w;
            trace.add_trace("w : " + item->w);
            ((NOEIconBox)objects[item->objectid]).h = item->h;
            trace.add_trace("h : " + item->h);
            ((NOEIconBox)objects[item->objectid]).icon = item->icon;
            trace.add_trace("icon : " + item->icon);
            ((NOEIconBox)objects[item->objectid]).visible = item->visible;
            trace.add_trace("visible : " + item->visible);
            ((NOEIconBox)objects[item->objectid]).grid = item->grid;
            trace.add_trace("grid : " + item->grid);


            trace.add_trace("---------------------------");

            // When the icon box sits two container levels deep, the outer container is flagged as
            // changed; either level being null skips the flag.
            if (((NOEIconBox)objects[item->objectid]).container != null && ((NOEIconBox)objects[item->objectid]).container.container != null)
                ((NOEIconBox)objects[item->objectid]).container.container.hasChanged = true;

            // In blind mode only a visible icon box triggers a repaint.
            if (blind_option)
            {
                if (item->visible)
                    this.Refresh();
            }
            else
                // The control is invalidated and repainted
                this.Refresh();
        }

        /// <summary>
        /// compute the datebox and fill the object that are concerned
        /// </summary>
        /// <param name="item"> item coming from the shared memory</param>
        unsafe public void set_datebox(C_datebox_t *item)
        {
            // Every field of the record is traced before the lookup, so records for unknown ids
            // are still fully logged.
            trace.add_trace("objectid : " + item->objectid);
            trace.add_trace("anchorid : " + item->anchorid);
            trace.add_trace("x : " + item->x);
            trace.add_trace("y : " + item->y);
            trace.add_trace("w : " + item->w);
            trace.add_trace("h : " + item->h);
            trace.add_trace("grid : " + item->grid);
            trace.add_trace("visible : " + item->visible);
            trace.add_trace("halign : " + item->halign);
            trace.add_trace("valign : " + item->valign);
            trace.add_trace("cycling time : " + item->cycling_time);
            trace.add_trace("fontid : " + item->fontid);
            trace.add_trace("format : " + get_uni_string(item->format));


            // Unknown ids return with no change; the entry must be a NOEDateBox.
            if (!objects.Contains(item->objectid))
            {
                return;
            }

            ((NOEDateBox)objects[item->objectid]).x = item->x;
            ((NOEDateBox)objects[item->objectid]).y = item->y;
            ((NOEDateBox)objects[item->objectid]).w = item->w;
            ((NOEDateBox)objects[item->objectid]).h = item->h;
            ((NOEDateBox)objects[item->objectid]).grid = item->grid;
            // Position, size and grid are copied from the record before this trace.
            trace.add_trace("borders set");
            ((NOEDateBox)objects[item->objectid]).visible = item->visible;
            trace.add_trace("visibility set");
            ((NOEDateBox)objects[item->objectid]).halign = item->halign;
            ((NOEDateBox)objects[item->objectid]).valign = item->valign;
            trace.add_trace("alignment set");
            ((NOEDateBox)objects[item->objectid]).cycling_time = item->cycling_time;
            trace.add_trace("cycling tim set");
            ((NOEDateBox)objects[item->objectid]).fontid = 6;

            // fontid is always set to 6, while the trace above shows the fontid the record
            // carried.
            trace.add_trace("font set");
            ((NOEDateBox)objects[item->objectid]).format = get_uni_string(item->format);

            trace.add_trace("format set");
            trace.add_trace("halign : " + item->halign);
            trace.add_trace("halign : " + item->halign);
            trace.add_trace("---------------------------");

            // As for icon boxes, the outer of two container levels is flagged as changed when both
            // exist.
            if (((NOEDateBox)objects[item->objectid]).container != null && ((NOEDateBox)objects[item->objectid]).container.container != null)
                ((NOEDateBox)objects[item->objectid]).container.container.hasChanged = true;

            // In blind mode only a visible date box triggers a repaint.
            if (blind_option)
            {
                if (item->visible)
                    this.Refresh();
            }
            else
                // The control is invalidated and repainted
                this.Refresh();
        }

        /// <summary>
        /// compute the date and fill the object that are concerned
        /// </summary>
        /// <param name="item"> item coming from the shared memory</param>
        unsafe public void set_date(C_date_t *item)
        {
            // set_date always targets the fixed DATE_OBJECTID, and without that entry nothing is
            // copied and the timer is not started.
            if (!objects.Contains(DATE_OBJECTID))
                return;

            ((NOEDate)objects[DATE_OBJECTID]).year = item->year;
            ((NOEDate)objects[DATE_OBJECTID]).month = item->month;
            ((NOEDate)objects[DATE_OBJECTID]).day = item->day;
            ((NOEDate)objects[DATE_OBJECTID]).h = item->h;
            ((NOEDate)objects[DATE_OBJECTID]).m = item->m;
            ((NOEDate)objects[DATE_OBJECTID]).s = item->s;

            ((NOEDate)objects[DATE_OBJECTID]).items[0].today = get_uni_string(item->item0.today);
            ((NOEDate)objects[DATE_OBJECTID]).items[0].tomorrow = get_uni_string(item->item0.tomorrow);
            ((NOEDate)objects[DATE_OBJECTID]).items[1].today = get_uni_string(item->item1.today);
            ((NOEDate)objects[DATE_OBJECTID]).items[1].tomorrow = get_uni_string(item->item1.tomorrow);
            // After the date, time and the two today and tomorrow label pairs are copied,
            // date.initTimer() is called. items must hold at least two entries for the copies
            // above. Unlike the other setters, this one neither traces nor repaints.
            date.initTimer();
        }

        /// <summary>
        /// compute the popupbox and fill the object that are concerned
        /// </summary>
        /// <param name="item"> item coming from the shared memory</param>
        unsafe public void set_popupbox(C_popupbox_t *item)
        {
            // Unknown ids return with no change; popup boxes are not traced, and the timeout is
            // cast to uint.
            if (!objects.Contains(item->objectid))
                return;
                
            ((NOEPopupBox)objects[item->objectid]).grid = item->grid;
            ((NOEPopupBox)objects[item->objectid]).x = item->x;
            ((NOEPopupBox)objects[item->objectid]).y = item->y;
            ((NOEPopupBox)objects[item->objectid]).w = item->w;
            ((NOEPopupBox)objects[item->objectid]).h = item->h;
            ((NOEPopupBox)objects[item->objectid]).cycling_time = item->cycling_time;
            ((NOEPopupBox)objects[item->objectid]).modal = item->modal;

            ((NOEPopupBox)objects[item->objectid]).mode = item->mode;
            ((NOEPopupBox)objects[item->objectid]).timeout = (uint)item->timeout;
            ((NOEPopupBox)objects[item->objectid]).border = item->border;

            ((NOEPopupBox)objects[item->objectid]).visible = item->visible;


            // In blind mode only a visible popup box triggers a repaint.
            if (blind_option)
            {
                if (item->visible)
                    this.Refresh();
            }
            else
                // The control is invalidated and repainted
                this.Refresh();
        }

        /// <summary>
        /// compute the imagebox and fill the object that are concerned
        /// </summary>
        /// <param name="item"> item coming from the shared memory</param>
        unsafe public void set_imagebox(C_imagebox_t *item)
        {

            // Ids are traced before the lookup, so unknown ids are still logged.
            trace.add_trace("objectid : " + item->objectid);
            trace.add_trace("anchorid : " + item->anchorid);

            // Unknown ids return with no change; the entry must be a NOEImageBox.
            if (!objects.Contains(item->objectid))
                return;
                
            ((NOEImageBox)objects[item->objectid]).x = item->x;
            trace.add_trace("x : " + item->x);
            ((NOEImageBox)objects[item->objectid]).y = item->y;
            trace.add_trace("y : " + item->y);
            ((NOEImageBox)objects[item->objectid]).w = item->w;
            trace.add_trace("w : " + item->w);
            ((NOEImageBox)objects[item->objectid]).h = item->h;
            trace.add_trace("h : " + item->h);
            ((NOEImageBox)objects[item->objectid]).format = item->format;
            trace.add_trace("icon : " + item->format);
            ((NOEImageBox)objects[item->objectid]).visible = item->visible;
            trace.add_trace("visible : " + item->visible);
            ((NOEImageBox)objects[item->objectid]).size = item->size;
            trace.add_trace("grid : " + item->size);
            ((NOEImageBox)objects[item->objectid]).data = item->data;

            ((NOEImageBox)objects[item->objectid]).append = item->append;
            ((NOEImageBox)objects[item->objectid]).uri = get_uni_string(item->uri);
            // By this point data and append have been copied as received and uri converted with
            // get_uni_string; none of the three is traced.
            trace.add_trace("---------------------------");


            
            // In blind mode only a visible image box triggers a repaint; otherwise every update
            // repaints.
            if (blind_option)
            {
                if (item->visible)
                    this.Refresh();
            }
            else
                // The control is invalidated and repainted
                this.Refresh();
        }
    }
}
