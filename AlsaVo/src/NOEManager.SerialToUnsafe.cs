// File: NOEManager.cs
// Date: 14/10/2014
// Desc: Manages NOE via WebServices implemented in C#
//
using System.Runtime.InteropServices;
using System.Windows.Forms;

// Logging
using log4net;
using log4net.Config;

// Access our WebService
using WSVVXManager;
using System.IO;
using System.Security.Cryptography;


namespace AlsaVo
{
    /// <summary>
    /// NOE wrapper to use the Automation Web Service
    /// </summary>
    public partial class NOEManager : UserControl
    {
        /// <summary>
        /// Builds the native AOMV layout from the serial form received from the web service. Plain
        /// fields are copied unchanged, and each item's label and value become pointers from
        /// NativeUtf8FromString. src is only read, never written. Nothing in this method releases
        /// the converted pointers. The returned value and every copy of it carry the same pointer
        /// values, so they have to be released exactly once, after the display engine no longer
        /// uses them.
        /// </summary>
        public static C_AOMV_t CopySerialToUnsafe_AOMV(ref C_AOMV_t_serial src)
        {
            // dest starts from new, so any field not assigned below keeps its default of zero or
            // IntPtr.Zero. A field added to C_AOMV_t or to its items that is not copied here still
            // compiles. It then reaches the display engine as zero without any warning.
            C_AOMV_t dest = new C_AOMV_t();
            // objectid goes across unchanged, so the native structure carries the same id the
            // service sent. Nothing here looks it up among registered objects or checks its range.
            dest.objectid = src.objectid;
            // count is copied as sent and does not limit the copy. All 72 items are converted
            // every time, which gives 72 × 2 = 144 calls to NativeUtf8FromString even when count
            // is small.
            dest.count    = src.count;
            // Padding is copied from src rather than left at zero, so the native structure carries
            // the same bytes the service sent.
            dest.padding_1 = src.padding_1;

            // Each of the 72 item blocks below assigns the same eight fields in the same way. Only
            // label and value change form; type, all_icons_off, icon, ownership and both paddings
            // are plain copies. Inside a block the assignments are independent, so their order has
            // no effect.
            dest.item1.type             = src.item1.type;
            // all_icons_off and icon are copied side by side as received. Neither is tested
            // against the other here, so both reach the native item exactly as the service set
            // them.
            dest.item1.all_icons_off    = src.item1.all_icons_off;
            dest.item1.icon             = src.item1.icon;
            // item1's label and value are conversions 1 and 2 of the 144. For item n the label is
            // call 2n − 1 and the value call 2n, so item 10, for example, uses calls 19 and 20.
            dest.item1.label            = NativeUtf8FromString(src.item1.label);
            dest.item1.value            = NativeUtf8FromString(src.item1.value);
            // ownership is a plain value and is not compared with any owner constant in this
            // method. Each item keeps whatever owner the service gave it.
            dest.item1.ownership        = src.item1.ownership;
            dest.item1.padding_1        = src.item1.padding_1;
            // With padding_2 the first block is done. The three header fields plus eight item
            // fields make 11 assignments so far, and item n ends at assignment 3 + 8n.
            dest.item1.padding_2        = src.item1.padding_2;
            

            // item2 is the second of the 72 fixed slots. Even when count is 1 this block still
            // runs, and item2's strings become conversions 3 and 4.
            dest.item2.type             = src.item2.type;
            dest.item2.all_icons_off    = src.item2.all_icons_off;
            dest.item2.icon             = src.item2.icon;
            dest.item2.label            = NativeUtf8FromString(src.item2.label);
            dest.item2.value            = NativeUtf8FromString(src.item2.value);
            dest.item2.ownership        = src.item2.ownership;
            dest.item2.padding_1        = src.item2.padding_1;
            dest.item2.padding_2        = src.item2.padding_2;

            dest.item3.type             = src.item3.type;
            dest.item3.all_icons_off    = src.item3.all_icons_off;
            dest.item3.icon             = src.item3.icon;
            // By the 2n − 1 and 2n rule, item3's label is conversion 5 and its value conversion 6.
            dest.item3.label            = NativeUtf8FromString(src.item3.label);
            dest.item3.value            = NativeUtf8FromString(src.item3.value);
            dest.item3.ownership        = src.item3.ownership;
            dest.item3.padding_1        = src.item3.padding_1;
            dest.item3.padding_2        = src.item3.padding_2;

            // With count at 3, item4 is still copied in full and still gets converted pointers,
            // calls 7 and 8, which its holder must release.
            dest.item4.type             = src.item4.type;
            dest.item4.all_icons_off    = src.item4.all_icons_off;
            dest.item4.icon             = src.item4.icon;
            dest.item4.label            = NativeUtf8FromString(src.item4.label);
            dest.item4.value            = NativeUtf8FromString(src.item4.value);
            dest.item4.ownership        = src.item4.ownership;
            dest.item4.padding_1        = src.item4.padding_1;
            dest.item4.padding_2        = src.item4.padding_2;

            // After item5, 43 assignments have run and 10 conversions have been made, two per item
            // so far.
            dest.item5.type             = src.item5.type;
            dest.item5.all_icons_off    = src.item5.all_icons_off;
            dest.item5.icon             = src.item5.icon;
            dest.item5.label            = NativeUtf8FromString(src.item5.label);
            dest.item5.value            = NativeUtf8FromString(src.item5.value);
            dest.item5.ownership        = src.item5.ownership;
            dest.item5.padding_1        = src.item5.padding_1;
            dest.item5.padding_2        = src.item5.padding_2;

            dest.item6.type             = src.item6.type;
            dest.item6.all_icons_off    = src.item6.all_icons_off;
            dest.item6.icon             = src.item6.icon;
            // This block makes no test on the strings, so an empty label or value still goes
            // through NativeUtf8FromString like any other. item6's are conversions 11 and 12.
            dest.item6.label            = NativeUtf8FromString(src.item6.label);
            dest.item6.value            = NativeUtf8FromString(src.item6.value);
            dest.item6.ownership        = src.item6.ownership;
            dest.item6.padding_1        = src.item6.padding_1;
            dest.item6.padding_2        = src.item6.padding_2;

            // item7 repeats item1 with only the index changed. An edit to the field list of one
            // block has to be carried into all 72 blocks, or the items will differ.
            dest.item7.type             = src.item7.type;
            dest.item7.all_icons_off    = src.item7.all_icons_off;
            dest.item7.icon             = src.item7.icon;
            dest.item7.label            = NativeUtf8FromString(src.item7.label);
            dest.item7.value            = NativeUtf8FromString(src.item7.value);
            dest.item7.ownership        = src.item7.ownership;
            dest.item7.padding_1        = src.item7.padding_1;
            dest.item7.padding_2        = src.item7.padding_2;

            // By the end of item8, 8 × 2 = 16 strings have been converted and 3 + 64 = 67 fields
            // assigned.
            dest.item8.type             = src.item8.type;
            dest.item8.all_icons_off    = src.item8.all_icons_off;
            dest.item8.icon             = src.item8.icon;
            dest.item8.label            = NativeUtf8FromString(src.item8.label);
            dest.item8.value            = NativeUtf8FromString(src.item8.value);
            dest.item8.ownership        = src.item8.ownership;
            dest.item8.padding_1        = src.item8.padding_1;
            dest.item8.padding_2        = src.item8.padding_2;

            dest.item9.type             = src.item9.type;
            dest.item9.all_icons_off    = src.item9.all_icons_off;
            dest.item9.icon             = src.item9.icon;
            // The value is converted right after the label in every block, so for each item the
            // label pointer is always made first. For item9 that means call 17, then call 18.
            dest.item9.label            = NativeUtf8FromString(src.item9.label);
            dest.item9.value            = NativeUtf8FromString(src.item9.value);
            dest.item9.ownership        = src.item9.ownership;
            dest.item9.padding_1        = src.item9.padding_1;
            dest.item9.padding_2        = src.item9.padding_2;

            // type is copied as received and no branch in this method depends on it. Every item,
            // whatever its type, takes the same eight steps.
            dest.item10.type            = src.item10.type;
            dest.item10.all_icons_off   = src.item10.all_icons_off;
            dest.item10.icon            = src.item10.icon;
            dest.item10.label           = NativeUtf8FromString(src.item10.label);
            dest.item10.value           = NativeUtf8FromString(src.item10.value);
            dest.item10.ownership       = src.item10.ownership;
            dest.item10.padding_1       = src.item10.padding_1;
            dest.item10.padding_2       = src.item10.padding_2;

            dest.item11.type            = src.item11.type;
            dest.item11.all_icons_off   = src.item11.all_icons_off;
            dest.item11.icon            = src.item11.icon;
            dest.item11.label           = NativeUtf8FromString(src.item11.label);
            // item11's value is conversion 22, the 2n rule with n = 11.
            dest.item11.value           = NativeUtf8FromString(src.item11.value);
            dest.item11.ownership       = src.item11.ownership;
            dest.item11.padding_1       = src.item11.padding_1;
            dest.item11.padding_2       = src.item11.padding_2;

            // Twelve blocks in, one sixth of the 72 slots are filled, and 96 item assignments have
            // been made besides the three header fields.
            dest.item12.type            = src.item12.type;
            dest.item12.all_icons_off   = src.item12.all_icons_off;
            dest.item12.icon            = src.item12.icon;
            dest.item12.label           = NativeUtf8FromString(src.item12.label);
            dest.item12.value           = NativeUtf8FromString(src.item12.value);
            dest.item12.ownership       = src.item12.ownership;
            dest.item12.padding_1       = src.item12.padding_1;
            dest.item12.padding_2       = src.item12.padding_2;

            dest.item13.type            = src.item13.type;
            dest.item13.all_icons_off   = src.item13.all_icons_off;
            dest.item13.icon            = src.item13.icon;
            // item13 uses conversions 25 and 26.
            dest.item13.label           = NativeUtf8FromString(src.item13.label);
            dest.item13.value           = NativeUtf8FromString(src.item13.value);
            dest.item13.ownership       = src.item13.ownership;
            dest.item13.padding_1       = src.item13.padding_1;
            dest.item13.padding_2       = src.item13.padding_2;

            dest.item14.type            = src.item14.type;
            dest.item14.all_icons_off   = src.item14.all_icons_off;
            dest.item14.icon            = src.item14.icon;
            dest.item14.label           = NativeUtf8FromString(src.item14.label);
            dest.item14.value           = NativeUtf8FromString(src.item14.value);
            dest.item14.ownership       = src.item14.ownership;
            dest.item14.padding_1       = src.item14.padding_1;
            dest.item14.padding_2       = src.item14.padding_2;

            // item15 closes at assignment 3 + 8 × 15 = 123.
            dest.item15.type            = src.item15.type;
            dest.item15.all_icons_off   = src.item15.all_icons_off;
            dest.item15.icon            = src.item15.icon;
            dest.item15.label           = NativeUtf8FromString(src.item15.label);
            dest.item15.value           = NativeUtf8FromString(src.item15.value);
            dest.item15.ownership       = src.item15.ownership;
            dest.item15.padding_1       = src.item15.padding_1;
            dest.item15.padding_2       = src.item15.padding_2;

            dest.item16.type            = src.item16.type;
            dest.item16.all_icons_off   = src.item16.all_icons_off;
            dest.item16.icon            = src.item16.icon;
            // For item16 the label is call 31 and the value call 32. After this block, 32 strings
            // have been converted.
            dest.item16.label           = NativeUtf8FromString(src.item16.label);
            dest.item16.value           = NativeUtf8FromString(src.item16.value);
            dest.item16.ownership       = src.item16.ownership;
            dest.item16.padding_1       = src.item16.padding_1;
            dest.item16.padding_2       = src.item16.padding_2;

            dest.item17.type            = src.item17.type;
            dest.item17.all_icons_off   = src.item17.all_icons_off;
            // icon is copied as sent. A src icon of 0 therefore leaves it equal to the zero
            // default that new gave dest.
            dest.item17.icon            = src.item17.icon;
            dest.item17.label           = NativeUtf8FromString(src.item17.label);
            dest.item17.value           = NativeUtf8FromString(src.item17.value);
            dest.item17.ownership       = src.item17.ownership;
            dest.item17.padding_1       = src.item17.padding_1;
            dest.item17.padding_2       = src.item17.padding_2;

            // item18 ends at assignment 147, a quarter of the way through the item blocks (18 of
            // 72).
            dest.item18.type            = src.item18.type;
            dest.item18.all_icons_off   = src.item18.all_icons_off;
            dest.item18.icon            = src.item18.icon;
            dest.item18.label           = NativeUtf8FromString(src.item18.label);
            dest.item18.value           = NativeUtf8FromString(src.item18.value);
            dest.item18.ownership       = src.item18.ownership;
            dest.item18.padding_1       = src.item18.padding_1;
            dest.item18.padding_2       = src.item18.padding_2;

            dest.item19.type            = src.item19.type;
            dest.item19.all_icons_off   = src.item19.all_icons_off;
            dest.item19.icon            = src.item19.icon;
            // item19's strings are conversions 37 and 38.
            dest.item19.label           = NativeUtf8FromString(src.item19.label);
            dest.item19.value           = NativeUtf8FromString(src.item19.value);
            dest.item19.ownership       = src.item19.ownership;
            dest.item19.padding_1       = src.item19.padding_1;
            dest.item19.padding_2       = src.item19.padding_2;

            dest.item20.type            = src.item20.type;
            dest.item20.all_icons_off   = src.item20.all_icons_off;
            dest.item20.icon            = src.item20.icon;
            dest.item20.label           = NativeUtf8FromString(src.item20.label);
            dest.item20.value           = NativeUtf8FromString(src.item20.value);
            // ownership of item20 is copied like every other. No owner is shared or carried from
            // one item to the next; each item keeps the one it was sent.
            dest.item20.ownership       = src.item20.ownership;
            dest.item20.padding_1       = src.item20.padding_1;
            dest.item20.padding_2       = src.item20.padding_2;

            dest.item21.type            = src.item21.type;
            dest.item21.all_icons_off   = src.item21.all_icons_off;
            dest.item21.icon            = src.item21.icon;
            // Conversions 41 and 42 belong to item21.
            dest.item21.label           = NativeUtf8FromString(src.item21.label);
            dest.item21.value           = NativeUtf8FromString(src.item21.value);
            dest.item21.ownership       = src.item21.ownership;
            dest.item21.padding_1       = src.item21.padding_1;
            dest.item21.padding_2       = src.item21.padding_2;

            dest.item22.type            = src.item22.type;
            dest.item22.all_icons_off   = src.item22.all_icons_off;
            dest.item22.icon            = src.item22.icon;
            dest.item22.label           = NativeUtf8FromString(src.item22.label);
            dest.item22.value           = NativeUtf8FromString(src.item22.value);
            dest.item22.ownership       = src.item22.ownership;
            dest.item22.padding_1       = src.item22.padding_1;
            dest.item22.padding_2       = src.item22.padding_2;

            dest.item23.type            = src.item23.type;
            dest.item23.all_icons_off   = src.item23.all_icons_off;
            dest.item23.icon            = src.item23.icon;
            // item23 takes label call 45 and value call 46.
            dest.item23.label           = NativeUtf8FromString(src.item23.label);
            dest.item23.value           = NativeUtf8FromString(src.item23.value);
            dest.item23.ownership       = src.item23.ownership;
            dest.item23.padding_1       = src.item23.padding_1;
            dest.item23.padding_2       = src.item23.padding_2;

            // After item24 a third of the slots are done: 48 conversions and 3 + 192 = 195
            // assignments.
            dest.item24.type            = src.item24.type;
            dest.item24.all_icons_off   = src.item24.all_icons_off;
            dest.item24.icon            = src.item24.icon;
            dest.item24.label           = NativeUtf8FromString(src.item24.label);
            dest.item24.value           = NativeUtf8FromString(src.item24.value);
            dest.item24.ownership       = src.item24.ownership;
            dest.item24.padding_1       = src.item24.padding_1;
            dest.item24.padding_2       = src.item24.padding_2;

            dest.item25.type            = src.item25.type;
            dest.item25.all_icons_off   = src.item25.all_icons_off;
            dest.item25.icon            = src.item25.icon;
            // item25 uses conversions 49 and 50.
            dest.item25.label           = NativeUtf8FromString(src.item25.label);
            dest.item25.value           = NativeUtf8FromString(src.item25.value);
            dest.item25.ownership       = src.item25.ownership;
            dest.item25.padding_1       = src.item25.padding_1;
            dest.item25.padding_2       = src.item25.padding_2;

            dest.item26.type            = src.item26.type;
            dest.item26.all_icons_off   = src.item26.all_icons_off;
            dest.item26.icon            = src.item26.icon;
            dest.item26.label           = NativeUtf8FromString(src.item26.label);
            dest.item26.value           = NativeUtf8FromString(src.item26.value);
            dest.item26.ownership       = src.item26.ownership;
            // padding_1 and padding_2 of item26 travel as sent, the same bytes the service put
            // there.
            dest.item26.padding_1       = src.item26.padding_1;
            dest.item26.padding_2       = src.item26.padding_2;

            dest.item27.type            = src.item27.type;
            dest.item27.all_icons_off   = src.item27.all_icons_off;
            dest.item27.icon            = src.item27.icon;
            // item27's label and value are calls 53 and 54.
            dest.item27.label           = NativeUtf8FromString(src.item27.label);
            dest.item27.value           = NativeUtf8FromString(src.item27.value);
            dest.item27.ownership       = src.item27.ownership;
            dest.item27.padding_1       = src.item27.padding_1;
            dest.item27.padding_2       = src.item27.padding_2;

            // item28 ends at assignment 3 + 224 = 227.
            dest.item28.type            = src.item28.type;
            dest.item28.all_icons_off   = src.item28.all_icons_off;
            dest.item28.icon            = src.item28.icon;
            dest.item28.label           = NativeUtf8FromString(src.item28.label);
            dest.item28.value           = NativeUtf8FromString(src.item28.value);
            dest.item28.ownership       = src.item28.ownership;
            dest.item28.padding_1       = src.item28.padding_1;
            dest.item28.padding_2       = src.item28.padding_2;

            dest.item29.type            = src.item29.type;
            dest.item29.all_icons_off   = src.item29.all_icons_off;
            dest.item29.icon            = src.item29.icon;
            // Conversions 57 and 58 are item29's.
            dest.item29.label           = NativeUtf8FromString(src.item29.label);
            dest.item29.value           = NativeUtf8FromString(src.item29.value);
            dest.item29.ownership       = src.item29.ownership;
            dest.item29.padding_1       = src.item29.padding_1;
            dest.item29.padding_2       = src.item29.padding_2;

            // Thirty blocks in, 60 conversions have run. count, copied at the top, has had no
            // effect on any of them.
            dest.item30.type            = src.item30.type;
            dest.item30.all_icons_off   = src.item30.all_icons_off;
            dest.item30.icon            = src.item30.icon;
            dest.item30.label           = NativeUtf8FromString(src.item30.label);
            dest.item30.value           = NativeUtf8FromString(src.item30.value);
            dest.item30.ownership       = src.item30.ownership;
            dest.item30.padding_1       = src.item30.padding_1;
            dest.item30.padding_2       = src.item30.padding_2;

            dest.item31.type            = src.item31.type;
            dest.item31.all_icons_off   = src.item31.all_icons_off;
            dest.item31.icon            = src.item31.icon;
            // item31's label is call 61 and its value call 62.
            dest.item31.label           = NativeUtf8FromString(src.item31.label);
            dest.item31.value           = NativeUtf8FromString(src.item31.value);
            dest.item31.ownership       = src.item31.ownership;
            dest.item31.padding_1       = src.item31.padding_1;
            dest.item31.padding_2       = src.item31.padding_2;

            // item32 matches the last slot released by freeUnsafe_listbox. The AOMV layout has 40
            // more item slots beyond it, all copied the same way.
            dest.item32.type            = src.item32.type;
            dest.item32.all_icons_off   = src.item32.all_icons_off;
            dest.item32.icon            = src.item32.icon;
            dest.item32.label           = NativeUtf8FromString(src.item32.label);
            dest.item32.value           = NativeUtf8FromString(src.item32.value);
            dest.item32.ownership       = src.item32.ownership;
            dest.item32.padding_1       = src.item32.padding_1;
            dest.item32.padding_2       = src.item32.padding_2;

            dest.item33.type            = src.item33.type;
            dest.item33.all_icons_off   = src.item33.all_icons_off;
            dest.item33.icon            = src.item33.icon;
            // item33 uses conversions 65 and 66.
            dest.item33.label           = NativeUtf8FromString(src.item33.label);
            dest.item33.value           = NativeUtf8FromString(src.item33.value);
            dest.item33.ownership       = src.item33.ownership;
            dest.item33.padding_1       = src.item33.padding_1;
            dest.item33.padding_2       = src.item33.padding_2;

            dest.item34.type            = src.item34.type;
            dest.item34.all_icons_off   = src.item34.all_icons_off;
            dest.item34.icon            = src.item34.icon;
            dest.item34.label           = NativeUtf8FromString(src.item34.label);
            dest.item34.value           = NativeUtf8FromString(src.item34.value);
            // In item34 padding_1 is assigned before ownership, unlike the blocks around it. The
            // two fields are independent, so dest ends up the same.
            dest.item34.padding_1       = src.item34.padding_1;
            dest.item34.ownership       = src.item34.ownership;
            dest.item34.padding_2       = src.item34.padding_2;

            dest.item35.type            = src.item35.type;
            dest.item35.all_icons_off   = src.item35.all_icons_off;
            dest.item35.icon            = src.item35.icon;
            // item35's label and value are conversions 69 and 70.
            dest.item35.label           = NativeUtf8FromString(src.item35.label);
            dest.item35.value           = NativeUtf8FromString(src.item35.value);
            dest.item35.ownership       = src.item35.ownership;
            dest.item35.padding_1       = src.item35.padding_1;
            dest.item35.padding_2       = src.item35.padding_2;

            // item36 is the halfway block. After it, 36 of the 72 slots and 72 of the 144
            // conversions are done, and 3 + 288 = 291 fields are set.
            dest.item36.type            = src.item36.type;
            dest.item36.all_icons_off   = src.item36.all_icons_off;
            dest.item36.icon            = src.item36.icon;
            dest.item36.label           = NativeUtf8FromString(src.item36.label);
            dest.item36.value           = NativeUtf8FromString(src.item36.value);
            dest.item36.ownership       = src.item36.ownership;
            dest.item36.padding_1       = src.item36.padding_1;
            dest.item36.padding_2       = src.item36.padding_2;

            dest.item37.type            = src.item37.type;
            dest.item37.all_icons_off   = src.item37.all_icons_off;
            dest.item37.icon            = src.item37.icon;
            // item37 uses calls 73 and 74.
            dest.item37.label           = NativeUtf8FromString(src.item37.label);
            dest.item37.value           = NativeUtf8FromString(src.item37.value);
            dest.item37.ownership       = src.item37.ownership;
            dest.item37.padding_1       = src.item37.padding_1;
            dest.item37.padding_2       = src.item37.padding_2;

            dest.item38.type            = src.item38.type;
            dest.item38.all_icons_off   = src.item38.all_icons_off;
            dest.item38.icon            = src.item38.icon;
            dest.item38.label           = NativeUtf8FromString(src.item38.label);
            dest.item38.value           = NativeUtf8FromString(src.item38.value);
            dest.item38.ownership       = src.item38.ownership;
            dest.item38.padding_1       = src.item38.padding_1;
            dest.item38.padding_2       = src.item38.padding_2;

            dest.item39.type            = src.item39.type;
            dest.item39.all_icons_off   = src.item39.all_icons_off;
            dest.item39.icon            = src.item39.icon;
            // Conversions 77 and 78 belong to item39.
            dest.item39.label           = NativeUtf8FromString(src.item39.label);
            dest.item39.value           = NativeUtf8FromString(src.item39.value);
            dest.item39.ownership       = src.item39.ownership;
            dest.item39.padding_1       = src.item39.padding_1;
            dest.item39.padding_2       = src.item39.padding_2;

            // Forty blocks in, 323 assignments have been made (3 + 320).
            dest.item40.type            = src.item40.type;
            dest.item40.all_icons_off   = src.item40.all_icons_off;
            dest.item40.icon            = src.item40.icon;
            dest.item40.label           = NativeUtf8FromString(src.item40.label);
            dest.item40.value           = NativeUtf8FromString(src.item40.value);
            dest.item40.ownership       = src.item40.ownership;
            dest.item40.padding_1       = src.item40.padding_1;
            dest.item40.padding_2       = src.item40.padding_2;

            dest.item41.type            = src.item41.type;
            dest.item41.all_icons_off   = src.item41.all_icons_off;
            dest.item41.icon            = src.item41.icon;
            // item41's label is call 81 and its value call 82.
            dest.item41.label           = NativeUtf8FromString(src.item41.label);
            dest.item41.value           = NativeUtf8FromString(src.item41.value);
            dest.item41.ownership       = src.item41.ownership;
            dest.item41.padding_1       = src.item41.padding_1;
            dest.item41.padding_2       = src.item41.padding_2;

            dest.item42.type            = src.item42.type;
            dest.item42.all_icons_off   = src.item42.all_icons_off;
            dest.item42.icon            = src.item42.icon;
            dest.item42.label           = NativeUtf8FromString(src.item42.label);
            dest.item42.value           = NativeUtf8FromString(src.item42.value);
            dest.item42.ownership       = src.item42.ownership;
            dest.item42.padding_1       = src.item42.padding_1;
            dest.item42.padding_2       = src.item42.padding_2;

            dest.item43.type            = src.item43.type;
            dest.item43.all_icons_off   = src.item43.all_icons_off;
            dest.item43.icon            = src.item43.icon;
            // item43 uses calls 85 and 86.
            dest.item43.label           = NativeUtf8FromString(src.item43.label);
            dest.item43.value           = NativeUtf8FromString(src.item43.value);
            dest.item43.ownership       = src.item43.ownership;
            dest.item43.padding_1       = src.item43.padding_1;
            dest.item43.padding_2       = src.item43.padding_2;

            // item44 ends at assignment 3 + 352 = 355.
            dest.item44.type            = src.item44.type;
            dest.item44.all_icons_off   = src.item44.all_icons_off;
            dest.item44.icon            = src.item44.icon;
            dest.item44.label           = NativeUtf8FromString(src.item44.label);
            dest.item44.value           = NativeUtf8FromString(src.item44.value);
            dest.item44.ownership       = src.item44.ownership;
            dest.item44.padding_1       = src.item44.padding_1;
            dest.item44.padding_2       = src.item44.padding_2;



            dest.item45.type            = src.item45.type;
            dest.item45.all_icons_off   = src.item45.all_icons_off;
            dest.item45.icon            = src.item45.icon;
            // item45 resumes the same pattern, with label call 89 and value call 90.
            dest.item45.label           = NativeUtf8FromString(src.item45.label);
            dest.item45.value           = NativeUtf8FromString(src.item45.value);
            dest.item45.ownership       = src.item45.ownership;
            dest.item45.padding_1       = src.item45.padding_1;
            dest.item45.padding_2       = src.item45.padding_2;

            dest.item46.type            = src.item46.type;
            dest.item46.all_icons_off   = src.item46.all_icons_off;
            // The icon of item46 is copied as a number; no image is looked up or loaded here.
            dest.item46.icon            = src.item46.icon;
            dest.item46.label           = NativeUtf8FromString(src.item46.label);
            dest.item46.value           = NativeUtf8FromString(src.item46.value);
            dest.item46.ownership       = src.item46.ownership;
            dest.item46.padding_1       = src.item46.padding_1;
            dest.item46.padding_2       = src.item46.padding_2;

            dest.item47.type            = src.item47.type;
            dest.item47.all_icons_off   = src.item47.all_icons_off;
            dest.item47.icon            = src.item47.icon;
            // item47 uses conversions 93 and 94.
            dest.item47.label           = NativeUtf8FromString(src.item47.label);
            dest.item47.value           = NativeUtf8FromString(src.item47.value);
            dest.item47.ownership       = src.item47.ownership;
            dest.item47.padding_1       = src.item47.padding_1;
            dest.item47.padding_2       = src.item47.padding_2;

            // At item48 two thirds of the slots (48 of 72) are done, with 96 conversions and 387
            // assignments.
            dest.item48.type            = src.item48.type;
            dest.item48.all_icons_off   = src.item48.all_icons_off;
            dest.item48.icon            = src.item48.icon;
            dest.item48.label           = NativeUtf8FromString(src.item48.label);
            dest.item48.value           = NativeUtf8FromString(src.item48.value);
            dest.item48.ownership       = src.item48.ownership;
            dest.item48.padding_1       = src.item48.padding_1;
            dest.item48.padding_2       = src.item48.padding_2;

            dest.item49.type            = src.item49.type;
            dest.item49.all_icons_off   = src.item49.all_icons_off;
            dest.item49.icon            = src.item49.icon;
            // item49's strings are calls 97 and 98.
            dest.item49.label           = NativeUtf8FromString(src.item49.label);
            dest.item49.value           = NativeUtf8FromString(src.item49.value);
            dest.item49.ownership       = src.item49.ownership;
            dest.item49.padding_1       = src.item49.padding_1;
            dest.item49.padding_2       = src.item49.padding_2;

            // item50 ends at assignment 403, and 22 blocks remain.
            dest.item50.type            = src.item50.type;
            dest.item50.all_icons_off   = src.item50.all_icons_off;
            dest.item50.icon            = src.item50.icon;
            dest.item50.label           = NativeUtf8FromString(src.item50.label);
            dest.item50.value           = NativeUtf8FromString(src.item50.value);
            dest.item50.ownership       = src.item50.ownership;
            dest.item50.padding_1       = src.item50.padding_1;
            dest.item50.padding_2       = src.item50.padding_2;

            dest.item51.type            = src.item51.type;
            dest.item51.all_icons_off   = src.item51.all_icons_off;
            dest.item51.icon            = src.item51.icon;
            // item51's label is conversion 101 and its value 102.
            dest.item51.label           = NativeUtf8FromString(src.item51.label);
            dest.item51.value           = NativeUtf8FromString(src.item51.value);
            dest.item51.ownership       = src.item51.ownership;
            dest.item51.padding_1       = src.item51.padding_1;
            dest.item51.padding_2       = src.item51.padding_2;

            dest.item52.type            = src.item52.type;
            dest.item52.all_icons_off   = src.item52.all_icons_off;
            dest.item52.icon            = src.item52.icon;
            dest.item52.label           = NativeUtf8FromString(src.item52.label);
            dest.item52.value           = NativeUtf8FromString(src.item52.value);
            dest.item52.ownership       = src.item52.ownership;
            dest.item52.padding_1       = src.item52.padding_1;
            dest.item52.padding_2       = src.item52.padding_2;

            dest.item53.type            = src.item53.type;
            dest.item53.all_icons_off   = src.item53.all_icons_off;
            dest.item53.icon            = src.item53.icon;
            // item53 uses calls 105 and 106.
            dest.item53.label           = NativeUtf8FromString(src.item53.label);
            dest.item53.value           = NativeUtf8FromString(src.item53.value);
            dest.item53.ownership       = src.item53.ownership;
            dest.item53.padding_1       = src.item53.padding_1;
            dest.item53.padding_2       = src.item53.padding_2;

            // item54 marks three quarters of the slots (54 of 72) and assignment 435.
            dest.item54.type            = src.item54.type;
            dest.item54.all_icons_off   = src.item54.all_icons_off;
            dest.item54.icon            = src.item54.icon;
            dest.item54.label           = NativeUtf8FromString(src.item54.label);
            dest.item54.value           = NativeUtf8FromString(src.item54.value);
            dest.item54.ownership       = src.item54.ownership;
            dest.item54.padding_1       = src.item54.padding_1;
            dest.item54.padding_2       = src.item54.padding_2;

            dest.item55.type            = src.item55.type;
            dest.item55.all_icons_off   = src.item55.all_icons_off;
            dest.item55.icon            = src.item55.icon;
            // Conversions 109 and 110 belong to item55.
            dest.item55.label           = NativeUtf8FromString(src.item55.label);
            dest.item55.value           = NativeUtf8FromString(src.item55.value);
            dest.item55.ownership       = src.item55.ownership;
            dest.item55.padding_1       = src.item55.padding_1;
            dest.item55.padding_2       = src.item55.padding_2;

            dest.item56.type            = src.item56.type;
            dest.item56.all_icons_off   = src.item56.all_icons_off;
            dest.item56.icon            = src.item56.icon;
            dest.item56.label           = NativeUtf8FromString(src.item56.label);
            dest.item56.value           = NativeUtf8FromString(src.item56.value);
            dest.item56.ownership       = src.item56.ownership;
            dest.item56.padding_1       = src.item56.padding_1;
            dest.item56.padding_2       = src.item56.padding_2;

            dest.item57.type            = src.item57.type;
            dest.item57.all_icons_off   = src.item57.all_icons_off;
            dest.item57.icon            = src.item57.icon;
            // item57's strings are calls 113 and 114.
            dest.item57.label           = NativeUtf8FromString(src.item57.label);
            dest.item57.value           = NativeUtf8FromString(src.item57.value);
            dest.item57.ownership       = src.item57.ownership;
            dest.item57.padding_1       = src.item57.padding_1;
            dest.item57.padding_2       = src.item57.padding_2;

            // item58 ends at assignment 3 + 464 = 467.
            dest.item58.type            = src.item58.type;
            dest.item58.all_icons_off   = src.item58.all_icons_off;
            dest.item58.icon            = src.item58.icon;
            dest.item58.label           = NativeUtf8FromString(src.item58.label);
            dest.item58.value           = NativeUtf8FromString(src.item58.value);
            dest.item58.ownership       = src.item58.ownership;
            dest.item58.padding_1       = src.item58.padding_1;
            dest.item58.padding_2       = src.item58.padding_2;

            dest.item59.type            = src.item59.type;
            dest.item59.all_icons_off   = src.item59.all_icons_off;
            dest.item59.icon            = src.item59.icon;
            // item59 uses conversions 117 and 118.
            dest.item59.label           = NativeUtf8FromString(src.item59.label);
            dest.item59.value           = NativeUtf8FromString(src.item59.value);
            dest.item59.ownership       = src.item59.ownership;
            dest.item59.padding_1       = src.item59.padding_1;
            dest.item59.padding_2       = src.item59.padding_2;

            // Sixty blocks in, 120 conversions have run. A count of 60 would still not stop the
            // copy here; the remaining twelve blocks run as well.
            dest.item60.type            = src.item60.type;
            dest.item60.all_icons_off   = src.item60.all_icons_off;
            dest.item60.icon            = src.item60.icon;
            dest.item60.label           = NativeUtf8FromString(src.item60.label);
            dest.item60.value           = NativeUtf8FromString(src.item60.value);
            dest.item60.ownership       = src.item60.ownership;
            dest.item60.padding_1       = src.item60.padding_1;
            dest.item60.padding_2       = src.item60.padding_2;

            dest.item61.type            = src.item61.type;
            dest.item61.all_icons_off   = src.item61.all_icons_off;
            dest.item61.icon            = src.item61.icon;
            // item61 uses calls 121 and 122.
            dest.item61.label           = NativeUtf8FromString(src.item61.label);
            dest.item61.value           = NativeUtf8FromString(src.item61.value);
            dest.item61.ownership       = src.item61.ownership;
            dest.item61.padding_1       = src.item61.padding_1;
            dest.item61.padding_2       = src.item61.padding_2;

            dest.item62.type            = src.item62.type;
            dest.item62.all_icons_off   = src.item62.all_icons_off;
            dest.item62.icon            = src.item62.icon;
            dest.item62.label           = NativeUtf8FromString(src.item62.label);
            dest.item62.value           = NativeUtf8FromString(src.item62.value);
            dest.item62.ownership       = src.item62.ownership;
            dest.item62.padding_1       = src.item62.padding_1;
            dest.item62.padding_2       = src.item62.padding_2;

            dest.item63.type            = src.item63.type;
            dest.item63.all_icons_off   = src.item63.all_icons_off;
            dest.item63.icon            = src.item63.icon;
            // item63's label is call 125 and its value call 126.
            dest.item63.label           = NativeUtf8FromString(src.item63.label);
            dest.item63.value           = NativeUtf8FromString(src.item63.value);
            dest.item63.ownership       = src.item63.ownership;
            dest.item63.padding_1       = src.item63.padding_1;
            dest.item63.padding_2       = src.item63.padding_2;

            // item64 ends at assignment 515, and eight blocks are left.
            dest.item64.type            = src.item64.type;
            dest.item64.all_icons_off   = src.item64.all_icons_off;
            dest.item64.icon            = src.item64.icon;
            dest.item64.label           = NativeUtf8FromString(src.item64.label);
            dest.item64.value           = NativeUtf8FromString(src.item64.value);
            dest.item64.ownership       = src.item64.ownership;
            dest.item64.padding_1       = src.item64.padding_1;
            dest.item64.padding_2       = src.item64.padding_2;

            dest.item65.type            = src.item65.type;
            dest.item65.all_icons_off   = src.item65.all_icons_off;
            dest.item65.icon            = src.item65.icon;
            // item65 uses conversions 129 and 130.
            dest.item65.label           = NativeUtf8FromString(src.item65.label);
            dest.item65.value           = NativeUtf8FromString(src.item65.value);
            dest.item65.ownership       = src.item65.ownership;
            dest.item65.padding_1       = src.item65.padding_1;
            dest.item65.padding_2       = src.item65.padding_2;

            dest.item66.type            = src.item66.type;
            dest.item66.all_icons_off   = src.item66.all_icons_off;
            dest.item66.icon            = src.item66.icon;
            dest.item66.label           = NativeUtf8FromString(src.item66.label);
            dest.item66.value           = NativeUtf8FromString(src.item66.value);
            dest.item66.ownership       = src.item66.ownership;
            dest.item66.padding_1       = src.item66.padding_1;
            dest.item66.padding_2       = src.item66.padding_2;

            dest.item67.type            = src.item67.type;
            dest.item67.all_icons_off   = src.item67.all_icons_off;
            dest.item67.icon            = src.item67.icon;
            // item67 uses calls 133 and 134.
            dest.item67.label           = NativeUtf8FromString(src.item67.label);
            dest.item67.value           = NativeUtf8FromString(src.item67.value);
            dest.item67.ownership       = src.item67.ownership;
            dest.item67.padding_1       = src.item67.padding_1;
            dest.item67.padding_2       = src.item67.padding_2;

            // item68 ends at assignment 3 + 544 = 547.
            dest.item68.type            = src.item68.type;
            dest.item68.all_icons_off   = src.item68.all_icons_off;
            dest.item68.icon            = src.item68.icon;
            dest.item68.label           = NativeUtf8FromString(src.item68.label);
            dest.item68.value           = NativeUtf8FromString(src.item68.value);
            dest.item68.ownership       = src.item68.ownership;
            dest.item68.padding_1       = src.item68.padding_1;
            dest.item68.padding_2       = src.item68.padding_2;

            dest.item69.type            = src.item69.type;
            dest.item69.all_icons_off   = src.item69.all_icons_off;
            dest.item69.icon            = src.item69.icon;
            // item69 uses conversions 137 and 138.
            dest.item69.label           = NativeUtf8FromString(src.item69.label);
            dest.item69.value           = NativeUtf8FromString(src.item69.value);
            dest.item69.ownership       = src.item69.ownership;
            dest.item69.padding_1       = src.item69.padding_1;
            dest.item69.padding_2       = src.item69.padding_2;

            dest.item70.type            = src.item70.type;
            dest.item70.all_icons_off   = src.item70.all_icons_off;
            dest.item70.icon            = src.item70.icon;
            dest.item70.label           = NativeUtf8FromString(src.item70.label);
            dest.item70.value           = NativeUtf8FromString(src.item70.value);
            dest.item70.ownership       = src.item70.ownership;
            dest.item70.padding_1       = src.item70.padding_1;
            dest.item70.padding_2       = src.item70.padding_2;

            dest.item71.type            = src.item71.type;
            dest.item71.all_icons_off   = src.item71.all_icons_off;
            dest.item71.icon            = src.item71.icon;
            // item71's label and value are calls 141 and 142.
            dest.item71.label           = NativeUtf8FromString(src.item71.label);
            dest.item71.value           = NativeUtf8FromString(src.item71.value);
            dest.item71.ownership       = src.item71.ownership;
            dest.item71.padding_1       = src.item71.padding_1;
            dest.item71.padding_2       = src.item71.padding_2;

            dest.item72.type            = src.item72.type;
            dest.item72.all_icons_off   = src.item72.all_icons_off;
            dest.item72.icon            = src.item72.icon;
            // item72 is the last block, and its label and value are conversions 143 and 144, the
            // final two.
            dest.item72.label           = NativeUtf8FromString(src.item72.label);
            dest.item72.value           = NativeUtf8FromString(src.item72.value);
            dest.item72.ownership       = src.item72.ownership;
            dest.item72.padding_1       = src.item72.padding_1;
            // This padding_2 is assignment 3 + 576 = 579, the last one before dest is returned.
            dest.item72.padding_2       = src.item72.padding_2;

            // The returned value is the only place this method keeps the converted pointers. The
            // caller has to hold it, or a copy, until they are released.
            return dest;
        }

