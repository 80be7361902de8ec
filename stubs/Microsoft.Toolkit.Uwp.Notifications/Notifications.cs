// Stand-in for the Microsoft.Toolkit.Uwp.Notifications package (Windows toast notifications), which
// cannot be had for net48 here. Only the members the suite calls; Show writes the toast's texts to
// the standard output, the plain way a notice is shown here.
using System;
using System.Collections.Generic;
using Windows.UI.Notifications;

namespace Microsoft.Toolkit.Uwp.Notifications
{
    public enum ToastGenericAppLogoCrop
    {
        Default,
        None,
        Circle
    }

    public delegate void CustomizeToast(ToastNotification toast);

    public class ToastContentBuilder
    {
        private readonly List<string> texts = new List<string>();

        public ToastContentBuilder AddArgument(string key, int value)
        {
            return this;
        }

        public ToastContentBuilder AddText(string text)
        {
            texts.Add(text);
            return this;
        }

        public ToastContentBuilder AddAppLogoOverride(Uri uri, ToastGenericAppLogoCrop? hintCrop = null)
        {
            return this;
        }

        public void Show(CustomizeToast customize = null)
        {
            customize?.Invoke(new ToastNotification());
            Console.WriteLine("[toast] " + string.Join(" / ", texts));
        }
    }

    public class ToastNotificationActivatedEventArgsCompat
    {
    }

    public delegate void OnActivated(ToastNotificationActivatedEventArgsCompat e);

    /// <summary>Nothing here activates a toast: OnActivated is never raised.</summary>
    public static class ToastNotificationManagerCompat
    {
        public static event OnActivated OnActivated;
    }
}

namespace Windows.UI.Notifications
{
    public class ToastNotification
    {
        public DateTimeOffset? ExpirationTime { get; set; }
    }
}
