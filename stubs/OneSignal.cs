// Stand-in for the OneSignal push SDK: no device and no push service; EndInit only says that
// notifications started for the app id, with the opened-notification handler it was given.
using UnityEngine;

/// <summary>
/// StartInit gives a builder; EndInit starts notifications.
/// </summary>
public class OneSignal {
	public delegate void NotificationOpened (OSNotificationOpenedResult result);

	public static Builder StartInit (string appId) {
		return new Builder { appId = appId };
	}

	public class Builder {
		internal string appId;
		internal NotificationOpened opened;

		public Builder HandleNotificationOpened (NotificationOpened handler) {
			opened = handler;
			return this;
		}

		public void EndInit () {
			Debug.Log ("OneSignal notifications started for app " + appId + ", opened handler " + opened?.Method.Name);
		}
	}
}

/// <summary>
/// What an opened notification hands to the handler.
/// </summary>
public class OSNotificationOpenedResult {
}
