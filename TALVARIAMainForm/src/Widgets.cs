/*
 * Two EventArgs types for custom events: LEventArgs carries one object of any type, and
 * LScrollEventArgs carries a slider position and a show position as floats.
 */
using System;

// this file contains eventArgs templates
namespace TALVARIAMainForm
{
    public class LEventArgs : EventArgs
    {
        public LEventArgs(object value)
        {
            Value = value;
        }
        public Object Value { get; set; }
    }

    public class LScrollEventArgs : EventArgs
    {
        public LScrollEventArgs(float sliderPosition, float showPosition)
        {
            SliderPosition = sliderPosition;
            ShowPosition = showPosition;
        }
        public float SliderPosition { get; set; }

        public float ShowPosition { get; set; }
    }
}
