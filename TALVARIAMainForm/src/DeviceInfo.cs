/*
 * Holds one device's family name and its microphone and speaker names and IDs as public strings
 * that start empty.
 */
using System;
using System.Windows.Forms;


namespace TALVARIAMainForm
{
    public class DeviceInfo
    {
        public string familyName = "";
        public String micro = "";
        public String speaker = "";
        public String speakerID = "";
        public String microId = "";
        
        /// <summary>
        /// The microphone ID is the fourth argument and the speaker ID the fifth, unlike the field
        /// order.
        /// </summary>
        public DeviceInfo(string familyame, String micro, String speaker, String microid, String speakerid)
        {
            this.familyName = familyame;
            this.micro = micro;
            this.speaker = speaker;
            this.speakerID = speakerid;
            this.microId = microid;
        }
    }
}
