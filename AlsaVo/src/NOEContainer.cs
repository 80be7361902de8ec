/*
 * An abstract widget that holds child widgets in a synchronized ArrayList and fans state and
 * events out to them. New children, and children that become visible, are inserted at index 0, so
 * event propagation offers them input first, while paint walks the list reversed so they are drawn
 * last, over older ones. hasChanged and redraw cascade to children only when they actually change,
 * and disposal disposes each child first. spreadPaint is a second painter that also lays children
 * out left to right by their widths.
 */
using System;
using System.Drawing;
using System.Collections;

namespace AlsaVo
{
	public abstract class NOEContainer : NOEWidget
	{

		#region Threading variables

		public object childrenLock; // synchro children list

		#endregion

		#region Member variables
		
		public byte _vsplit;
		/// <summary>
		/// Index 0 holds the most recently added or shown child.
		/// </summary>
		public ArrayList _children; // key NOEWidget.objectid
		public int _lastInputBoxFocused;

		#endregion

		#region Properties
		public virtual byte vsplit
		{
			get { return _vsplit; }
			set 
			{ 
				// Values outside 0–9 are ignored, yet hasChanged is still set.
				if( value >= 0 && value <= 9)
					_vsplit = value;

				hasChanged = true;
			}
		}

		public override bool hasChanged
		{
			get { return _hasChanged; }
			set 
			{
				// Only a real change is passed down, so repeat assignments don't walk the
				// children; NOEInputBox children keep their own flag.
				if(_hasChanged != value)
				{
					_hasChanged = value;
					NOEManager.trace.add_trace("lock NOEContainer has changed test ");

					foreach(NOEWidget widget in _children)
						if(!(widget is NOEInputBox))
							widget.hasChanged = value;

					NOEManager.trace.add_trace("unlock NOEContainer has changed test ");
				}
			}
		}
		
		// Init child visibilityDate
		public override bool visible
		{
			get { return _visible; }
			set
			{
				if(_visible != value)
				{
					_visible = value;

					// Becoming visible forces a full redraw and asks the parent to move this
					// container to the front of its list, except for the screen object; hiding
					// resets visibilityDate to 0.
					if(_visible == true)
					{
						redraw = true;
						if(_objectid != NOEManager.SCREEN_OBJECTID)
							container.notifyVisibilityEvt(this);
					}
					else
					{
						visibilityDate = 0;
					}
				}
			}
		}

		public override bool redraw
		{
			get { return _redraw; }
			set
			{
				if(_redraw != value)
				{
					_redraw = value;

					NOEManager.trace.add_trace("lock NOEContainer redraw test ");

					foreach(NOEWidget widget in _children)
						widget.redraw = value;

					NOEManager.trace.add_trace("unlock NOEContainer redraw test ");
				}
			}
		}

		public int nbInputBoxWidgets
		{
			get
			{
				int result = 0;

				NOEManager.trace.add_trace("lock NOEContainer nbInputBoxWidgets test ");

				foreach(NOEWidget widget in _children)
					if (widget is NOEInputBox)
						result++;

				NOEManager.trace.add_trace("unlock NOEContainer nbInputBoxWidgets test ");

				return result;
			}
			// The count is derived from the children, so assignments are discarded.
			set
			{}
		}

		#endregion

		//Functions

		public virtual void addChild(NOEWidget w) 
		{ 
			NOEManager.trace.add_trace("lock NOEContainer addChild test ");

			// Inserting at 0 gives the newest child first claim on events and the topmost place
			// when painting.
			_children.Insert(0, w);

			NOEManager.trace.add_trace("unlock NOEContainer addChild test ");
		}

		public virtual void deleteChild(NOEWidget w) 
		{ 
			NOEManager.trace.add_trace("lock NOEContainer deleteChild test ");

			NOEManager.trace.add_trace("into " + this.ToString() + " " + objectid.ToString() + " deleteChild method");
			NOEManager.trace.add_trace("count before call _children.Remove = " + _children.Count.ToString());
			_children.Remove(w);
			NOEManager.trace.add_trace("count after call _children.Remove = " + _children.Count.ToString());
			NOEManager.trace.add_trace("out from " + this.ToString() + " " + objectid.ToString() + " deleteChild method");

			NOEManager.trace.add_trace("unlock NOEContainer deleteChild test ");
		}

		public virtual int getChildrenCount()
		{
			NOEManager.trace.add_trace("getChildrenCount.");

			return _children.Count;
		}

		public virtual void disposeChildren()
		{
			NOEManager.trace.add_trace("lock NOEContainer disposeChildren test ");

			// Each child's Dispose must remove it from _children, otherwise index 0 never changes
			// and the loop does not end; Clear runs afterwards as a final reset.
			while(_children.Count > 0)
				(_children[0] as NOEWidget).Dispose(); // DISPOSE() call deleteChild in superclass

			_children.Clear();

			NOEManager.trace.add_trace("unlock NOEContainer disposeChildren test ");
		}

		public override void Dispose()
		{
			// Children are disposed before the container's own base disposal.
			disposeChildren();
			base.Dispose();
		}

		public void notifyVisibilityEvt(NOEWidget w)
		{
			NOEManager.trace.add_trace("lock NOEContainer notifyVisibilityEvt test ");

			// Remove followed by Insert at 0 moves the widget to the front, or adds it there if it
			// was absent.
			_children.Remove(w);
			_children.Insert(0, w);

			NOEManager.trace.add_trace("unlock NOEContainer notifyVisibilityEvt test ");
		}