        /// <summary>
        /// Converts one AOMV item the same way as each of the 72 blocks in CopySerialToUnsafe_AOMV,
        /// which does not call this method. dest is declared without new, so the compiler requires
        /// every field to be assigned before the return. A field added to s_AOMV_item therefore
        /// breaks the build here until it is copied, while the 72 blocks would leave it at zero. A
        /// change to the item layout has to be made in both places.
        /// </summary>
        public static s_AOMV_item CopySerialToUnsafe_AOMV_item(ref s_AOMV_item_serial src)
        {
            // dest starts with no value. The compiler rejects any read of it, including the
            // return, until all eight fields below are set.
            s_AOMV_item dest;
            dest.type = src.type;
            dest.all_icons_off = src.all_icons_off;
            dest.icon = src.icon;
            // Each call of this method makes two conversions. A caller that built all 72 items
            // through it would make the same 144 calls as the full copy.
            dest.label = NativeUtf8FromString(src.label);
            dest.value = NativeUtf8FromString(src.value);
            dest.ownership = src.ownership;
            // Both paddings are passed through unchanged, as in the 72 blocks.
            dest.padding_1 = src.padding_1;
            dest.padding_2 = src.padding_2;

            // The item is returned as a struct copy. Its two pointers go to the caller, who then
            // holds the duty to release them once.
            return dest;
        }

/// <summary>
/// Converts an input box. label, value and mask become pointers from NativeUtf8FromString, and
/// every other field is copied unchanged. password, focus, size and count therefore reach the
/// display engine exactly as received. dest is declared without new, so every field of C_inputbox_t
/// must be assigned before the return or the build fails.
/// </summary>
public static  C_inputbox_t CopySerialToUnsafe_inputbox(ref  WSVVXManager.C_inputbox_t_serial src)
        {
            // C_inputbox_t is a struct, since its fields can be assigned one by one before dest
            // has any value.
            C_inputbox_t dest;


            // objectid and anchorid are passed through unchanged. Whether the anchor exists is not
            // checked in this method.
            dest.objectid = src.objectid;
            dest.anchorid = src.anchorid;
            // grid, x, y, w and h are copied as sent, and no rescale call is made. This differs
            // from set_label_parameters, which rescales its area before placing a label.
            dest.grid = src.grid;
            dest.x = src.x;
            dest.y = src.y;
            dest.w = src.w;
            dest.h = src.h;
            // visible is a plain copy, so a box sent hidden stays hidden in the native structure.
            dest.visible = src.visible;
            // cycling_time, fontid and the two alignments are copied without any range check.
            dest.cycling_time = src.cycling_time;
            dest.fontid = src.fontid;
            dest.halign = src.halign;
            dest.valign = src.valign;
            dest.padding_1 = src.padding_1;
            // icon sits between the two paddings and is copied as a number.
            dest.icon = src.icon;
            dest.padding_2=src.padding_2;
            // label, value and mask are three separate conversions. Each resulting pointer has to
            // be released once by the holder of the returned value.
            dest.label = NativeUtf8FromString(src.label);
            // value is converted straight after label, so the label pointer is made first and the
            // value pointer second.
            dest.value = NativeUtf8FromString(src.value);
            dest.enable = src.enable;
            // password is copied as a flag. The value string goes through the same conversion
            // whether or not it is set, so the text sits in its converted buffer in both cases.
            dest.password = src.password;
            dest.border = src.border;
            // size is copied as received and is not compared with the length of value or mask.
            dest.size = src.size;
            // mask is the third and last conversion of an input box, made after the plain copies
            // of enable, password, border and size.
            dest.mask = NativeUtf8FromString(src.mask);
            // focus and inputborder are plain copies; this method sets no focus of its own.
            dest.focus = src.focus;
            dest.inputborder = src.inputborder;
            // count is the last field set. With it every field is assigned, and the return
            // compiles.
            dest.count = src.count;

            // The result carries three pointers, label, value and mask, which the holder must each
            // release once.
            return dest;
        }

