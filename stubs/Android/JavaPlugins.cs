// Stand-ins for the Java side that AndroidJavaClass reaches by class name: the player activity, the
// game's Java plugins (native binding, photo picker, camera launcher, app rater) and the device's
// android.os.Build. Pickers log that they wait; the host answers with a message to the callback
// object (DidSelectPhoto with a path, or DidCancelPhoto).
using System.Globalization;
using UnityEngine;

namespace AndroidJava
{
	public static class UnityPlayer
	{
		public static readonly object currentActivity = new object();
	}

	public static class Build
	{
		public static string MANUFACTURER = "Stand-in";
		public static string MODEL = "Device";
	}

	public static class TBNativeBinding
	{
		static bool menuShown;
		public static string languageCode = "";

		/// <summary>
		/// False until the menu has asked once in this run.
		/// </summary>
		public static bool didShowMenu
		{
			get
			{
				bool shown = menuShown;
				menuShown = true;
				return shown;
			}
			set { menuShown = value; }
		}

		/// <summary>
		/// The machine's language.
		/// </summary>
		public static void nativeReadLangCode()
		{
			CultureInfo culture = CultureInfo.CurrentUICulture;
			languageCode = culture.Equals(CultureInfo.InvariantCulture) ? "en" : culture.TwoLetterISOLanguageName;
		}
	}

	public static class PhotoPicker
	{
		public static void PickPhoto(object activity, string callbackName)
		{
			Debug.Log("PhotoPicker waits for a photo for " + callbackName);
		}

		public static void PickPhotoForPhotoRoll(object activity, string callbackName)
		{
			Debug.Log("PhotoPicker waits for a photo roll photo for " + callbackName);
		}
	}

	public static class CameraLauncher
	{
		public static void LaunchCamera(object activity, string callbackName)
		{
			Debug.Log("CameraLauncher waits for a camera photo for " + callbackName);
		}
	}

	public static class AppRater
	{
		public static void ShowDialog(object activity, int firstPromptDays, int remindMeDays)
		{
			Debug.Log("AppRater dialog after " + firstPromptDays + " days, reminder after " + remindMeDays + " days");
		}
	}
}
