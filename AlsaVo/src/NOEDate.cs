/*
 * Holds a wall-clock time and two pairs of day strings, and keeps the shared clock running with a
 * WinForms timer. initTimer schedules the first tick at the next minute boundary. Each tick
 * advances NOEManager.date by a minute, rolls the hour and, at midnight, promotes the tomorrow
 * strings to today, then marks every registered date box changed and invalidates the main control.
 */
using System;
using System.Threading;


namespace AlsaVo
{
	public class NOEDate : NOEObject
	{
		public ushort year;
		public byte month;
		public byte day;
		public byte h;
		public byte m;
		public byte s;
		public DateItem[] items;
		public System.Collections.ArrayList dateboxes;
		protected System.Windows.Forms.Timer _timer;
		protected bool initialized;

		protected class TimerStateObj
		{
			public System.Windows.Forms.UserControl clientForm;
			public System.Collections.ArrayList dateboxes;

			public TimerStateObj(System.Windows.Forms.UserControl _clientForm, System.Collections.ArrayList _dateboxes) 
			{ 
				clientForm = _clientForm;
				dateboxes = _dateboxes;
			}
		}
	
		public struct DateItem
		{
			public string today;
			public string tomorrow;
		}

		public NOEDate(ushort objectid) : base(objectid)
		{			
			items = new DateItem[2];
			items[0] = new DateItem();
			items[1] = new DateItem();
			initialized = false;
			dateboxes = new System.Collections.ArrayList();
			_timer = new System.Windows.Forms.Timer();
		}

		public void adddatebox(NOEDateBox _datebox)
		{
			dateboxes.Add(_datebox);
		}

		public void initTimer()
		{
			// The guard keeps the Tick handler from being attached more than once.
			if(!initialized)
			{
				// Waits out the rest of the current minute: s = 45 gives 15000 ms, s = 0 a full
				// 60000; s must be below 60, since Timer.Interval rejects values below 1.
				int diff = (60-s) * 1000; // in mseconds

				_timer.Interval = diff;
				_timer.Tick += new EventHandler(_timer_Tick);
				_timer.Enabled = true;

				initialized = true;
			}
		}

		
		private void _timer_Tick(Object sender, EventArgs e)
		{	
			// Updates NOEManager.date rather than this instance; year, month and day are not
			// advanced.
			NOEManager.date.m++;
			if(NOEManager.date.m == 60)
			{
				NOEManager.date.m = 0;
				NOEManager.date.h++;
				if(NOEManager.date.h == 24)
				{
					NOEManager.date.h = 0;
					NOEManager.date.items[0].today = NOEManager.date.items[0].tomorrow;
					NOEManager.date.items[1].today = NOEManager.date.items[1].tomorrow;
				}
			}

			for(int i=0; i<dateboxes.Count;i++)				
				(dateboxes[i] as NOEDateBox).hasChanged = true;

			NOEManager.getStaticThis().Invalidate();
			// After the aligned first tick, ticks come every minute.
			_timer.Interval = 60000;
			return;
		}
	}
}