		public override bool propagateKeyEvt(System.Windows.Forms.KeyEventArgs __key)
		{
			NOEManager.trace.add_trace("lock NOEContainer propagateKeyEvt test ");

			// The first visible child that reports the event handled stops the walk; only when
			// none does is the base class asked.
			foreach(NOEWidget widget in _children)
				if(widget.visible) if(widget.propagateKeyEvt(__key)) return true;

			NOEManager.trace.add_trace("unlock NOEContainer propagateKeyEvt test ");

			return base.propagateKeyEvt(__key);
		}

		public override bool propagateCodeEvt(char __key)
		{
			NOEManager.trace.add_trace("lock NOEContainer propagateCodeEvt test ");

			foreach(NOEWidget widget in _children)
				if(widget.visible) if(widget.propagateCodeEvt(__key)) return true;

			NOEManager.trace.add_trace("unlock NOEContainer propagateCodeEvt test ");

			return base.propagateCodeEvt(__key);
		}

		public override bool propagateMouseEvt(int x, int y, bool left)
		{
			NOEManager.trace.add_trace("lock NOEContainer propagateMouseEvt test ");

			foreach(NOEWidget widget in _children)
				if(widget.visible) if(widget.propagateMouseEvt(x, y, left)) return true;

			NOEManager.trace.add_trace("unlock NOEContainer propagateMouseEvt test ");

			return base.propagateMouseEvt(x, y, left);
		}

		public override void paint(System.Drawing.Graphics g)
		{
			if(visible == true)
			{
				NOEManager.trace.add_trace("lock NOEContainer paint test ");

				// Reversed for the loop so the front child is painted last and ends up on top,
				// then reversed back; an exception while painting is traced and the second Reverse
				// still runs.
				_children.Reverse();
				try
				{
					foreach(NOEWidget widget in _children)
						widget.paint(g);
				}

				catch(Exception __ex)
				{
					NOEManager.trace.add_trace("unable to paint container's widgets : " + __ex.ToString());
				}

				_children.Reverse();

				NOEManager.trace.add_trace("unlock NOEContainer paint test ");

				base.paint(g);
			}

			else
				hide(g);
		}

		public override void hide(System.Drawing.Graphics g)
		{
			NOEManager.trace.add_trace("lock NOEContainer hide test ");

			try
			{
				// Every child is hidden, visible or not.
				foreach(NOEWidget widget in _children)
					widget.hide(g);
			}

			catch(Exception __ex)
			{
				NOEManager.trace.add_trace("unable to hide container's widgets : " + __ex.ToString());
			}

			NOEManager.trace.add_trace("unlock NOEContainer hide test ");

			base.hide(g);
		}

		/// <summary>
		/// Lays children out in a row in paint order, assigning each x before painting it, then
		/// clears the change flags.
		/// </summary>
		public void spreadPaint(System.Drawing.Graphics g)
		{
			if(_visible)
			{
				byte x = 0, xStart = 0;
				int iconBoxCount = 0;

				NOEManager.trace.add_trace("lock spreadPaint hide test ");

				_children.Reverse();

				try
				{
					foreach(NOEWidget widget in _children)
					{
						// All icon boxes share the slot where the first one landed, and that slot
						// moves right only past icon boxes that are visible and have an icon, so
						// hidden or iconless ones take no room among them.
						if (widget is NOEIconBox)
						{
							iconBoxCount++;

							if (iconBoxCount == 1)
							{
								widget.x = x;
								xStart = x;
							}
							else
								widget.x = xStart;

							widget.paint(g);

							if (widget.visible && widget.icon != 0)
								xStart += widget.w;
						}
						else
						{
							widget.x = x;
							widget.paint(g);
						}

						// x advances by every child's width, icon box or not. Example: A (w 2),
						// then icon boxes I1 (w 1, shown with icon), I2 (w 1, no icon) and I3: A
						// goes at 0, I1 at 2, I2 and I3 both at 3, and a following widget at 5.
						x += widget.w;
					}
				}

				catch(Exception __ex)
				{
					NOEManager.trace.add_trace("unable to spraidPaint container's widgets : " + __ex.ToString());
				}

				_children.Reverse();

				NOEManager.trace.add_trace("unlock spreadPaint hide test ");

				// Going through the property setters means changed children are cleared as well.
				hasChanged = false;
				redraw = false;
				painted = true;
			}

			else
				hide(g);
		}

		public NOEContainer(ushort __objectid, ushort __anchorid) : base(__objectid, __anchorid)
		{
			_children = new ArrayList();

			childrenLock = new object();

			// The list is replaced by a wrapper that synchronizes each individual call; the
			// unwrapped list is not kept.
			_children = ArrayList.Synchronized(_children);

			_vsplit = 0;

			_lastInputBoxFocused = 0;
		}

		public NOEContainer(ushort __objectid, ushort __anchorid, byte __grid, byte __x, byte __y, byte __w, byte __h,
		byte __halign, byte __valign, byte __fontid) : base(__objectid, __anchorid, __grid, __x, __y, __w, __h, __halign, __valign, __fontid)
		{
			_children = new ArrayList();

			_children = ArrayList.Synchronized(_children);
		}
	}
}
