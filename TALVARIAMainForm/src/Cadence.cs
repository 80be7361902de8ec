using System.Windows.Forms;
#if false // Left out of the build (README): DeviceInterface.cs's struct portion is built.
public  class  portion{
  public int time;
  // true for sound on
  // false for sound off
  public bool state;
};
#endif
namespace TALVARIAMainForm
{
    class Cadence
    {
        /// <summary>
        /// Slots are portion structs (DeviceInterface.cs: time in ms, state true for sound on),
        /// starting at 0 ms OFF until initCadence marks them unused.
        /// </summary>
        public  portion[]    sequence=new portion[MAX_SEQUENCE];
        public const int MAX_SEQUENCE = 15;
        public const bool SEQ_ON = true;
        public const bool SEQ_OFF = false;
        public int[]    soundDuration = {1510,1456,1504,1456,1504,1498,1498,1504,1498,1498,1498,1718,4048,7340,17560,5380,8000,16500,16173,13714,16385,19260,12358,8286,11372,14000,19290,6546,10210,1500,14247,8000};
        public const int NB_OF_TUNES = 32;
        public static log4net.ILog log=log4net.LogManager.GetLogger (System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType);

        /// <summary>
        /// Marks every slot unused with time -1, the end marker that getLengthCadence stops at.
        /// </summary>
        public void initCadence ()    {
            int   a;

            for (a=0; a<MAX_SEQUENCE; a++)   {
                  sequence [a].time  = -1;sequence [a].state = false;
            }
        }

        /// <summary>
        /// Only sets the first slot, with the tone's whole duration as one ON step; types 0-2 and
        /// 4-6 leave the sequence as it is.
        /// </summary>
        public void setSequenceForContinuousCadence(int type,int toneNumber)  {
            switch (type) {
            // ONE SHOT
            case 0: break;
            case 1: break;
            case 2: break;
            // toneNumber indexes soundDuration, so it must be below NB_OF_TUNES (32).
            case 3: sequence [0].time = soundDuration [toneNumber]; sequence [0].state = true; break;
            // CONTINUOUS
            case 4: break;
            case 5: break;
            case 6: break;
            default: sequence [0].time = soundDuration [toneNumber]; sequence [0].state = true; break;
            }
        }

        /// <summary>
        /// Times are in milliseconds and always alternate ON then OFF. Type 1 gives 400 on, 200
        /// off, 400 on, 3000 off, a 4000 ms cycle.
        /// </summary>
        public void initCadenceTimes (int type)  {
            switch (type) {
            case 0: initCadence ();
                    sequence [0].time = 1500; sequence [0].state = true;
                    sequence [1].time = 3300; sequence [1].state = false;
                    break;

            case 1: initCadence ();
                    sequence [0].time = 400; sequence [0].state = true;
                    sequence [1].time = 200; sequence [1].state = false;
                    sequence [2].time = 400; sequence [2].state = true;
                    sequence [3].time = 3000; sequence [3].state = false;
                    break;

            case 2: initCadence ();
                    sequence [0].time = 300; sequence [0].state = true;
                    sequence [1].time = 100; sequence [1].state = false;
                    sequence [2].time = 300; sequence [2].state = true;
                    sequence [3].time = 100; sequence [3].state = false;
                    sequence [4].time = 300; sequence [4].state = true;
                    sequence [5].time = 2900; sequence [5].state = false;
                    break;

            case 4: initCadence ();
                    sequence [0].time = 350; sequence [0].state = true;
                    sequence [1].time = 350; sequence [1].state = false;
                    break;

            case 5: initCadence ();
                    sequence [0].time = 500; sequence [0].state = true;
                    sequence [1].time = 500; sequence [1].state = false;
                    break;

            // Type 6 keeps whatever sequence was set before.
            case 6: break;
            // Any other type clears the sequence and only asks the controller to apply a cadence.
            default: initCadence ();TALVARIAMainController.instance ().set_Apply_Cadence (true);break;
            }
        }

        public void displayCadences ()  {
            int   a;

            for (a=0;a<MAX_SEQUENCE;a++)   {
                log.Info ("Cadences[" + a + "]=[" + sequence [a].time + " ms," + sequence [a].state + "]");
            }
        }

        /// <summary>
        /// True once any slot in use is ON; an all-OFF or cleared sequence counts as unset.
        /// </summary>
        public bool isCadencesTimerSet ()  {
            int   a;

            for (a=0;a<MAX_SEQUENCE;a++)    {
                if (sequence [a].time != -1 && sequence [a].state == true)    {
                    return (true);
                }
            }

            return (false);
        }

        /// <summary>
        /// Indexes at or above MAX_SEQUENCE are ignored. Adjacent steps with the same state are
        /// merged: 300 ON then 200 ON leaves 500 in the earlier slot and 0 in this one.
        /// </summary>
        public void setCadenceTime (int rang, portion x)  {
            if (rang<MAX_SEQUENCE)    {
                sequence [rang].time = x.time;
                if (rang==0) sequence [rang].state = true; // first item is always ON
                else sequence [rang].state = x.state;

                if (rang>0 && sequence [rang-1].state == sequence [rang].state) {
                                sequence [rang-1].time += x.time;
                                sequence [rang].time = 0;

                                log.Info ("setCadenceTime[" + (rang-1) + "," + rang + "]=[" + sequence [rang-1].time + " ms," + sequence [rang].time + " ms]");
                }
            }
        }

        /// <summary>
        /// Sums times up to the first -1 slot. Merged slots hold 0, so the total stays correct.
        /// </summary>
        public int getLengthCadence ()   {
            int   a,b;
            
            b=0;
            for (a=0;a<MAX_SEQUENCE;a++)    {
                if (sequence [a].time == -1)     break;
                b += sequence [a].time;
            }
            
            return (b);
        }
    }
}