        /// <summary>
        /// Copies the keyboard ownership context: group-level ownership and event modes, and 78
        /// per-key items. There are 78 items here against 72 in the AOMV structure. count is copied
        /// but does not limit how many items are copied. No field goes through
        /// NativeUtf8FromString, so the result holds no converted pointers and needs no release.
        /// </summary>
        public static C_keyboard_context_t CopySerialToUnsafe_keyboard_context(ref WSVVXManager.C_keyboard_context_t_serial src)
        {
            // dest is declared without new, so the compiler rejects the return if any field is
            // left unassigned, including a field inside any itemN. An item or field added to
            // C_keyboard_context_t breaks the build until a matching copy is added below.
            C_keyboard_context_t dest;
            // objectid is copied first, like the id of every other converted structure here.
            dest.objectid  = src.objectid;
            // The top-level ownership and eventmode are copied beside the per-group values.
            // Neither is derived from the other in this method.
            dest.ownership = src.ownership;
            dest.eventmode = src.eventmode;
            // Six key groups each get an ownership field here: numpad, navigator, telephony,
            // softkeys, progkeys and alphakeys, copied one by one.
            dest.numpad_ownership = src.numpad_ownership;
            dest.navigator_ownership = src.navigator_ownership;
            dest.telephony_ownership = src.telephony_ownership;
            dest.softkeys_ownership = src.softkeys_ownership;
            dest.progkeys_ownership = src.progkeys_ownership;
            dest.alphakeys_ownership = src.alphakeys_ownership;
            // numpad_eventmode is the only group-level event mode. The other five groups carry
            // ownership alone.
            dest.numpad_eventmode = src.numpad_eventmode;
            // count is copied as received and does not affect which of the 78 items below are
            // copied.
            dest.count = src.count;

            // Each of the 78 per-key blocks copies the same two fields as
            // CopySerialToUnsafe_keyboard_context_item. A field added to the per-key item must be
            // added to every block below and to that method. This makes 78 × 2 = 156 item
            // assignments, plus the 11 group-level fields above.
            dest.item1.key_ownership = src.item1.key_ownership;
            // item1's two fields are assignments 12 and 13, after the 11 group fields. Item n ends
            // at assignment 11 + 2n.
            dest.item1.key_eventmode = src.item1.key_eventmode;

            // dest was not created with new, so each itemN becomes assigned only once both of its
            // fields are set. That is why every block sets both.
            dest.item2.key_ownership = src.item2.key_ownership;
            dest.item2.key_eventmode = src.item2.key_eventmode;

            dest.item3.key_ownership = src.item3.key_ownership;
            dest.item3.key_eventmode = src.item3.key_eventmode;

            dest.item4.key_ownership = src.item4.key_ownership;
            dest.item4.key_eventmode = src.item4.key_eventmode;

            dest.item5.key_ownership = src.item5.key_ownership;
            // item5 ends at assignment 11 + 10 = 21.
            dest.item5.key_eventmode = src.item5.key_eventmode;

            dest.item6.key_ownership = src.item6.key_ownership;
            dest.item6.key_eventmode = src.item6.key_eventmode;

            dest.item7.key_ownership = src.item7.key_ownership;
            dest.item7.key_eventmode = src.item7.key_eventmode;

            dest.item8.key_ownership = src.item8.key_ownership;
            dest.item8.key_eventmode = src.item8.key_eventmode;

            dest.item9.key_ownership = src.item9.key_ownership;
            dest.item9.key_eventmode = src.item9.key_eventmode;

            // key_ownership and key_eventmode are copied as a pair for each key. No item takes
            // over the group values above, so each key keeps its own setting as sent.
            dest.item10.key_ownership = src.item10.key_ownership;
            dest.item10.key_eventmode = src.item10.key_eventmode;

            dest.item11.key_ownership = src.item11.key_ownership;
            dest.item11.key_eventmode = src.item11.key_eventmode;

            dest.item12.key_ownership = src.item12.key_ownership;
            dest.item12.key_eventmode = src.item12.key_eventmode;

            dest.item13.key_ownership = src.item13.key_ownership;
            dest.item13.key_eventmode = src.item13.key_eventmode;

            dest.item14.key_ownership = src.item14.key_ownership;
            dest.item14.key_eventmode = src.item14.key_eventmode;

            dest.item15.key_ownership = src.item15.key_ownership;
            dest.item15.key_eventmode = src.item15.key_eventmode;

            dest.item16.key_ownership = src.item16.key_ownership;
            dest.item16.key_eventmode = src.item16.key_eventmode;

            dest.item17.key_ownership = src.item17.key_ownership;
            dest.item17.key_eventmode = src.item17.key_eventmode;

            dest.item18.key_ownership = src.item18.key_ownership;
            dest.item18.key_eventmode = src.item18.key_eventmode;

            dest.item19.key_ownership = src.item19.key_ownership;
            dest.item19.key_eventmode = src.item19.key_eventmode;

            // item20 closes at assignment 51.
            dest.item20.key_ownership = src.item20.key_ownership;
            dest.item20.key_eventmode = src.item20.key_eventmode;

            dest.item21.key_ownership = src.item21.key_ownership;
            dest.item21.key_eventmode = src.item21.key_eventmode;

            dest.item22.key_ownership = src.item22.key_ownership;
            dest.item22.key_eventmode = src.item22.key_eventmode;

            dest.item23.key_ownership = src.item23.key_ownership;
            dest.item23.key_eventmode = src.item23.key_eventmode;

            dest.item24.key_ownership = src.item24.key_ownership;
            dest.item24.key_eventmode = src.item24.key_eventmode;

            dest.item25.key_ownership = src.item25.key_ownership;
            dest.item25.key_eventmode = src.item25.key_eventmode;

            // item26 marks one third of the 78 keys.
            dest.item26.key_ownership = src.item26.key_ownership;
            dest.item26.key_eventmode = src.item26.key_eventmode;

            dest.item27.key_ownership = src.item27.key_ownership;
            dest.item27.key_eventmode = src.item27.key_eventmode;

            dest.item28.key_ownership = src.item28.key_ownership;
            dest.item28.key_eventmode = src.item28.key_eventmode;

            dest.item29.key_ownership = src.item29.key_ownership;
            dest.item29.key_eventmode = src.item29.key_eventmode;

            dest.item30.key_ownership = src.item30.key_ownership;
            dest.item30.key_eventmode = src.item30.key_eventmode;

            dest.item31.key_ownership = src.item31.key_ownership;
            dest.item31.key_eventmode = src.item31.key_eventmode;

            // item32 ends at assignment 75; the blocks go on with item33 after the gap.
            dest.item32.key_ownership = src.item32.key_ownership;
            dest.item32.key_eventmode = src.item32.key_eventmode;



            // item33 continues the same two-field pattern. None of the key items hold pointers, so
            // no count of them adds anything to release.
            dest.item33.key_ownership = src.item33.key_ownership;
            dest.item33.key_eventmode = src.item33.key_eventmode;

            dest.item34.key_ownership = src.item34.key_ownership;
            dest.item34.key_eventmode = src.item34.key_eventmode;

            dest.item35.key_ownership = src.item35.key_ownership;
            dest.item35.key_eventmode = src.item35.key_eventmode;

            dest.item36.key_ownership = src.item36.key_ownership;
            dest.item36.key_eventmode = src.item36.key_eventmode;

            dest.item37.key_ownership = src.item37.key_ownership;
            dest.item37.key_eventmode = src.item37.key_eventmode;

            dest.item38.key_ownership = src.item38.key_ownership;
            dest.item38.key_eventmode = src.item38.key_eventmode;

            // item39 is the halfway key, 39 of 78, at assignment 11 + 78 = 89.
            dest.item39.key_ownership = src.item39.key_ownership;
            dest.item39.key_eventmode = src.item39.key_eventmode;

            dest.item40.key_ownership = src.item40.key_ownership;
            dest.item40.key_eventmode = src.item40.key_eventmode;

            dest.item41.key_ownership = src.item41.key_ownership;
            dest.item41.key_eventmode = src.item41.key_eventmode;

            dest.item42.key_ownership = src.item42.key_ownership;
            dest.item42.key_eventmode = src.item42.key_eventmode;

            dest.item43.key_ownership = src.item43.key_ownership;
            dest.item43.key_eventmode = src.item43.key_eventmode;

            dest.item44.key_ownership = src.item44.key_ownership;
            dest.item44.key_eventmode = src.item44.key_eventmode;

            dest.item45.key_ownership = src.item45.key_ownership;
            dest.item45.key_eventmode = src.item45.key_eventmode;

            // item46 is copied as a pair like every key before it; nothing in the pattern changes
            // with the index.
            dest.item46.key_ownership = src.item46.key_ownership;
            dest.item46.key_eventmode = src.item46.key_eventmode;

            dest.item47.key_ownership = src.item47.key_ownership;
            dest.item47.key_eventmode = src.item47.key_eventmode;

            dest.item48.key_ownership = src.item48.key_ownership;
            dest.item48.key_eventmode = src.item48.key_eventmode;

            dest.item49.key_ownership = src.item49.key_ownership;
            dest.item49.key_eventmode = src.item49.key_eventmode;

            // item50 ends at assignment 111.
            dest.item50.key_ownership = src.item50.key_ownership;
            dest.item50.key_eventmode = src.item50.key_eventmode;

            dest.item51.key_ownership = src.item51.key_ownership;
            dest.item51.key_eventmode = src.item51.key_eventmode;

            dest.item52.key_ownership = src.item52.key_ownership;
            dest.item52.key_eventmode = src.item52.key_eventmode;

            dest.item53.key_ownership = src.item53.key_ownership;
            dest.item53.key_eventmode = src.item53.key_eventmode;

            dest.item54.key_ownership = src.item54.key_ownership;
            dest.item54.key_eventmode = src.item54.key_eventmode;

            dest.item55.key_ownership = src.item55.key_ownership;
            dest.item55.key_eventmode = src.item55.key_eventmode;

            dest.item56.key_ownership = src.item56.key_ownership;
            dest.item56.key_eventmode = src.item56.key_eventmode;

            dest.item57.key_ownership = src.item57.key_ownership;
            dest.item57.key_eventmode = src.item57.key_eventmode;

            dest.item58.key_ownership = src.item58.key_ownership;
            dest.item58.key_eventmode = src.item58.key_eventmode;

            dest.item59.key_ownership = src.item59.key_ownership;
            dest.item59.key_eventmode = src.item59.key_eventmode;

            // item60 ends at assignment 131, leaving 18 keys.
            dest.item60.key_ownership = src.item60.key_ownership;
            dest.item60.key_eventmode = src.item60.key_eventmode;

            dest.item61.key_ownership = src.item61.key_ownership;
            dest.item61.key_eventmode = src.item61.key_eventmode;

            dest.item62.key_ownership = src.item62.key_ownership;
            dest.item62.key_eventmode = src.item62.key_eventmode;

            dest.item63.key_ownership = src.item63.key_ownership;
            dest.item63.key_eventmode = src.item63.key_eventmode;

            dest.item64.key_ownership = src.item64.key_ownership;
            dest.item64.key_eventmode = src.item64.key_eventmode;

            dest.item65.key_ownership = src.item65.key_ownership;
            dest.item65.key_eventmode = src.item65.key_eventmode;

            dest.item66.key_ownership = src.item66.key_ownership;
            dest.item66.key_eventmode = src.item66.key_eventmode;

            dest.item67.key_ownership = src.item67.key_ownership;
            dest.item67.key_eventmode = src.item67.key_eventmode;

            dest.item68.key_ownership = src.item68.key_ownership;
            dest.item68.key_eventmode = src.item68.key_eventmode;

            // item69 is copied the same way. From here to item78 the blocks still follow the
            // two-field rule.
            dest.item69.key_ownership = src.item69.key_ownership;
            dest.item69.key_eventmode = src.item69.key_eventmode;

            dest.item70.key_ownership = src.item70.key_ownership;
            dest.item70.key_eventmode = src.item70.key_eventmode;

            dest.item71.key_ownership = src.item71.key_ownership;
            dest.item71.key_eventmode = src.item71.key_eventmode;

            // item72 is where the AOMV items stop. The keyboard context has six more, item73 to
            // item78.
            dest.item72.key_ownership = src.item72.key_ownership;
            dest.item72.key_eventmode = src.item72.key_eventmode;

            // item73 opens the six key items beyond the AOMV count.
            dest.item73.key_ownership = src.item73.key_ownership;
            dest.item73.key_eventmode = src.item73.key_eventmode;

            dest.item74.key_ownership = src.item74.key_ownership;
            dest.item74.key_eventmode = src.item74.key_eventmode;

            dest.item75.key_ownership = src.item75.key_ownership;
            dest.item75.key_eventmode = src.item75.key_eventmode;

            dest.item76.key_ownership = src.item76.key_ownership;
            dest.item76.key_eventmode = src.item76.key_eventmode;

            dest.item77.key_ownership = src.item77.key_ownership;
            dest.item77.key_eventmode = src.item77.key_eventmode;

            dest.item78.key_ownership = src.item78.key_ownership;
            // item78's key_eventmode is assignment 11 + 156 = 167, the last of the method.
            dest.item78.key_eventmode = src.item78.key_eventmode;

            // The result holds only values, so copying it or dropping it needs no release step.
            return dest;
        }

