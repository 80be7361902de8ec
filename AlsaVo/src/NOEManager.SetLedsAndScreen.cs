/*
 * Applies device state records, passed in as unmanaged pointers, to display objects found by
 * object id, and sets the UI culture from an INI setting. Each setter traces the id and returns
 * without change when no object has that id. Otherwise it copies the scalar fields and rebuilds
 * the object's item list from the record's fixed, numbered item fields. The language method maps
 * one INI code to a specific culture for the calling thread.
 */
using Microsoft.Win32;
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace AlsaVo
{
    public partial class NOEManager : UserControl
    {
        public unsafe void set_leds(C_leds_t* item)
        {
            trace.add_trace("objectid: " + item->objectid.ToString());
            // An unknown id is dropped silently, with only the trace line above left behind.
            if (!objects.Contains(item->objectid)) {
                return;
            }
            ((NOELeds)objects[item->objectid]).onoff = item->onoff;
            ((NOELeds)objects[item->objectid]).count = item->count;
            // The record has six fixed item fields. The loop below stops at whichever is smaller,
            // count or six. For example, count 9 inserts items 0 to 5, and count 0 leaves the list
            // empty after clear(). Since i stays below six, the byte cast cannot overflow.
            s_leds_item[] items = { item->item1, item->item2, item->item3, item->item4, item->item5, item->item6 };
            ((NOELeds)objects[item->objectid]).clear();
            for (int i = 0; i < item->count && i < items.Length; i++) {
                ((NOELeds)objects[item->objectid]).insertItem((byte)i, items[i].mode, items[i].color);
            }
        }

        public unsafe void set_keyboardcontext(C_keyboard_context_t* item)
        {
            trace.add_trace("objectid : " + item->objectid.ToString());
            if (!objects.Contains(item->objectid)) {
                return;
            }
            ((NOEKeyboardContext)objects[item->objectid]).ownership = item->ownership;
            ((NOEKeyboardContext)objects[item->objectid]).eventmode = item->eventmode;
            ((NOEKeyboardContext)objects[item->objectid]).numpad_ownership = item->numpad_ownership;
            ((NOEKeyboardContext)objects[item->objectid]).navigator_ownership = item->navigator_ownership;
            ((NOEKeyboardContext)objects[item->objectid]).telephony_ownership = item->telephony_ownership;
            ((NOEKeyboardContext)objects[item->objectid]).sofkeys_ownership = item->softkeys_ownership;
            ((NOEKeyboardContext)objects[item->objectid]).progkeys_ownership = item->progkeys_ownership;
            ((NOEKeyboardContext)objects[item->objectid]).alphakeys_ownership = item->alphakeys_ownership;
            ((NOEKeyboardContext)objects[item->objectid]).numpad_eventmode = item->numpad_eventmode;
            // The same cap applies here with 78 fields: a count above 78 inserts only 78 items,
            // and i fits in a byte.
            s_keyboard_context_item[] items = { item->item1, item->item2, item->item3, item->item4, item->item5, item->item6, item->item7, item->item8, item->item9, item->item10, item->item11, item->item12, item->item13, item->item14, item->item15, item->item16, item->item17, item->item18, item->item19, item->item20, item->item21, item->item22, item->item23, item->item24, item->item25, item->item26, item->item27, item->item28, item->item29, item->item30, item->item31, item->item32, item->item33, item->item34, item->item35, item->item36, item->item37, item->item38, item->item39, item->item40, item->item41, item->item42, item->item43, item->item44, item->item45, item->item46, item->item47, item->item48, item->item49, item->item50, item->item51, item->item52, item->item53, item->item54, item->item55, item->item56, item->item57, item->item58, item->item59, item->item60, item->item61, item->item62, item->item63, item->item64, item->item65, item->item66, item->item67, item->item68, item->item69, item->item70, item->item71, item->item72, item->item73, item->item74, item->item75, item->item76, item->item77, item->item78 };
            ((NOEKeyboardContext)objects[item->objectid]).clear();
            for (int i = 0; i < item->count && i < items.Length; i++) {
                ((NOEKeyboardContext)objects[item->objectid]).insertItem((byte)i, items[i].key_ownership, items[i].key_eventmode);
            }
            trace.add_trace("---------------------------");
            // Of the three setters, only this one repaints the control after updating.
            this.Refresh();
        }

        public unsafe void set_screen(C_screen_t* item)
        {
            trace.add_trace("objectid: " + item->objectid.ToString());
            if (!objects.Contains(item->objectid)) {
                return;
            }
            ((NOEScreen)objects[item->objectid]).unsafe_item = (IntPtr)item;
            ((NOEScreen)objects[item->objectid]).clearscreen = item->clearscreen;
        }


        #region Determine current language

        /// <summary>
        /// With SecurityAction.Demand, every caller up the stack must hold the FullTrust permission
        /// set.
        /// </summary>
        [System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public static void setCurrentLanguage()
        {
            // The file name is appended directly, so INI_LOCATION must end with a path separator.
            // If the variable is unset, the null concatenates as empty and the name is resolved
            // relative to the working directory.
            IniFile myIni = new IniFile(Environment.GetEnvironmentVariable("INI_LOCATION") + @"MyPhoneIPDesktop.ini");
            CultureInfo ci;
            // A missing key returns "", which matches no branch and so gives en-US.
            string lang = myIni.IniReadValue("INIT", "initLang", "");
            //0 Local language English US
            //5 France
            //11 Germany
            //15 Spanish
            //6 Italy
            //12 Portugal
            //29 Dutch
            if (lang.Equals("5")) {
                ci = CultureInfo.CreateSpecificCulture("fr-FR");
            } else if (lang.Equals("11")) {
                ci = CultureInfo.CreateSpecificCulture("de-DE");
            } else if (lang.Equals("15")) {
                ci = CultureInfo.CreateSpecificCulture("es-ES");
            } else if (lang.Equals("6")) {
                ci = CultureInfo.CreateSpecificCulture("it-IT");
            } else if (lang.Equals("12")) {
                ci = CultureInfo.CreateSpecificCulture("pt-PT");
            } else if (lang.Equals("29")) {
                ci = CultureInfo.CreateSpecificCulture("nl-NL");
            } else {
                ci = CultureInfo.CreateSpecificCulture("en-US");
            }
            // Only the UI culture of the current thread changes; CurrentCulture and other threads
            // keep their settings.
            Thread.CurrentThread.CurrentUICulture = ci;
        }

        #endregion
    }
}
