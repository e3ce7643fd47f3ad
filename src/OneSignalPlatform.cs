/*
 * Declares the OneSignal operations that a platform backend provides: log levels, push
 * registration, tag edits, subscription, posting notifications, hashed email sync and location
 * prompts.
 */
using UnityEngine;
using System.Collections.Generic;

public interface OneSignalPlatform {

	void SetLogLevel (OneSignal.LOG_LEVEL logLevel, OneSignal.LOG_LEVEL visualLevel);

	void RegisterForPushNotifications();

	void SendTag(string tagName, string tagValue);
	void SendTags(IDictionary<string, string> tags);

	void GetTags();
	void DeleteTag (string key);
	void DeleteTags (IList<string> keys);

	void IdsAvailable ();
	void SetSubscription(bool enable);
	void PostNotification (Dictionary<string, object> data);
	void SyncHashedEmail (string email);
	void PromptLocation();
}