        /// <summary>
        /// Single-key form of the item blocks in CopySerialToUnsafe_keyboard_context. Both fields
        /// are plain copies.
        /// </summary>
        public static s_keyboard_context_item CopySerialToUnsafe_keyboard_context_item(ref s_keyboard_context_item_serial src)
        {
            // This is declared without new like the full context, so both fields must be set
            // before the return compiles.
            s_keyboard_context_item dest;
            dest.key_ownership = src.key_ownership;
            // With key_eventmode set, both fields are assigned. A struct that compiles this way
            // holds exactly these two fields.
            dest.key_eventmode = src.key_eventmode;

            return dest;
        }

        /// <summary>
        /// Converts a timer box. label and format become pointers from NativeUtf8FromString. state,
        /// incdec, mode, value and value_notify are plain copies, so the timer starts from whatever
        /// value the service sent. The paddig fields are copied through, not zeroed. dest is
        /// declared without new, so every field must be assigned before the return.
        /// </summary>
        public static C_timerbox_t CopySerialToUnsafe_timerbox(ref C_timerbox_t_serial src)
        {
            // C_timerbox_t is a struct filled field by field. A missing assignment stops the build
            // rather than leaving a zero.
            C_timerbox_t dest;

            // objectid and anchorid pass through unchanged and are not checked against other
            // objects.
            dest.objectid   = src.objectid;
            dest.anchorid   = src.anchorid;
            // The grid and the x, y, w and h area are copied as sent, with no rescale.
            dest.grid       = src.grid;
            dest.x          = src.x;
            dest.y          = src.y;
            dest.w          = src.w;
            dest.h          = src.h;
            dest.visible    = src.visible;
            // cycling_time, fontid, halign and valign are plain copies with no range check.
            dest.cycling_time   = src.cycling_time;
            dest.fontid         = src.fontid;
            dest.halign         = src.halign;
            dest.valign         = src.valign;
            // paddig1 to paddig5 are passed through as sent rather than set to zero.
            dest.paddig1        = src.paddig1;
            // icon is copied between paddig1 and paddig2 as a plain number.
            dest.icon           = src.icon;
            dest.paddig2        = src.paddig2;
            // label and format are the two converted fields of a timer box. Whoever keeps the
            // returned value owns both pointers.
            dest.label          = NativeUtf8FromString(src.label);
            // state is taken as sent, so this copy neither starts nor stops anything; it only
            // records what the service gave.
            dest.state          = src.state;
            // incdec is copied without being compared with mode or value.
            dest.incdec         = src.incdec;
            dest.paddig3        = src.paddig3;
            // format is converted after label, with state, incdec and paddig3 between them. The
            // order has no effect because each assignment stands alone.
            dest.format         = NativeUtf8FromString(src.format);
            // mode and the last two paddings are plain copies.
            dest.mode           = src.mode;
            dest.paddig4        = src.paddig4;
            dest.paddig5        = src.paddig5;
            // value is a plain copy here, unlike the value of an input box, which is converted.
            dest.value          = src.value;
            // value_notify is copied as received and is not compared with value.
            dest.value_notify   = src.value_notify;

            // The returned timer box holds two pointers, label and format.
            return dest;
        }

