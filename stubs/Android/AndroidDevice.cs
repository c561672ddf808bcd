// Stand-in only: the Android device behind AndroidJavaClass and AndroidJavaObject (UnityPlayer's
// activity, the ads bridge, Toast, Intent, Uri, File, MediaStore, BitmapFactory, MobileAds). It
// records every call in Calls, answers it, and sends the Java side's answers back as
// UnitySendMessage does, DontRequireReceiver. The ads bridge's answers go to the one object named
// CCAdsManager, the ads manager that hands them on through its delegates. The billing answers go
// to every active object: the game's code names no object that receives them, and the purchase
// button that asked (PurchaseScript) is whichever dialog's button is open in the scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class AndroidDevice
	{
		public class JavaCall
		{
			public string ClassName;
			public object Object;
			public string Method;
			public object[] Args;
			public override string ToString () { return ClassName + "." + Method + "(" + string.Join (", ", Args) + ")"; }
		}

		const string Activity = "com.unity3d.player.UnityPlayerActivity", Ads = "com.rentefen.unity.AppAdsManager", AdsManager = "CCAdsManager";

		public static readonly List<JavaCall> Calls = new List<JavaCall> ();
		/// <summary>Images kept by MediaStore's insertImage, by the content: address it answered.</summary>
		public static readonly Dictionary<string, byte[]> Gallery = new Dictionary<string, byte[]> ();
		/// <summary>Set by a test only: the next launchPurchase answers PurchaseComplete, not PurchaseFailed.</summary>
		public static bool NextPurchaseSucceeds;
		public static bool VideoAdAvailable, VideoAdFails, NextAdLoadFails;
		public static string AdmobBannerUnitId, FacebookBannerUnitId;
		static AndroidJavaObject activity, context, resolver;

		static AndroidDevice ()
		{
			StandIn.OnReset += Reset;
			Reset ();
		}

		static void Reset ()
		{
			Calls.Clear ();
			Gallery.Clear ();
			NextPurchaseSucceeds = VideoAdFails = NextAdLoadFails = false;
			VideoAdAvailable = true;
			AdmobBannerUnitId = FacebookBannerUnitId = "";
			activity = new AndroidJavaObject (Activity, null, false);
			context = new AndroidJavaObject ("android.content.Context", null, false);
			resolver = new AndroidJavaObject ("android.content.ContentResolver", null, false);
		}

		internal static void Record (string className, object obj, string method, object[] args)
		{
			Calls.Add (new JavaCall { ClassName = className, Object = obj, Method = method, Args = args ?? new object[0] });
		}

		internal static T As<T> (object answer)
		{
			if (answer == null || answer is T)
				return (T)answer;
			return (T)Convert.ChangeType (answer, typeof (T), CultureInfo.InvariantCulture);
		}

		/// <summary>UnitySendMessage: the answer goes to the active objects of that name, or to every active object.</summary>
		public static void Send (string method, string arg, string objectName = null)
		{
			Record ("com.unity3d.player.UnityPlayer", null, "UnitySendMessage", new object[] { objectName, method, arg });
			foreach (GameObject go in Object.FindObjectsOfType<GameObject> ())
				if (go && go.activeInHierarchy && (objectName == null || go.name == objectName))
					go.SendMessage (method, arg, SendMessageOptions.DontRequireReceiver);
		}

		internal static object Answer (string className, AndroidJavaObject obj, string method, object[] args)
		{
			args = args ?? new object[0];
			Record (className, obj, method, args);
			switch (className + "." + method)
			{
			case "com.unity3d.player.UnityPlayer.currentActivity": return activity;
			case Activity + ".runOnUiThread": ((AndroidJavaRunnable)args[0]) (); return null;
			case Activity + ".getApplicationContext": return context;
			case Activity + ".getContentResolver": return resolver;
			case Activity + ".getCurrentTimeMillis": return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ();
			case Activity + ".getExternalPublicGalleryPath":
				return Directory.CreateDirectory (Path.Combine (Application.persistentDataPath, "Cupcake", ".public_temp")).FullName;
			case Activity + ".launchPurchase":
				bool paid = NextPurchaseSucceeds;
				NextPurchaseSucceeds = false;
				Send (paid ? "PurchaseComplete" : "PurchaseFailed", Convert.ToString (args[0]));
				return null;
			case Ads + ".initAds": Send ("AdsInitComplete", "", AdsManager); return null;
			case Ads + ".showInterstitial": Send ("InterstitialEnded", "", AdsManager); return null;
			case Ads + ".isVideoAdAvailable": return VideoAdAvailable;
			case Ads + ".showVideoAd": Send (VideoAdFails ? "VideoAdFailed" : "VideoAdSucceeded", "", AdsManager); return null;
			case Ads + ".getAdmobBannerUnitId": return AdmobBannerUnitId;
			case Ads + ".getFacebookBannerUnitId": return FacebookBannerUnitId;
			case "android.widget.Toast.LENGTH_SHORT": return 0;
			case "android.widget.Toast.makeText": return new AndroidJavaObject ("android.widget.Toast", new[] { args[1] }, false);
			case "android.content.Intent.setAction":
			case "android.content.Intent.setType":
			case "android.content.Intent.putExtra": return obj;
			case "android.net.Uri.fromFile": return new AndroidJavaObject ("android.net.Uri", new object[] { new Uri (Path.GetFullPath (args[0].ToString ())).AbsoluteUri }, false);
			case "android.net.Uri.parse": return new AndroidJavaObject ("android.net.Uri", new[] { args[0] }, false);
			case "java.io.File.exists": return File.Exists (obj.ToString ()) || Directory.Exists (obj.ToString ());
			case "android.graphics.BitmapFactory.decodeByteArray":
				byte[] data = new byte[(int)args[2]];
				Array.Copy ((byte[])args[0], (int)args[1], data, 0, data.Length);
				return StbImageSharp.ImageInfo.FromStream (new MemoryStream (data)) == null ? null : new AndroidJavaObject ("android.graphics.Bitmap", new object[] { data }, false);
			case "android.provider.MediaStore$Images$Media.insertImage":
				if (!(args[1] is AndroidJavaObject bitmap))
					return null;
				string address = "content://media/external/images/media/" + (Gallery.Count + 1);
				Gallery[address] = (byte[])bitmap.args[0];
				return address;
			}
			if (className == "android.content.Intent" && obj == null && method.Contains ("_"))
				return "android.intent." + method.Substring (0, method.IndexOf ('_')).ToLowerInvariant () + "." + method.Substring (method.IndexOf ('_') + 1);
			if (method == "toString" && obj != null)
				return obj.ToString ();
			return null;
		}
	}
}
