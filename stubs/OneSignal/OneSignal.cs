// Stands in for the OneSignal push-notification SDK, which cannot be had here: it keeps the
// handlers that the game registers, and the host plays the service by delivering notifications.
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// The push service: set-up calls for the game, and Receive and Open for the host.
/// </summary>
public static class OneSignal
{
    public enum OSInFocusDisplayOption { None, InAppAlert, Notification };

    public delegate void NotificationReceived(OSNotification notification);

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public static OSInFocusDisplayOption inFocusDisplayType;

    private static bool consentRequired;

    private static NotificationReceived received;

    private static NotificationOpened opened;

    /// <summary>
    /// While consent is required and not given, no notification is delivered.
    /// </summary>
    public static void SetRequiresUserPrivacyConsent(bool required)
    {
        consentRequired = required;
    }

    public static Builder StartInit(string appId, string googleProjectNumber)
    {
        return new Builder();
    }

    /// <summary>
    /// Delivers a notification that arrived while the game runs.
    /// </summary>
    public static void Receive(string body, Dictionary<string, object> additionalData)
    {
        if (!consentRequired && received != null)
        {
            received(Notification(body, additionalData));
        }
    }

    /// <summary>
    /// Delivers a notification that the user opened, by one of its buttons when actionId is set.
    /// </summary>
    public static void Open(string body, Dictionary<string, object> additionalData, string actionId)
    {
        if (!consentRequired && opened != null)
        {
            opened(new OSNotificationOpenedResult { notification = Notification(body, additionalData), action = new OSNotificationAction { actionID = actionId } });
        }
    }

    private static OSNotification Notification(string body, Dictionary<string, object> additionalData)
    {
        return new OSNotification { displayType = inFocusDisplayType, payload = new OSNotificationPayload { body = body, additionalData = additionalData } };
    }

    /// <summary>
    /// Collects the handlers; EndInit hands them to the service.
    /// </summary>
    public class Builder
    {
        private NotificationReceived onReceived;

        private NotificationOpened onOpened;

        public Builder HandleNotificationOpened(NotificationOpened handler)
        {
            onOpened = handler;
            return this;
        }

        public Builder HandleNotificationReceived(NotificationReceived handler)
        {
            onReceived = handler;
            return this;
        }

        public void EndInit()
        {
            received = onReceived;
            opened = onOpened;
        }
    }
}

public class OSNotification
{
    public OneSignal.OSInFocusDisplayOption displayType;
    public OSNotificationPayload payload;
}

public class OSNotificationPayload
{
    public string body;
    public Dictionary<string, object> additionalData;
}

public class OSNotificationAction
{
    public string actionID;
}

public class OSNotificationOpenedResult
{
    public OSNotification notification;
    public OSNotificationAction action;
}

namespace OneSignalPush.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj);
        }
    }
}
