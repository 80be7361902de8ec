using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AlsaVo
{
    /// <summary>
    /// The phone screen for accessibility tools: one child per accessible widget shown on it.
    /// </summary>
    public class NOEManagerAccessibleObject : Control.ControlAccessibleObject
    {
        public NOEManagerAccessibleObject(NOEManager owner) : base(owner)
        {
        }

        private static List<NOEWidget> shownWidgets()
        {
            List<NOEWidget> list = new List<NOEWidget>();
            foreach (NOEWidget w in NOEWidget._widgetChildren)
                if (w.isWidgetInAccessibleWidgetList() && w.isWidgetVisibleOnScreen())
                    list.Add(w);
            return list;
        }

        public override int GetChildCount()
        {
            return shownWidgets().Count;
        }

        public override AccessibleObject GetChild(int index)
        {
            List<NOEWidget> list = shownWidgets();
            return index >= 0 && index < list.Count ? list[index].AccessibilityObject : null;
        }
    }

    /// <summary>
    /// A widget for accessibility tools; name, role, text and bounds come from the widget.
    /// </summary>
    public class NOEWidgetAccessibleObject : AccessibleObject
    {
        private NOEWidget widget;

        public NOEWidgetAccessibleObject(NOEWidget w)
        {
            widget = w;
        }

        public override string Name { get { return widget.getAccessiblityName(); } }
        public override AccessibleRole Role { get { return widget.getAccessiblityRole(); } }
        public override string Description { get { return widget.getAccessiblityDescription(); } }
        public override Rectangle Bounds { get { return widget.getAccessiblityBounds(); } }
        public override AccessibleObject Parent { get { return NOEManager.noeManagerAccessibleObject; } }
        public override int GetChildCount() { return widget.GetChildCount(); }
        public override AccessibleObject GetChild(int index) { return widget.GetChild(index); }
    }

    /// <summary>
    /// One line of a list (list box, add-on module box): its text, its screen bounds and its
    /// position as value.
    /// </summary>
    public class NOEListItemAccessibleObject : AccessibleObject
    {
        private string name;
        private NOEWidget owner;
        private Rectangle bounds;
        private string value;

        public NOEListItemAccessibleObject(string name, NOEWidget owner, Rectangle bounds, string value)
        {
            this.name = name;
            this.owner = owner;
            this.bounds = bounds;
            this.value = value;
        }

        public override string Name { get { return name; } }
        public override string Value { get { return value; } }
        public override Rectangle Bounds { get { return bounds; } }
        public override AccessibleRole Role { get { return AccessibleRole.ListItem; } }
        public override AccessibleObject Parent { get { return owner.AccessibilityObject; } }
    }

    /// <summary>
    /// One tab of a tab box, as a list line with the page tab role.
    /// </summary>
    public class NOETabItemAccessibleObject : NOEListItemAccessibleObject
    {
        public NOETabItemAccessibleObject(string name, NOEWidget owner, Rectangle bounds, string value)
            : base(name, owner, bounds, value)
        {
        }

        public override AccessibleRole Role { get { return AccessibleRole.PageTab; } }
    }
}
