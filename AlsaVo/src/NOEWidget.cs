/*
 * Base class for every widget in the screen tree. Each widget keeps its position as columns and
 * grid rows, and turns them into pixels by walking up its container chain. It also holds
 * visibility, font, alignment, and key and code filters, and hit-tests mouse clicks. Each
 * constructor looks up the container by anchor id in NOEManager.objects, joins it, and adds the
 * widget to the static _widgetChildren list; Dispose undoes both. Icon codes with value-32768 of
 * 500 or more load as a sequence of frames, and a shared static timer advances currentIcon on
 * every such visible widget, publishes call-state flags to NOEManager and refreshes the screen.
 * Shared lists and flags are touched under NOEManager.thisLock.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Resources;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace AlsaVo {
	public class NOEWidget : NOEObject, IDisposable  {
		/// <summary>
		/// Grid ids: TYPE1 selects the six-row map and TYPE2 the ten-row map. absoluteY and
		/// absoluteHeight switch on them, so any other _grid value leaves both at 0.
		/// </summary>
		public const byte TYPE1 = 0;
                public const byte TYPE2 = 1;
		public const byte X_OFFSET = 5;
		public const byte Y_TOP_OFFSET = 4;
		public int Y_BOTTOM_OFFSET = 9;
		public const byte GAP_WITH_LIFT_CURSOR = 10;
		public const int BOTTOM_TAB_BAR_HEIGHT = 6;

		/// <summary>
		/// Pixel top of each row, plus a final bottom edge. Each map has rows+1 entries, so index
		/// y+h is valid up to y+h equal to the row count. Both maps end at 240.
		/// </summary>
		public static ushort[] _rowMapType2 = { 0, 31, 76, 96, 117, 137, 158, 178, 199, 219, 240 };
                public static ushort[] _rowMapType1 = { 0, 31, 76, 117, 158, 199, 240 };

		public static byte TYPE1_ROWS = 6;
		public static byte TYPE2_ROWS = 10;
		public static byte COLS = 10;
		/// <summary>
		/// Column width in pixels; times COLS it gives the 320-pixel logical width that
		/// absoluteWidth fills when w is 0.
		/// </summary>
		public static ushort COLUMN_SIZE = 32;

		/// <summary>
		/// Font ids accepted by the fontid setter; any other value is ignored there.
		/// </summary>
		public const byte REGULAR = 0;
		public const byte BOLD = 1;
		public const byte EXTRABOLD = 2;
		public const byte DOWNLOADED1 = 3;
		public const byte DOWNLOADED2 = 4;
		public const byte DOWNLOADED3 = 5;
		public const byte SMALLFONT = 6;

		/// <summary>
		/// Horizontal and vertical alignments share numbers: left and up are 0, center is 1, right
		/// and down are 2.
		/// </summary>
		public const byte ALIGN_LEFT = 0;
		public const byte ALIGN_UP = 0;
		public const byte ALIGN_CENTER = 1;
		public const byte ALIGN_RIGHT = 2;
		public const byte ALIGN_DOWN = 2;
                static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);



		/// <summary>
		/// High-resolution counter used to stamp visibilityDate when a widget becomes visible.
		/// </summary>
		[System.Runtime.InteropServices.DllImport( "kernel32.dll")]
		static extern short QueryPerformanceCounter( ref long x );

		/// <summary>
		/// Counter reading from the last hidden-to-visible change, or 0 while hidden; myComparer
		/// sorts widgets by it.
		/// </summary>
		public long visibilityDate = 0;

		public bool disposed=false;

		public int timerId;

		protected bool _redraw;
		public virtual bool redraw{
			get {
				return _redraw;
			}
			set {
				_redraw = value;
			}
		}

		/// <summary>
		/// Set by the geometry setters, border, icon and the timer ticks; cleared by paint.
		/// </summary>
		protected bool _hasChanged;
		public virtual bool hasChanged{
			get {
				return _hasChanged;
			}
			set {
					_hasChanged = value;
			}
		}

		// Set the call time firstly display if needed
		public ushort firsticon = 0;

		/// <summary>
		/// Raw icon code; the setter below turns it into bitmaps.
		/// </summary>
		public ushort _icon;
		public ushort icon{
			get {
				return _icon;
			}
			// Rebuilds iconBitmapMap from the code and flags the widget changed. Codes whose
			// value-32768 is 500 or more, on a visible widget, become an animation; any other code
			// loads one bitmap.
			set {
                                // Held because the timer callbacks read iconBitmapMap and
                                // currentIcon on another thread.
                                lock(NOEManager.thisLock) {
                                        NOEManager.trace.add_trace("lock TELEPHONICBOX icon test ");

                                        NOEManager.trace.add_trace("lock Trace NOEwidget thislock");
					// Empties the frame list and resets currentIcon before the rebuild.
					iconBitmap = null;
					// value is a ushort promoted to int, so the test passes for codes 33268 and
					// up, e.g. 33276 gives frame base 508.
					if ( (value - 32768) >= 500 && visible )
					{
						// The timer is shared by all widgets, so it is started only while the
						// static flag is still false.
						if ( !_iconTimerChanged )
						{
							NOEManager.getStaticThis().startTimerIcons();
							_iconTimerChanged = true;
						}

						bool alreadyTested = false;
						firsticon = (ushort)(value - 32768);
						// Collects frames "n_n+1" while they exist. With base 500 and icons
						// 500_501 and 501_502, firsticon ends at 502, then the wrap pair 502_500
						// is tried.
						while (!alreadyTested)
						{
							ushort secondicon = (ushort)(firsticon + 1);
							string iconPairToSearch = firsticon.ToString();
							iconPairToSearch += "_" + secondicon.ToString();
							if (NOEGraphics.isIconAvailable(iconPairToSearch))
							{
								iconBitmap = NOEGraphics.getIcon(iconPairToSearch);
								firsticon = (ushort)(firsticon + 1);
							}
							else
							{
								// Closes the cycle with a pair from the last frame back to the
								// base code, and leaves firsticon at the base.
								secondicon = (ushort)(value - 32768);
								iconPairToSearch = firsticon.ToString();
								iconPairToSearch += "_" + secondicon.ToString();
								firsticon = secondicon;
								if (NOEGraphics.isIconAvailable(iconPairToSearch))
								{
									iconBitmap = NOEGraphics.getIcon(iconPairToSearch);
								}
								else if (NOEGraphics.isIconAvailable(firsticon.ToString()))
								{
									iconBitmap = NOEGraphics.getIcon(firsticon.ToString());
								}
								else
								{
									// Clears every frame collected above, leaving the widget with
									// no bitmap.
									iconBitmap = null;
								}
								alreadyTested = true;
							}
						}
					}
					else
					{
						// Single-bitmap path, used for low codes and for any code while the widget
						// is hidden.
						iconBitmap = NOEGraphics.getIcon(value);	
					}
					// Frames were each inserted at index 0, so reversing restores discovery order,
					// e.g. 500_501, 501_502, 502_500.
					iconBitmapMap.Reverse();
					_icon = value;
					hasChanged = true;
				}
								NOEManager.trace.add_trace("unlock TELEPHONICBOX icon test ");

				NOEManager.trace.add_trace("unlock Trace NOEwidget thislock");
			}
		}
		/// <summary>
		/// Index of the frame shown; the timers advance it modulo the frame count.
		/// </summary>
		public int currentIcon = 0;
		public System.Collections.ArrayList iconBitmapMap;
		/// <summary>
		/// Getter returns the current frame, or null when there are none. Setting a bitmap inserts
		/// it at the front; setting null clears all frames and resets currentIcon.
		/// </summary>
		public Bitmap iconBitmap {
			get {
				if(iconBitmapMap.Count > 0){
					return (Bitmap) iconBitmapMap[currentIcon];
				}else{
					return null;
				}

			}
			set {
				if(value != null){
					iconBitmapMap.Insert(0, value);
				}
				else{
					iconBitmapMap.Clear();
					currentIcon = 0;
				}
			}
		}

		private NOEContainer _container;
		public NOEContainer container{
				get {
						return _container;
				}
				set {
						_container = value;
				}
		}

		protected ushort _anchorid;
		public ushort anchorid{
			get {
				return _anchorid;
			}
		}

		/// <summary>
		/// Unregisters the widget from the static list, its container and NOEManager.objects, hides
		/// it and stops frame-box cycling. It then sets disposed.
		/// </summary>
		public virtual void Dispose()
		{
			this.accObj = null;
			lock(NOEManager.thisLock) {
				NOEManager.trace.add_trace("lock TELEPHONICBOX Dispose test ");

				// Removed under the shared lock so a timer tick does not iterate the list while it
				// changes.
				_widgetChildren.Remove( this );
			}
			NOEManager.trace.add_trace("unlock TELEPHONICBOX Dispose test ");

			// With no widgets left, the next animated icon must be able to restart the shared
			// timer.
			if(_widgetChildren.Count == 0) _iconTimerChanged = false;
			if(container != null)
			{
				_container.deleteChild( this );
				_container.hasChanged = true;
			}
			visible = false;
			_container =  null;
			_keyList.Clear();
			// Frees the object id registration made by NOEObject.
			NOEManager.objects.Remove( objectid );
			if (this is NOEFrameBox)
			{
				NOEFrameBox frameBox = (NOEFrameBox) this;
				frameBox.stopTimerCycling();
			}

			disposed = true;
			// No finalizer work is needed once resources are released here.
			GC.SuppressFinalize( this );
		}


		/// <summary>
		/// When true, y reports row 2 whatever the container's row.
		/// </summary>
		protected bool _forceTopPosition;

		protected byte _x;
		/// <summary>
		/// Screen and CS objects always report column 0; other widgets report their own column
		/// relative to the container.
		/// </summary>
		public virtual byte x{
			get {
				if (	_objectid == NOEManager.SCREEN_OBJECTID ||
					_objectid == NOEManager.CS_OBJECTID	)	{
					return 0;
				}
				else {
					return _x;
				}
			}
			set {
				if (_x != value) {
					_x = value;
					hasChanged = true;
				}
			}
		}

		public byte _y;
		/// <summary>
		/// Returns an absolute row: the container's absolute y plus this widget's offset. For
		/// example, container row 2 plus _y 3 gives row 5, which absoluteY then indexes into the
		/// row map.
		/// </summary>
		public virtual byte y{
			get {
					if (_objectid == NOEManager.SCREEN_OBJECTID) {
						return 0;
					}
					else if(_forceTopPosition){
						return 2;
					}else{
						return (byte) (container.y + _y);
					}
			}
			set {
				if(_y != value)
				{
					_y = value;
					hasChanged = true;
				}
			}
		}

		protected byte _w;
		public virtual byte w{
			get {
				return _w;
			}
			set {
				if(_w != value)
				{
					_w = value;
					hasChanged = true;
				}
			}
		}

		protected byte _h;
		public virtual byte h{
			get {
				return _h;
			}
			set {
				if(_h != value)
				{
					_h = value;
					hasChanged = true;
				}
			}
		}

		protected byte _grid;
		public virtual byte grid{
			get{
				return _grid;
			}
			// Inside a telephonic or frame box whose vsplit exceeds its height, the grid is forced
			// to 1 (TYPE2) without setting hasChanged; elsewhere a change sets hasChanged.
			set{
				if (container is NOETelephonicBox || container is NOEFrameBox)
				{
					if (container.vsplit > container.h)
						_grid = 1;
					else if(_grid != value)
					{
						_grid = value;
						hasChanged = true;
					}
				}
				else
				{
					if(_grid != value)
					{
						_grid = value;
						hasChanged = true;
					}
				}
			}
		}

		/// <summary>
		/// Sums column offsets up the container chain. For example, a container at column 2 and a
		/// widget at column 3 give 64 + 96 = 160 pixels.
		/// </summary>
		public virtual ushort absoluteX
		{
			get {
				if (_objectid == NOEManager.SCREEN_OBJECTID) {
					return (ushort) (_x * COLUMN_SIZE);
				}
				else {
					return (ushort) ( _container.absoluteX + _x * COLUMN_SIZE );
				}
			}
		}

		/// <summary>
		/// w of 0 means "to the right edge": 320 - absoluteX, e.g. 160 at x 160; otherwise 32
		/// pixels per column.
		/// </summary>
		public virtual ushort absoluteWidth
		{
			get {
				if( _w == 0 ) {
					return (ushort) ( (COLS * COLUMN_SIZE) - absoluteX );
				}
				else {
					return (ushort) ( COLUMN_SIZE * _w );
				}
			}
		}

		/// <summary>
		/// Reads the pixel top from the map of this widget's own grid, indexed by the absolute row
		/// from y.
		/// </summary>
		public virtual ushort absoluteY
		{
			get {
				ushort py = 0;
				if (_objectid == NOEManager.SCREEN_OBJECTID) {
						py = 0;
				}
				else {
						switch(_grid) {
							case TYPE1:
									py = _rowMapType1[y];
								break;
							case TYPE2:
									py = _rowMapType2[y];
								break;
						}
				}
				return py;
			}
		}

		/// <summary>
		/// h of 0 fills to the container's bottom. Otherwise it is the difference of two map
		/// entries: TYPE2 with y 2 and h 3 gives 137 - 76 = 61, and TYPE1 with y 1 and h 2 gives
		/// 117 - 31 = 86.
		/// </summary>
		public virtual ushort absoluteHeight
		{
			get {
				ushort p = 0;

				if( _h == 0 ) {
					p = (ushort) ( container.absoluteY + container.absoluteHeight - absoluteY );
				}
				else {
					switch( _grid ) {
						case TYPE1:
							if((y+_h) <= TYPE1_ROWS)  {
									p = (ushort) (_rowMapType1[y + _h] - _rowMapType1[y]);
							}
							else {
								// Rows past the grid's end are clipped to the bottom edge at 240.
								p = (ushort) (_rowMapType1[6] - absoluteY );
							}
							break;
						case TYPE2:
							if((y+_h) <= TYPE2_ROWS)  {
								p = (ushort) (_rowMapType2[y + _h] - _rowMapType2[y]);
							}
							else {
								// Uses the TYPE1 bottom entry, which equals the TYPE2 bottom, 240.
								p = (ushort) (_rowMapType1[6] - absoluteY );
							}
							break;
					}
				}
				return p;
			}
		}

		protected bool _visible;
		/// <summary>
		/// Only real changes act. Showing stamps the time, requests a redraw and tells the
		/// container; hiding zeroes visibilityDate.
		/// </summary>
		public virtual bool visible{
			get {
				return _visible;
			}
			set {
				if (_visible != value) {
					_visible = value;
					if (_visible) {
						QueryPerformanceCounter(ref visibilityDate);
						redraw = true;
						if (_objectid != NOEManager.SCREEN_OBJECTID) {
							// The screen has no container, so it is skipped.
							_container.notifyVisibilityEvt(this);
						}
					}
                                        else {
						visibilityDate = 0;
					}
				}
			}
		}

		protected Font _font;
		protected byte _fontid;
		/// <summary>
		/// Maps the id to a shared font held by NOEManager; unknown ids leave both the font and the
		/// id unchanged.
		/// </summary>
		public virtual byte fontid {
			get {
				return _fontid;
			}
			set {
				switch( value ) {
					case REGULAR:
						_font = NOEManager.fontRegular;
						_fontid = value;
						break;
					case BOLD:
						_font = NOEManager.fontBold;
						_fontid = value;
						break;
					case EXTRABOLD:
						_font = NOEManager.fontExtraBold;
						_fontid = value;
						break;
					case DOWNLOADED1:
						_font = NOEManager.fontDownloaded1;
						_fontid = value;
						break;
					case DOWNLOADED2:
						_font = NOEManager.fontDownloaded2;
						_fontid = value;
						break;
					case DOWNLOADED3:
						_font = NOEManager.fontDownloaded3;
						_fontid = value;
						break;
					case SMALLFONT:
						_font = NOEManager.fontSmall;
						_fontid = value;
						break;
				}
			}
		}

		protected ushort _cycling_time;
		public ushort cycling_time{
			get{
				return _cycling_time;
			}
			set{
				// A ushort is never negative, so only values above 3600 are rejected.
				if(value >=0 && value <= 3600){
					_cycling_time = value;
				}
			}
		}

		protected byte _halign;
		public virtual byte halign {
			get {
				return _halign;
			}
			set {
				// Accepts 0, 1 or 2; anything else keeps the previous value.
				if (value == ALIGN_LEFT || value == ALIGN_CENTER || value == ALIGN_RIGHT) {
					_halign = value;
				}
			}
		}

	    protected byte _border;
	    public byte border
			{
				get { return _border; }
				set { _border = value;
					hasChanged = true;
				}
			}

		protected byte _valign;
		public virtual byte valign {
			get {
				return _valign;
			}
			set {
				// Same numbers as halign, since up and down share values with left and right.
				if (value == ALIGN_DOWN || value == ALIGN_CENTER || value == ALIGN_UP) {
					_valign = value;
				}
			}
		}

		protected bool painted;

		/// <summary>
		/// Delegates up the container chain, so the outermost override decides what is painted.
		/// </summary>
		public virtual void drawBackground(Graphics g, Rectangle area){
			container.drawBackground(g , area );
		}

		/// <summary>
		/// Marks the widget as drawn and clears its pending-change and redraw flags.
		/// </summary>
		public virtual void paint( Graphics g) {
			_hasChanged = false;
			_redraw = false;
			painted = true;
		}

		/// <summary>
		/// Marks the widget as not drawn and asks for a redraw.
		/// </summary>
		public virtual void hide( Graphics g) {
			painted = false;
			redraw = true;
		}

		/// <summary>
		/// Filters for propagateKeyEvt (byte key codes) and propagateCodeEvt (chars). ArrayList
		/// allows duplicates, and Remove drops only the first match.
		/// </summary>
		protected ArrayList _keyList;
		protected ArrayList _codeList;

		public void addKey2List( byte key) {
			_keyList.Add(key);
		}

		public void addCode2List(char key) {
			_codeList.Add(key);
		}

		public void deleteKey2List( byte key) {
			_keyList.Remove(key);
		}

		public void deleteCode2List(char key) {
			_codeList.Remove(key);
		}

		public bool isKeyOnList( byte key) {
			return _keyList.Contains(key);
		}

		public bool isCodeOnList(char key) {
			return _codeList.Contains(key);
		}
		public void clearKeyList() {
			_keyList.Clear();
		}

		public void clearCodeList() {
			_codeList.Clear();
		}

		public virtual void onKeyEvent(KeyEventArgs __key) {
		}

		public virtual void onCodeEvent(char __key) {
		}

		/// <summary>
		/// Consumes the key, returning true, only when the widget is visible and the key code is
		/// listed; callers use the result to stop propagation.
		/// </summary>
		public virtual bool propagateKeyEvt(KeyEventArgs __key) {
			NOEManager.trace.add_trace("Into "+ this.ToString()+" "+this.objectid.ToString()+" propagateKeyEvt method");
			// KeyCode is cast to byte, so only its low 8 bits are compared with the list.
			if (_visible && isKeyOnList( (byte) __key.KeyCode )) {
				NOEManager.trace.add_trace("NOEWidget.propagateKeyEvt call onKeyEvent method");
				onKeyEvent( __key);
				NOEManager.trace.add_trace("Out from "+ this.ToString()+" "+this.objectid.ToString()+" propagateKeyEvt method: Return True");
				return true;
			}
			NOEManager.trace.add_trace("Out from "+ this.ToString()+" "+this.objectid.ToString()+" propagateKeyEvt method: Return False");
			return false;
		}

		public virtual bool propagateCodeEvt(char key) {
			NOEManager.trace.add_trace("Into "+ this.ToString()+" "+this.objectid.ToString()+" propagateCodeEvt method");
			if (_visible && isCodeOnList( key )) {
				NOEManager.trace.add_trace("NOEWidget.propagateCodeEvt call onCodeEvent method");
				onCodeEvent( key);
				NOEManager.trace.add_trace("Out from "+ this.ToString()+" "+this.objectid.ToString()+" propagateCodeEvt method: Return True");
				return true;
			}
			NOEManager.trace.add_trace("Out from "+ this.ToString()+" "+this.objectid.ToString()+" propagateCodeEvt method: Return False");
			return false;
		}

		/// <summary>
		/// Hit-tests a click given in screen pixels and dispatches it. It returns true when the
		/// widget consumes the click.
		/// </summary>
		public virtual bool propagateMouseEvt(int x, int y, bool left)
		{
			getassociatedKey();

			// Converts to logical coordinates, e.g. 400 / SCALE_X of 2 gives 200; the int cast
			// truncates.
			x = (int) (x / NOEScreen.SCALE_X);
			y = (int) (y / NOEScreen.SCALE_Y);

			//touchMode
			if (left && this is NOETextBox &&
				x >= absoluteX && x <= (absoluteX + absoluteWidth) &&
			    y >= absoluteY && y <= (absoluteY + absoluteHeight) )
			{
				string label = ((NOETextBox) this).label;
				byte icon  = 0;
				icon = ((NOETextBox) this).triangleIcon;
				// A left click on a text box showing triangle icon 1, 2 or 3 goes straight to
				// onMouseEvent.
				if (icon == 1 || icon == 2 || icon == 3)
				{
					onMouseEvent(x,y);
					return true;
				}
			}

			// Edges are inclusive: a widget at x 160 and width 160 accepts x from 160 to 320.
			if (x >= absoluteX && x <= (absoluteX + absoluteWidth) &&
				 y >= absoluteY && y <= (absoluteY + absoluteHeight))
			{
				// Only widgets with codes, these box types, or the home bar frame take clicks;
				// everything else returns false.
				if (_codeList.Count > 0 || (this is NOETextBox) || (this is NOEDateBox) || (this is NOEIconBox) ||
					((this is NOEFrameBox) && (objectid == NOEFrameBox.FRAME_HOME_BAR )))
				{
					// Left clicks reach non-text boxes; right clicks reach text boxes. A right
					// click on any other eligible widget posts message 1178 to the main form. A
					// left click on a text box without a triangle icon is consumed with no action.
					if (left && !(this is NOETextBox))
					{
						onMouseEvent(x,y);
					}
					else if ( (this is NOETextBox) && !left)
					{
						onMouseEvent(x, y);
					}
					else if (!left)
					{
						IntPtr ipdbHwnd = NOEManager.getStaticThis().mainTalvariaFormHandle;
						NOEManager.PostMessage(ipdbHwnd, 1178, System.IntPtr.Zero, System.IntPtr.Zero);
					}
					return true;
				}
			}
			return false;
		}

		public virtual void onMouseEvent(int x, int y)
		{
		}

		public virtual void getassociatedKey()
		{
		}

		/// <summary>
		/// Builds a widget with defaults: TYPE2 grid, origin position, full-size extents, left and
		/// center alignment, regular font and visible. It registers the widget with its container
		/// and the static list.
		/// </summary>
		public NOEWidget(ushort __objectid,ushort __anchorid) : base(__objectid)
		{

			_anchorid = __anchorid;

			if (_objectid == NOEManager.SCREEN_OBJECTID) {
				_container = null;
			}
			else {
				// The anchor must already exist in NOEManager.objects as a container, or the
				// addChild call fails.
				_container = NOEManager.objects[__anchorid] as NOEContainer;
				_container.addChild( this );
			}
			_hasChanged = true;
			_visible = true;
			_grid = TYPE2;
			_x = 0;
			_y = 0;
			_w = 0;
			_h = 0;
			_halign = ALIGN_LEFT;
			_valign = ALIGN_CENTER;
			_fontid = REGULAR;
			_forceTopPosition = false;
			_redraw = false;
			painted = false;
			_keyList = new ArrayList();
			_codeList = new ArrayList();
			iconBitmapMap = new System.Collections.ArrayList();
			// Wrapped so the timer thread and the UI can use the frame list through a synchronized
			// ArrayList.
			iconBitmapMap = System.Collections.ArrayList.Synchronized(iconBitmapMap);
			lock(NOEManager.thisLock) {
				_widgetChildren.Insert( 0, this);
			}
			// Must follow the list creation, because the icon setter clears iconBitmapMap. Code 0
			// takes the single-bitmap path.
			icon = 0;
			// Set the call time firstly display if needed
			firsticon = 0;
			iconBitmap = null;
			currentIcon = 0;
			timerId = 0;
			visibilityDate = 0;
		}

		/// <summary>
		/// Same registration as the first constructor, but takes geometry, alignment and font as
		/// given. The alignment and font go straight into fields, bypassing the setter checks.
		/// </summary>
		public NOEWidget(ushort __objectid,ushort __anchorid,byte __grid,byte __x,byte __y,byte __w,byte __h,byte __halign,byte __valign,byte __fontid) : base(__objectid)
		{
			_anchorid = __anchorid;

			if (_objectid == NOEManager.SCREEN_OBJECTID) {
				_container = null;
			}
			else {
				_container = NOEManager.objects[__anchorid] as NOEContainer;
				_container.addChild( this );
			}

			// A TYPE1 request under a TYPE2 container at row 3, 5 or 7 keeps the current _grid
			// value. Any __grid other than TYPE1 or TYPE2 also leaves _grid unchanged.
			switch( __grid ) {
				case TYPE1:
					if( _container.grid == TYPE2 && ( ( _container.y == 3 ) || ( _container.y==5 ) || ( _container.y==7 ) ) )
					{
							_grid = _grid;
					}
					else
					{
						_grid = __grid;
					}
					break;
				case TYPE2:
					_grid = __grid;
					break;
			}
			_visible = true;
			_x = __x;
			_y = __y;
			_w = __w;
			_h = __h;
			_halign = __halign;
			_valign = __valign;
			_fontid = __fontid;
			_forceTopPosition = false;
			_keyList = new ArrayList();
			_codeList = new ArrayList();
			iconBitmapMap = new System.Collections.ArrayList();
			_redraw = false;
			_hasChanged = true;
			lock(NOEManager.thisLock) {
				_widgetChildren.Insert( 0, this);
			}
			icon = 0;
			// Set the call time firstly display if needed
			firsticon = 0;
			iconBitmap = null;
			currentIcon = 0;
			timerId = 0;
			visibilityDate = 0;
		}

		/// <summary>
		/// Orders widgets by visibilityDate descending, most recently shown first and hidden ones
		/// last. For non-string values, CaseInsensitiveComparer compares like the default comparer.
		/// </summary>
		public static NOEWidget.myComparerClass myComparer = new myComparerClass();

		public class myComparerClass: IComparer {
		   int IComparer.Compare( Object x, Object y ) {
				return(( new CaseInsensitiveComparer() ).Compare( (y as NOEWidget).visibilityDate, (x as NOEWidget).visibilityDate) );
		   }
		}
		public class TimerStateObj
		{
			public TimerStateObj(){}
		}
		/// <summary>
		/// Shared by all widgets. It is created with infinite due time and period, so it fires only
		/// after Change sets a finite time.
		/// </summary>
		private static TimerCallback timerDelegate = new TimerCallback(onTimeElapsed);
		public static int timerCounter = 0;
		public static System.Threading.Timer _timerIcon = new System.Threading.Timer(timerDelegate,new TimerStateObj(),Timeout.Infinite,Timeout.Infinite);

		/// <summary>
		/// Every live widget, newest first. Guarded by NOEManager.thisLock in the constructors,
		/// Dispose and the ticks.
		/// </summary>
		public static ArrayList _widgetChildren = new ArrayList();
		/// <summary>
		/// True while the shared icon timer is considered running; prevents repeated starts from
		/// the icon setter.
		/// </summary>
		public static bool _iconTimerChanged = false;

		/// <summary>
		/// One animation step for all widgets. It advances frames, derives call-state flags from
		/// the icon codes and publishes them to NOEManager. It stops the timer through the manager
		/// when nothing animates, then refreshes the screen.
		/// </summary>
		public static void treatIconsTimerTick(){
			try
			{
				lock( NOEManager.thisLock )
            {

			bool resetTimerIcon = true;
			bool blinkOKIcon = false;
			bool blinkKORedIcon = false;
			bool activate_toaster = false;
			bool call_answered = false;
					NOEManager.log.Debug("Toaster Notification ====>NOEWidget.treatIconsTimerTick initialization activate_toaster set to false");
					foreach( NOEWidget wdgt in _widgetChildren ) {
						// Any visible animated widget keeps the timer running, even if its
						// containers are hidden.
						if ( (wdgt.icon - 32768) >= 500 && wdgt.visible ) {
							resetTimerIcon = false;
						}

						// Frames advance only when the widget, its container and any grandparent
						// are visible. The container is flagged too so that it repaints.
						if ( (wdgt.icon - 32768) >= 500 && wdgt.visible && wdgt.container.visible && (((wdgt.container.container != null) ? wdgt.container.container.visible : true)) ) {
							if (wdgt.iconBitmapMap.Count > 0)
								wdgt.currentIcon = (wdgt.currentIcon + 1) % wdgt.iconBitmapMap.Count;
							wdgt.hasChanged = true;
							wdgt.container.hasChanged = true;

							// Icons 33276 and 33280 set the incoming-call, toaster and OK-LED
							// flags and set currentCallType to 1. isSimpleCall moves from 1 to 2.
							if ( wdgt.icon  == 33276 || wdgt.icon == 33280 )
							{
								blinkOKIcon = true;
								activate_toaster = true;
								NOEManager.incoming_call = true;
								if (NOEManager.getStaticThis().isSimpleCall == 1)
								{
									NOEManager.getStaticThis().isSimpleCall = 2;
								}
								NOEManager.getStaticThis().currentCallType = 1;
							}
							// Icon 33272 counts as an outgoing call unless an incoming call was
							// seen first; after one, it marks the call answered.
							if ((wdgt.icon  == 33272) && !NOEManager.incoming_call)
							{
								blinkKORedIcon = true;
								NOEManager.getStaticThis().currentCallType = 2;
							}

							if ((wdgt.icon  == 33272) && NOEManager.incoming_call)
							{
								call_answered = true;
							}
						}
						else
						{
							// A 33276 or 33280 widget that is itself visible but has a hidden
							// container still raises the toaster and OK-LED flags.
							if (( wdgt.icon  == 33276 || wdgt.icon == 33280 ))
							{
								NOEManager.log.Debug("Toaster Notification ====>NOEWidget.treatIconsTimerTick wdgt.icon=" + wdgt.icon + " but activate_toaster=" + activate_toaster);
								if (!wdgt.visible)
								{
									NOEManager.log.Debug("Toaster Notification ====>NOEWidget.treatIconsTimerTick beacause wdgt.visible=false");
								}
								else
								{
									NOEManager.log.Debug("Toaster Notification ====>NOEWidget.treatIconsTimerTick we should set activate_toaster to true!!!!");
									blinkOKIcon = true;
									activate_toaster = true;
									if (!wdgt.container.visible)
									{
										NOEManager.log.Debug("Toaster Notification ====>NOEWidget.treatIconsTimerTick beacause wdgt.container.visible=false");
									}
									else
									{
										NOEManager.log.Debug("Toaster Notification ====>NOEWidget.treatIconsTimerTick beacause(wdgt.container.container != null) ? wdgt.container.container.visible : true");
									}
								}
							}
						}
					}
			// The published flags are rebuilt on every tick, so they drop as soon as no widget
			// shows the matching icon.
			NOEManager.call_answered = call_answered;
			NOEManager.log.Debug("Toaster Notification ====>NOEWidget.treatIconsTimerTick activate_toaster=" + activate_toaster);
			NOEManager.activate_toaster = activate_toaster;
			NOEManager.activate_led_ok = blinkOKIcon;
			NOEManager.outgoing_call = blinkKORedIcon;

			// With no visible animated widget left, it clears the incoming-call state and the
			// start flag and stops the timer.
			if (resetTimerIcon)
			{
				NOEManager.incoming_call = false;
				_iconTimerChanged = false;
				NOEManager.getStaticThis().stopTimerIcons();

			}
			}// lock NOEManager.thisLock
			}
			catch(Exception)
			{}
			// Runs even when an exception ended the loop; the flags above are then left as they
			// were.
			NOEManager.screen.Refresh();
		}

		// Timer callback
		public static void onTimeElapsed(object state)
		{
			// Callback of _timerIcon. It advances frames on visible animated widgets whose
			// container is visible, and stops its own timer when none remain. Exceptions are
			// swallowed and the screen is refreshed after.
			try
			{
				lock( NOEManager.thisLock ) {
					NOEManager.trace.add_trace("lock TELEPHONICBOX onTimeElapsed test ");
					bool resetTimerIcon = true;
					foreach( NOEWidget wdgt in _widgetChildren ) {
						if ( (wdgt.icon - 32768) >= 500 && wdgt.visible && wdgt.container.visible ) {
							if (wdgt.iconBitmapMap.Count > 0)
								wdgt.currentIcon = (wdgt.currentIcon + 1) % wdgt.iconBitmapMap.Count;
							wdgt.hasChanged = true;
							wdgt.container.hasChanged = true;
							resetTimerIcon = false;
						}
					}

					// Change with Infinite parks the timer without disposing it, so it can be
					// restarted.
					if ( resetTimerIcon ) {
						_iconTimerChanged = false;
						_timerIcon.Change( Timeout.Infinite, Timeout.Infinite );
					}
				}//lock
			}//try
			catch(Exception)
			{}
			NOEManager.trace.add_trace("unlock TELEPHONICBOX onTimeElapsed test ");

			NOEManager.screen.Refresh();
		}

		/// <summary>
		/// Each adjust method rescales the Forms controls of visible widgets of one type by current
		/// scale over the given values; for example, SCALE_X 1.5 with x 1.0 scales by 1.5.
		/// </summary>
		public static void adjustInputBoxBounds( float x, float y ){
			foreach( NOEWidget wdgt in _widgetChildren ){
                if ( (wdgt is NOEInputBox) && wdgt.visible  ) {
                    NOEInputBox ib = (wdgt as NOEInputBox);
                    SizeF scalingFactor = new SizeF( NOEScreen.SCALE_X/x , NOEScreen.SCALE_Y/y );
                    ib.inputBox.Scale( scalingFactor );
                }
            }
		}

		public static void adjustDialogBoxBounds( float x, float y ){
			foreach( NOEWidget wdgt in _widgetChildren ){
				if ( (wdgt as NOEWidget) is NOEDialogBox  && (wdgt as NOEWidget).visible  ) {
					NOEDialogBox ib = (wdgt as NOEDialogBox);
					SizeF scalingFactor = new SizeF( NOEScreen.SCALE_X/x , NOEScreen.SCALE_Y/y );
					for(int i=0; i<ib.getNbItemsToDisplay(); i++){
						(ib.getDialogBoxItemLabel(i)).Scale( scalingFactor );
					}
				}
			}
		}

		public static void adjustTabBoxBounds( float x, float y ){
			foreach( NOEWidget wdgt in _widgetChildren ){
				if ( (wdgt as NOEWidget) is NOETabBox  && (wdgt as NOEWidget).visible  ) {
					NOETabBox ib = (wdgt as NOETabBox);
					SizeF scalingFactor = new SizeF( NOEScreen.SCALE_X/x , NOEScreen.SCALE_Y/y );
					for(int i=0; i<ib.getNbTabToDisplay(); i++){
						(ib.getTabLabel(i)).Scale( scalingFactor );
					}
				}
			}
		}

		public static void adjustTextBoxBounds( float x, float y ){
			foreach( NOEWidget wdgt in _widgetChildren ){
				if ( (wdgt as NOEWidget) is NOETextBox  && (wdgt as NOEWidget).visible  ) {
					NOETextBox ib = (wdgt as NOETextBox);
					SizeF scalingFactor = new SizeF( NOEScreen.SCALE_X/x , NOEScreen.SCALE_Y/y );
					ib.label1.Scale( scalingFactor );
				}
			}
		}

		public static void adjustActionBoxBounds( float x, float y ){
			foreach( NOEWidget wdgt in _widgetChildren ){
				if ( (wdgt as NOEWidget) is NOEActionBox  && (wdgt as NOEWidget).visible  ) {
					NOEActionBox ib = (wdgt as NOEActionBox);
					SizeF scalingFactor = new SizeF( NOEScreen.SCALE_X/x , NOEScreen.SCALE_Y/y );
					ib.label1.Scale( scalingFactor );
				}
			}
		}

		public static void adjustDateBoxBounds( float x, float y ){
			foreach( NOEWidget wdgt in _widgetChildren ){
				if ( (wdgt as NOEWidget) is NOEDateBox  && (wdgt as NOEWidget).visible  ) {
					NOEDateBox ib = (wdgt as NOEDateBox);
					SizeF scalingFactor = new SizeF( NOEScreen.SCALE_X/x , NOEScreen.SCALE_Y/y );
					ib.label1.Scale( scalingFactor );
				}
			}
		}

		public static void adjustHeaderBoxBounds( float x, float y ){
			foreach( NOEWidget wdgt in _widgetChildren ){
				if ( (wdgt as NOEWidget) is NOEHeaderBox  && (wdgt as NOEWidget).visible  ) {
					NOEHeaderBox ib = (wdgt as NOEHeaderBox);
					SizeF scalingFactor = new SizeF( NOEScreen.SCALE_X/x , NOEScreen.SCALE_Y/y );
					ib.label1.Scale( scalingFactor );
				}
			}
		}

		private static Font _labelPageNbFont = null;
		/// <summary>
		/// Rescales the page-number label and rebuilds its font from the DPI font size and the
		/// smaller axis scale.
		/// </summary>
		public static void adjustLabelPageNb( float x, float y ){

			// A scale below 0.5 on either axis resets both to 1 before the scaling factor is
			// computed.
			if (NOEScreen.SCALE_X < 0.5 || NOEScreen.SCALE_Y < 0.5)
			{
				NOEScreen.SCALE_X = 1;
				NOEScreen.SCALE_Y = 1;
			}
			SizeF scalingFactor = new SizeF( NOEScreen.SCALE_X/x , NOEScreen.SCALE_Y/y );
			Label ib =	NOEManager.getStaticThis().getLabelPageNb();
			ib.Scale( scalingFactor );

			// Adjust font of Label page Nb if NOEScreen.SCALE_X has changed
			float currentSize = NOEManager.getStaticThis().getDpiFontSize();
			log.Info("adjustLabelPageNb scaleX="+NOEScreen.SCALE_X.ToString()
				     +" - scaleY=" + NOEScreen.SCALE_Y.ToString());
			log.Info("adjustLabelPageNb before currentSize=" + currentSize.ToString());

			float scaledFontSizeX = currentSize*NOEScreen.SCALE_X;
			float scaledFontSizeY = currentSize*NOEScreen.SCALE_Y;
			log.Info("=============>adjustLabelPageNb after currentSize="+scaledFontSizeX.ToString());

			// Example: size 12 with scales 1.5 and 1.25 gives 18 and 15; the smaller, 15, minus 1
			// is 14, and the minimum size is 9.
			if (scaledFontSizeX < scaledFontSizeY)
				currentSize = scaledFontSizeX;
			else
				currentSize = scaledFontSizeY;
			currentSize--;

			if (currentSize < 9)
				currentSize = 9;
			log.Info("=============>adjustLabelPageNb used currentSize=" + currentSize.ToString());
			log.Info("adjustLabelPageNb after currentSize=" + currentSize.ToString());
			if (currentSize > 0)
			{
				// The old font is disposed only after the label holds the new one.
				Font previousFont = _labelPageNbFont;
				_labelPageNbFont = new Font(ib.Font.Name, currentSize, ib.Font.Style, ib.Font.Unit);
				ib.Font = _labelPageNbFont;
				if (previousFont != null) previousFont.Dispose();
			}
		}

		public static void adjustTimerBoxBounds( float x, float y ){
			foreach( NOEWidget wdgt in _widgetChildren ){
				if ( (wdgt as NOEWidget) is NOETimerBox  && (wdgt as NOEWidget).visible  ) {
					NOETimerBox ib = (wdgt as NOETimerBox);
					SizeF scalingFactor = new SizeF( NOEScreen.SCALE_X/x , NOEScreen.SCALE_Y/y );
					ib.label1.Scale( scalingFactor );
				}
			}
		}

		public static void adjustSliderBoxBounds( float x, float y ){
			foreach( NOEWidget wdgt in _widgetChildren ){
				if ( (wdgt as NOEWidget) is NOESliderBox  && (wdgt as NOEWidget).visible  ) {
					NOESliderBox ib = (wdgt as NOESliderBox);
					SizeF scalingFactor = new SizeF( NOEScreen.SCALE_X/x , NOEScreen.SCALE_Y/y );
					ib.label1.Scale( scalingFactor );
				}
			}
		}

		public static void adjustAomvBoxBounds( float x, float y ){
			foreach( NOEWidget wdgt in _widgetChildren ){
				if ( (wdgt as NOEWidget) is NOEAomvBox  && (wdgt as NOEWidget).visible  ) {
					NOEAomvBox ib = (wdgt as NOEAomvBox);
					SizeF scalingFactor = new SizeF( NOEScreen.SCALE_X/x , NOEScreen.SCALE_Y/y );
					for(int i=0; i<ib.count; i++){
						(ib.getAomvBoxItemLabel(i)).Scale( scalingFactor );
					}
				}
			}
		}
		public static void adjustListBoxBounds( float x, float y ){
			foreach( NOEWidget wdgt in _widgetChildren ){
				if ( (wdgt as NOEWidget) is NOEListBox  && (wdgt as NOEWidget).visible  ) {
					NOEListBox ib = (wdgt as NOEListBox);
					SizeF scalingFactor = new SizeF( NOEScreen.SCALE_X/x , NOEScreen.SCALE_Y/y );
					for(int i=0; i<ib.count; i++){
						(ib.getListBoxItemLabel(i)).Scale( scalingFactor );
					}
				}
			}
		}

		/// <summary>
		/// Lets each widget reload its skin. Reassigning icon reruns the setter, which fetches the
		/// bitmaps again from NOEGraphics.
		/// </summary>
		public static void refreshAllWidgetSkins() {
			foreach( NOEWidget wdgt in _widgetChildren ){
				wdgt.refreshSkins();
				wdgt.icon = wdgt.icon;
			}
		}

		public virtual void refreshSkins() {
		}
		/// <summary>
		/// True for the widget types exposed to accessibility clients.
		/// </summary>
		public bool isWidgetInAccessibleWidgetList() {
			if (this is NOEListBox ||
				this is NOETabBox ||
				this is NOEDialogBox ||
			    this is NOEAomvBox ||
				this is NOETextBox ||
				this is NOEHeaderBox ||
				this is NOEActionBox ||
				this is NOETelephonicBoxItem)
				return true;
			return false;
		}
		/// <summary>
		/// Walks up the containers until the screen, stopping at the first hidden one. The screen's
		/// own flag is not checked, and the screen itself always counts as visible.
		/// </summary>
		public bool isWidgetVisibleOnScreen() {
			bool visibleWidget = this.visible;
			NOEWidget wdg = this.container;
			if (this == NOEManager.screen)
				return true;
			while ((this != NOEManager.screen) && visibleWidget && wdg != NOEManager.screen) {
				visibleWidget = wdg.visible;
				wdg = wdg.container;
			}
			return visibleWidget;
		}

		/// <summary>
		/// Accessibility defaults, overridden by subclasses: the type name, graphic role, empty
		/// description, empty bounds and no children.
		/// </summary>
		public virtual string getAccessiblityName() {
			return GetType().Name;
		}
		public virtual AccessibleRole getAccessiblityRole() {
			return AccessibleRole.Graphic;
		}
		public virtual string getAccessiblityDescription() {
			return "";
		}
		public virtual System.Drawing.Rectangle getAccessiblityBounds() {
			System.Drawing.Rectangle r = new System.Drawing.Rectangle( );
			return r;
		}
		public virtual int GetChildCount() {
			int i=0;
			return i;
		}
		public virtual AccessibleObject GetChild(int index) {
			return null;
		}
		NOEWidgetAccessibleObject accObj = null;
		/// <summary>
		/// Created on first use and cached; Dispose drops the cached object.
		/// </summary>
		public AccessibleObject AccessibilityObject {
			get {
				if (accObj == null) {
					accObj = new NOEWidgetAccessibleObject(this);
				}
				return accObj;
			}
		}
		/// <summary>
		/// Maps icon codes to localized text for the current UI culture, or an empty string for
		/// other codes. 0x81F8 and 0x81FC are 33272 and 33276, the codes the timer tick checks.
		/// </summary>
		public static string getIconDescription(int value) {

			// A new ResourceManager is built on each call.
			ResourceManager MyResources = new ResourceManager("AlsaVo.Dic.Messages", System.Reflection.Assembly.GetExecutingAssembly());
			string resource = "";
			switch (value) {
			case 0x81F8:	// icon call
				resource =  MyResources.GetString("ICON_CALL", System.Threading.Thread.CurrentThread.CurrentUICulture);
				break;
			case 0x81FC:	// icon ringing
				resource =  MyResources.GetString("ICON_RING", System.Threading.Thread.CurrentThread.CurrentUICulture);
				break;
			case 0x8046:
			case 0x8200:	// icon pause
				resource =  MyResources.GetString("ICON_PAUSE", System.Threading.Thread.CurrentThread.CurrentUICulture);
				break;
			case 0x8067:
			case 0x8204:	// icon forward
				resource =  MyResources.GetString("ICON_FORWARD", System.Threading.Thread.CurrentThread.CurrentUICulture);
				break;
			default:
				break;
			}
			return resource;
		}

		/// <summary>
		/// Converts logical geometry to screen pixels in place, truncating, e.g. width 7 at scale
		/// 1.5 becomes 10.
		/// </summary>
		public static void rescale(ref System.Drawing.Point loc, ref System.Drawing.Size size) {
			size.Width = (int)(size.Width * NOEScreen.SCALE_X);
			size.Height = (int) (size.Height * NOEScreen.SCALE_Y);
			loc.X = (int) (loc.X * NOEScreen.SCALE_X);
			loc.Y = (int) (loc.Y * NOEScreen.SCALE_Y);
		}
	}
}
