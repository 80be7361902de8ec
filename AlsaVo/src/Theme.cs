/*
 * Defines a two-value theme choice and a listener interface receiving call, device sound, counter,
 * callback and own-number notifications.
 */
namespace AlsaVo
{
    public enum guiThemes
    {
        DARK,
        LIGHT
    };

    public interface NotificationListener
    {
        void NotifyCall(string callerNumber, string callerName, string msg);
        void EndNotifyCall();
        void NotifyDeviceSoundless(string devname, bool loudspeaker = false);
        void NotifyCounter(int counter);
        void NotifyCallBack();
        void NotifyOwnNumber(string ownNumber);
    }
}
