/*
 * Keeps one object id with an array of bitmap lists sized at construction, plus a flag for
 * animated button icons.
 */
using System.Collections;

namespace AlsaVo
{
    public class AomInfos
    {
        private ushort objid;
        private ArrayList[] bmp_list;
        private System.Windows.Forms.Label[] label_items;
        protected bool _animatedIcons;

        public AomInfos(ushort id, int count)
        {
            objid = id;
            _animatedIcons = false;
            // Only the array is created; each of its count slots stays null until a caller fills
            // it.
            bmp_list = new ArrayList[count];
        }

        public ushort getObjid()
        {
            return objid;
        }

        public ArrayList [] getBmp_List()
        {
            // Returns the stored array itself, so callers' edits show here.
            return bmp_list;
        }


        public void setBmp_List(ArrayList[] val)
        {
            bmp_list = val;
        }

        /// <summary>
        /// true if buttons shall have animated icons
        /// </summary>
        public bool animatedIcons
        {
            get
            {
                return _animatedIcons;
            }
            set
            {
                _animatedIcons = value;
            }
        }
    }
}