        /// <summary>
        /// Converts a slider bar, in which label is the only converted field. value, min, max and
        /// incdec are copied as received and not compared with each other here. A value outside min
        /// to max reaches the display engine unchanged.
        /// </summary>
        public static C_sliderbar_t CopySerialToUnsafe_sliderbar(ref C_sliderbar_t_serial src)
        {
            // C_sliderbar_t is filled field by field without new, so every field must be assigned
            // before the return.
            C_sliderbar_t dest;

            // objectid and anchorid are passed through unchanged.
            dest.objectid       = src.objectid;
            dest.anchorid       = src.anchorid;
            dest.grid           = src.grid;
            dest.x              = src.x;
            dest.y              = src.y;
            dest.w              = src.w;
            dest.h              = src.h;
            // visible, like the geometry above it, is copied as sent.
            dest.visible        = src.visible;
            dest.cycling_time   = src.cycling_time;
            dest.fontid         = src.fontid;
            dest.halign         = src.halign;
            dest.valign         = src.valign;
            dest.paddig1        = src.paddig1;
            dest.icon           = src.icon;
            // paddig2 is passed through like paddig1.
            dest.paddig2        = src.paddig2;
            // label is converted, while value, min and max stay plain copies.
            dest.label          = NativeUtf8FromString(src.label);
            // With min 0, max 10 and a value of 12, dest keeps 12, since no clamp is made here.
            dest.value          = src.value;
            dest.min            = src.min;
            dest.max            = src.max;
            // incdec is copied with no check that it fits within max − min.
            dest.incdec         = src.incdec;
            // border is the last field set; the slider has one pointer, label.
            dest.border         = src.border;

            // The holder of the result must release the label pointer once.
            return dest;
        }

