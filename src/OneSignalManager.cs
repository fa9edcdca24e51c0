/*
 * Starts the OneSignal push-notification SDK with the configured app id, or skips it if APP_ID is
 * empty, and keeps this object alive across scene loads. Opened notifications reach a handler with
 * an empty body.
 */
using UnityEngine;

public class OneSignalManager : MonoBehaviour
{

    public string APP_ID;

    static OneSignal.NotificationOpened dg;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        if (!string.IsNullOrEmpty(APP_ID))
        {
            OneSignal.StartInit(APP_ID)
                .HandleNotificationOpened(HandleNotificationOpened)
                .EndInit();

            Debug.Log("#######One Signal Started");
        }
    }

    static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {

    }
}
