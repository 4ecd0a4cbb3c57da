/*
 * Sets up OneSignal push notifications for the app and handles received and opened notifications.
 * Awake keeps a single instance alive across scene loads, and Start registers both handlers. The
 * opened handler can store an ad interval from the notification's additional data in PlayerPrefs.
 */
using System.Collections.Generic;
using OneSignalPush.MiniJSON;
using UnityEngine;

public class PushNotificationsManager : MonoBehaviour
{
    static bool requiresUserPrivacyConsent = false; // gdpr
    static string extraMessage;
    static string timeBetweenAds;

    static PushNotificationsManager _instance = null;
    protected PushNotificationsManager() { }

    public static PushNotificationsManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        // Any copy beyond the first, such as one in a reloaded scene, destroys itself before it
        // can replace _instance.
        if (FindObjectsOfType(typeof(PushNotificationsManager)).Length > 1)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        OneSignal.SetRequiresUserPrivacyConsent(requiresUserPrivacyConsent);
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", null)
            .HandleNotificationOpened(HandleNotificationOpened)
            .HandleNotificationReceived(HandleNotificationReceived)
            .EndInit();
        // Notifications are shown as system notifications even while the app is in focus.
        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
    }

    private void HandleNotificationReceived(OSNotification notification)
    {
        OSNotificationPayload payload = notification.payload;
        string message = payload.body;

        print("GameControllerExample:HandleNotificationReceived: " + message);

        print("displayType: " + notification.displayType);

        extraMessage = "Notification received with text: " + message;

        Dictionary<string, object> additionalData = payload.additionalData;
        // Additional data is only logged here; nothing is stored when a notification is received.
        if (additionalData != null)
        { 
            Debug.Log("[HandleNotificationReceived] message " + message + ", additionalData: " + Json.Serialize(additionalData));
        }
        else
        {
            Debug.Log("[HandleNotificationReceived] Additional Data == null");
        }
    }

    // Called when a notification is opened
    public void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
        OSNotificationPayload payload = result.notification.payload;
        string message = payload.body;
        string actionID = result.action.actionID;

        print("GameControllerExample:HandleNotificationOpened: " + message);

        extraMessage = "Notification opened with text: " + message; 

        Dictionary<string, object> additionalData = payload.additionalData;
        if (additionalData == null)
        {
            Debug.Log("[HandleNotificationOpened] Additional Data == null");
        }
        else if (additionalData != null)
        {
            Debug.Log("[HandleNotificationOpened] message " + message + ", additionalData: " + Json.Serialize(additionalData));

            // here the main logic for the values coming inside the notification
            if (additionalData.ContainsKey("timebetweenads"))
            {
                // The value must be a string holding a whole number, e.g. "30" is saved as 30.0
                // under TimeBetweenAds. Any other type makes the cast throw, and non-numeric text
                // makes int.Parse throw, so nothing is saved.
                timeBetweenAds = (string)additionalData["timebetweenads"];

                int value = int.Parse(timeBetweenAds);

                PlayerPrefs.SetFloat("TimeBetweenAds", value);

            }
        }

        // A pressed action button replaces the opened-text message.
        if (actionID != null)
        {
            extraMessage = "Pressed ButtonId: " + actionID;
        }
    }
}