        /// <summary>
        /// Converts a check box, in which label is the only converted field. enable and state are
        /// copied as received. dest is declared without new, so every field must be assigned before
        /// the return.
        /// </summary>
        public static C_checkbox_t CopySerialToUnsafe_checkbox(ref C_checkbox_t_serial src)
        {
            // C_checkbox_t is a struct assigned field by field, so the compiler enforces that
            // every field below is set.
            C_checkbox_t dest;
            // objectid and anchorid go through unchanged.
            dest.objectid = src.objectid;
            dest.anchorid = src.anchorid;
            dest.grid = src.grid;
            dest.x = src.x;
            dest.y = src.y;
            dest.w = src.w;
            dest.h = src.h;
            // visible and the area before it are copied as sent, with no rescale.
            dest.visible = src.visible;
            dest.cycling_time = src.cycling_time;
            dest.fontid = src.fontid;
            dest.halign = src.halign;
            dest.valign = src.valign;
            // The two paddings around icon are passed through, not zeroed.
            dest.padding_1 = src.padding_1;
            dest.icon = src.icon;
            dest.padding_2 = src.padding_2;
            // label is the only pointer in a check box, so its holder has a single buffer to
            // release.
            dest.label = NativeUtf8FromString(src.label);
            // enable is copied as a flag.
            dest.enable = src.enable;
            // state is copied as sent and not tested against enable, so a disabled box keeps
            // whatever state it was given.
            dest.state = src.state;

            // The result holds one pointer, label.
            return dest;
        }

