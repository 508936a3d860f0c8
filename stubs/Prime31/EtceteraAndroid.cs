// Stand-in for Prime31's EtceteraAndroid plug-in: the device's dialogs. Each call prints what the
// device would show and keeps it in `shown`; a host sees whether the progress dialog is up and
// presses an alert's button by its title. Images "saved to the gallery" are copied into a Gallery
// folder under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		public static bool isProgressDialogShowing { get; private set; }
		/// <summary>The buttons of the alert on screen, or null.</summary>
		public static string[] alertButtons { get; private set; }
		/// <summary>What the device has shown, in order.</summary>
		public static readonly List<string> shown = new List<string>();
		public static string galleryPath { get { return Path.Combine(Application.persistentDataPath, "Gallery"); } }

		public static void showProgressDialog(string title, string message)
		{
			isProgressDialogShowing = true;
			Show("progress dialog shown " + title + message);
		}

		public static void hideProgressDialog()
		{
			if (isProgressDialogShowing) Show("progress dialog hidden");
			isProgressDialogShowing = false;
		}

		public static void showAlert(string title, string message, string positiveButton)
		{
			alertButtons = new[] { positiveButton };
			Show("alert \"" + title + "\": " + message + " [" + positiveButton + "]");
		}

		public static void showAlert(string title, string message, string positiveButton, string negativeButton)
		{
			alertButtons = new[] { positiveButton, negativeButton };
			Show("alert \"" + title + "\": " + message + " [" + positiveButton + "] [" + negativeButton + "]");
		}

		/// <summary>The user presses the alert's button with that title.</summary>
		public static bool pressAlertButton(string title)
		{
			if (alertButtons == null || Array.IndexOf(alertButtons, title) < 0) return false;
			alertButtons = null;
			EtceteraAndroidManager.RaiseAlertButtonClicked(title);
			return true;
		}

		public static bool saveImageToGallery(string pathToPhoto, string title)
		{
			if (!File.Exists(pathToPhoto)) return false;
			Directory.CreateDirectory(galleryPath);
			string name = title.Replace('/', '-');
			File.Copy(pathToPhoto, Path.Combine(galleryPath, name.EndsWith(".png") ? name : name + ".png"), true);
			Show("saved to gallery: " + title);
			return true;
		}

		public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML, string attachmentFilePath)
		{
			Show("e-mail to \"" + toAddress + "\" subject \"" + subject + "\": " + text + " attachment " + attachmentFilePath);
		}

		static void Show(string text)
		{
			shown.Add(text);
			Console.WriteLine("[device] " + text);
		}

		internal static void Reset()
		{
			shown.Clear();
			isProgressDialogShowing = false;
			alertButtons = null;
		}
	}

	public class EtceteraAndroidManager : MonoBehaviour
	{
		public static event Action<string> alertButtonClickedEvent;

		internal static void RaiseAlertButtonClicked(string title) { alertButtonClickedEvent?.Invoke(title); }
	}
}