        /// <summary>
        /// Copies the two fields of a context, objectid and ownership. Nothing is converted, so the
        /// result needs no release.
        /// </summary>
        public static C_context_t CopySerialToUnsafe_context(ref C_context_t_serial src)
        {
            // This is declared without new, and assigning only these two fields is enough for the
            // return to compile, so C_context_t has no other fields.
            C_context_t dest;

            // objectid is copied unchanged.
            dest.objectid = src.objectid;
            // ownership is copied as sent, with no check against any owner constant.
            dest.ownership = src.ownership;

            // The result is a plain value copy.
            return dest;
        }

        /// <summary>
        /// Converts an image box. data, append and uri each become a pointer from
        /// NativeUtf8FromString. format is copied as a plain value here, unlike the timer box,
        /// where format is converted. datasize and appendsize are taken from src as sent, not
        /// measured from the converted buffers. They describe data and append only as far as the
        /// sender made them agree.
        /// </summary>
        public static C_imagebox_t CopySerialToUnsafe_imagebox(ref WSVVXManager.C_imagebox_t_serial src)
        {
            // C_imagebox_t is built field by field, so every field must be assigned before the
            // return.
            C_imagebox_t dest;

            // objectid and anchorid are passed through unchanged.
            dest.objectid = src.objectid;
            dest.anchorid = src.anchorid;
            dest.grid = src.grid;
            dest.x = src.x;
            dest.y = src.y;
            dest.w = src.w;
            dest.h = src.h;
            // visible and the area before it are copied as sent, with no rescale.
            dest.visible = src.visible;
            // cycling_time is a plain copy.
            dest.cycling_time = src.cycling_time;
            // format is copied unchanged, with no conversion.
            dest.format = src.format;
            // paddig1 and paddig2 travel as sent.
            dest.paddig1 = src.paddig1;
            dest.paddig2 = src.paddig2;
            // size is copied on its own and is not compared with datasize or appendsize.
            dest.size = src.size;
            // data goes through the same string conversion as labels, so the converted form of
            // data is what reaches the display engine.
            dest.data = NativeUtf8FromString(src.data);
            // datasize is the sender's number, kept as is after data has been converted.
            dest.datasize = src.datasize;
            // append is the second of three conversions, made after data and before uri.
            dest.append = NativeUtf8FromString(src.append);
            // appendsize, like datasize, comes straight from src and is not recomputed from
            // append.
            dest.appendsize = src.appendsize;
            // uri is the third converted pointer of an image box, alongside data and append.
            dest.uri = NativeUtf8FromString(src.uri);

            // Three pointers come back in the result, data, append and uri, and each must be
            // released once by whoever keeps it.
            return dest;
        }



        /// <summary>
        /// Releases the native label and value buffers of all 32 list items. obj arrives by value,
        /// so after this returns the caller's own structure still holds the same pointer values.
        /// That structure must not be handed to the display engine again or passed here a second
        /// time, because releasing one pointer twice is not allowed. Every slot is released whether
        /// or not the list uses it. An unused slot must therefore hold either IntPtr.Zero, which
        /// FreeHGlobal ignores, or a buffer that belongs to that slot alone. In all, 32 labels plus
        /// 32 values gives 64 release calls per list box.
        /// </summary>
        public static void freeUnsafe_listbox(C_listbox_t obj)
        {
            // The label pass covers item1 to item32. A list item outside this range is not
            // released here.
            Marshal.FreeHGlobal(obj.item1.label);
            // item2's label is release call 2. Item n's label is call n, and its value call 32 +
            // n.
            Marshal.FreeHGlobal(obj.item2.label);
            Marshal.FreeHGlobal(obj.item3.label);
            Marshal.FreeHGlobal(obj.item4.label);
            Marshal.FreeHGlobal(obj.item5.label);
            Marshal.FreeHGlobal(obj.item6.label);
            Marshal.FreeHGlobal(obj.item7.label);
            // item8's label is the eighth release; its value comes much later, as call 40.
            Marshal.FreeHGlobal(obj.item8.label);
            Marshal.FreeHGlobal(obj.item9.label);
            Marshal.FreeHGlobal(obj.item10.label);
            Marshal.FreeHGlobal(obj.item11.label);
            Marshal.FreeHGlobal(obj.item12.label);
            Marshal.FreeHGlobal(obj.item13.label);
            Marshal.FreeHGlobal(obj.item14.label);
            Marshal.FreeHGlobal(obj.item15.label);
            Marshal.FreeHGlobal(obj.item16.label);
            Marshal.FreeHGlobal(obj.item17.label);
            // item18's label is release call 18, and its value will be call 50.
            Marshal.FreeHGlobal(obj.item18.label);
            Marshal.FreeHGlobal(obj.item19.label);
            Marshal.FreeHGlobal(obj.item20.label);
            Marshal.FreeHGlobal(obj.item21.label);
            Marshal.FreeHGlobal(obj.item22.label);
            Marshal.FreeHGlobal(obj.item23.label);
            Marshal.FreeHGlobal(obj.item24.label);
            Marshal.FreeHGlobal(obj.item25.label);
            Marshal.FreeHGlobal(obj.item26.label);
            Marshal.FreeHGlobal(obj.item27.label);
            Marshal.FreeHGlobal(obj.item28.label);
            Marshal.FreeHGlobal(obj.item29.label);
            Marshal.FreeHGlobal(obj.item30.label);
            Marshal.FreeHGlobal(obj.item31.label);
            // item32's label is call 32, the last of the label pass.
            Marshal.FreeHGlobal(obj.item32.label);

            // Values are released in a second pass after all labels. Because the passes are
            // independent, a label and a value must never share one buffer, or that buffer would
            // be released twice.
            Marshal.FreeHGlobal(obj.item1.value);
            // item2's value is release call 34, by the 32 + n rule.
            Marshal.FreeHGlobal(obj.item2.value);
            Marshal.FreeHGlobal(obj.item3.value);
            Marshal.FreeHGlobal(obj.item4.value);
            Marshal.FreeHGlobal(obj.item5.value);
            Marshal.FreeHGlobal(obj.item6.value);
            Marshal.FreeHGlobal(obj.item7.value);
            Marshal.FreeHGlobal(obj.item8.value);
            Marshal.FreeHGlobal(obj.item9.value);
            Marshal.FreeHGlobal(obj.item10.value);
            Marshal.FreeHGlobal(obj.item11.value);
            // item12's value is call 44.
            Marshal.FreeHGlobal(obj.item12.value);
            Marshal.FreeHGlobal(obj.item13.value);
            Marshal.FreeHGlobal(obj.item14.value);
            Marshal.FreeHGlobal(obj.item15.value);
            Marshal.FreeHGlobal(obj.item16.value);
            Marshal.FreeHGlobal(obj.item17.value);
            Marshal.FreeHGlobal(obj.item18.value);
            Marshal.FreeHGlobal(obj.item19.value);
            Marshal.FreeHGlobal(obj.item20.value);
            Marshal.FreeHGlobal(obj.item21.value);
            Marshal.FreeHGlobal(obj.item22.value);
            Marshal.FreeHGlobal(obj.item23.value);
            Marshal.FreeHGlobal(obj.item24.value);
            Marshal.FreeHGlobal(obj.item25.value);
            Marshal.FreeHGlobal(obj.item26.value);
            Marshal.FreeHGlobal(obj.item27.value);
            Marshal.FreeHGlobal(obj.item28.value);
            Marshal.FreeHGlobal(obj.item29.value);
            Marshal.FreeHGlobal(obj.item30.value);
            Marshal.FreeHGlobal(obj.item31.value);
            // item32's value is call 64, the last release for a list box.
            Marshal.FreeHGlobal(obj.item32.value);
        }

        /// <summary>
        /// Same rule as freeUnsafe_listbox, for 16 action items. obj is a copy, so the caller's
        /// structure keeps the released pointer values and must not be reused or released again.
        /// All 16 slots are released whatever the list holds, so unused slots need IntPtr.Zero or a
        /// buffer of their own. That makes 16 labels plus 16 values, 32 release calls.
        /// </summary>
        public static void freeUnsafe_actionlistbox(C_actionlistbox_t obj)
        {
            // The label pass covers item1 to item16, matching the value pass below.
            Marshal.FreeHGlobal(obj.item1.label);
            // item2's label is release call 2. In an action list, item n's label is call n and its
            // value call 16 + n.
            Marshal.FreeHGlobal(obj.item2.label);
            Marshal.FreeHGlobal(obj.item3.label);
            Marshal.FreeHGlobal(obj.item4.label);
            Marshal.FreeHGlobal(obj.item5.label);
            Marshal.FreeHGlobal(obj.item6.label);
            Marshal.FreeHGlobal(obj.item7.label);
            Marshal.FreeHGlobal(obj.item8.label);
            Marshal.FreeHGlobal(obj.item9.label);
            Marshal.FreeHGlobal(obj.item10.label);
            Marshal.FreeHGlobal(obj.item11.label);
            Marshal.FreeHGlobal(obj.item12.label);
            Marshal.FreeHGlobal(obj.item13.label);
            Marshal.FreeHGlobal(obj.item14.label);
            Marshal.FreeHGlobal(obj.item15.label);
            // item16's label is call 16, closing the label pass.
            Marshal.FreeHGlobal(obj.item16.label);

            // item1's value is call 17, the first of the value pass.
            Marshal.FreeHGlobal(obj.item1.value);
            Marshal.FreeHGlobal(obj.item2.value);
            Marshal.FreeHGlobal(obj.item3.value);
            Marshal.FreeHGlobal(obj.item4.value);
            Marshal.FreeHGlobal(obj.item5.value);
            Marshal.FreeHGlobal(obj.item6.value);
            Marshal.FreeHGlobal(obj.item7.value);
            // item8's value is call 24.
            Marshal.FreeHGlobal(obj.item8.value);
            Marshal.FreeHGlobal(obj.item9.value);
            Marshal.FreeHGlobal(obj.item10.value);
            Marshal.FreeHGlobal(obj.item11.value);
            Marshal.FreeHGlobal(obj.item12.value);
            Marshal.FreeHGlobal(obj.item13.value);
            Marshal.FreeHGlobal(obj.item14.value);
            Marshal.FreeHGlobal(obj.item15.value);
            // item16's value is call 32, the last release for an action list.
            Marshal.FreeHGlobal(obj.item16.value);
        }

        /// <summary>
        /// Releases nine pointers: the dialog's own label and the action label and action value of
        /// each of its four action items (1 + 4 × 2 = 9). obj is a copy, so the caller's structure
        /// keeps the released pointer values. After this call it must be dropped, not reused or
        /// released again. No other field of obj is touched.
        /// </summary>
        public static void freeUnsafe_dialogbox(C_dialogbox_t obj)
        {
            // The dialog's own label is release 1 of 9.
            Marshal.FreeHGlobal(obj.label);
            // The four action labels are released first, then the four action values. The two
            // groups are independent, so no label may share a buffer with a value.
            Marshal.FreeHGlobal(obj.item1.action_label);
            // For item n the action_label is call 1 + n, so item2's is call 3.
            Marshal.FreeHGlobal(obj.item2.action_label);
            Marshal.FreeHGlobal(obj.item3.action_label);
            Marshal.FreeHGlobal(obj.item4.action_label);
            // For item n the action_value is call 5 + n, so item1's is call 6.
            Marshal.FreeHGlobal(obj.item1.action_value);
            Marshal.FreeHGlobal(obj.item2.action_value);
            Marshal.FreeHGlobal(obj.item3.action_value);
            // item4's action_value is the ninth and last release.
            Marshal.FreeHGlobal(obj.item4.action_value);
        }

        /// <summary>
        /// Releases the label and value of all 16 tabs, 32 pointers in all. The same by-value rule
        /// applies: the caller's structure still holds the released pointers afterwards and must be
        /// dropped. A tab that is not in use needs IntPtr.Zero in both fields or a buffer of its
        /// own.
        /// </summary>
        public static void freeUnsafe_tabbox(C_tabbox_t obj)
        {
            // Labels of tab1 to tab16 are released first and values afterwards. The two passes do
            // not depend on each other's order.
            Marshal.FreeHGlobal(obj.tab1.label);
            // tab2's label is release call 2. Tab n's label is call n and its value call 16 + n.
            Marshal.FreeHGlobal(obj.tab2.label);
            Marshal.FreeHGlobal(obj.tab3.label);
            Marshal.FreeHGlobal(obj.tab4.label);
            Marshal.FreeHGlobal(obj.tab5.label);
            Marshal.FreeHGlobal(obj.tab6.label);
            Marshal.FreeHGlobal(obj.tab7.label);
            Marshal.FreeHGlobal(obj.tab8.label);
            Marshal.FreeHGlobal(obj.tab9.label);
            Marshal.FreeHGlobal(obj.tab10.label);
            Marshal.FreeHGlobal(obj.tab11.label);
            Marshal.FreeHGlobal(obj.tab12.label);
            Marshal.FreeHGlobal(obj.tab13.label);
            Marshal.FreeHGlobal(obj.tab14.label);
            Marshal.FreeHGlobal(obj.tab15.label);
            // tab16's label is call 16, the end of the label pass.
            Marshal.FreeHGlobal(obj.tab16.label);

            // tab1's value is call 17, the start of the value pass.
            Marshal.FreeHGlobal(obj.tab1.value);
            Marshal.FreeHGlobal(obj.tab2.value);
            Marshal.FreeHGlobal(obj.tab3.value);
            Marshal.FreeHGlobal(obj.tab4.value);
            Marshal.FreeHGlobal(obj.tab5.value);
            Marshal.FreeHGlobal(obj.tab6.value);
            Marshal.FreeHGlobal(obj.tab7.value);
            Marshal.FreeHGlobal(obj.tab8.value);
            // tab9's value is call 25.
            Marshal.FreeHGlobal(obj.tab9.value);
            Marshal.FreeHGlobal(obj.tab10.value);
            Marshal.FreeHGlobal(obj.tab11.value);
            Marshal.FreeHGlobal(obj.tab12.value);
            Marshal.FreeHGlobal(obj.tab13.value);
            Marshal.FreeHGlobal(obj.tab14.value);
            Marshal.FreeHGlobal(obj.tab15.value);
            // tab16's value is call 32, the last release for a tab box.
            Marshal.FreeHGlobal(obj.tab16.value);
        }
    }
}
