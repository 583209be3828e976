// Stand-in for PushSharp.Client (GCM push registration): there is no GCM device unless EVENTS_PUSH_DEVICE=1, then registration hands out a generated id.
using System;
using System.Linq;
using Android.App;
using Android.Content;

namespace PushSharp.Client
{
	public static class PushClient
	{
		internal const string ActionRegistration = "com.google.android.c2dm.intent.REGISTRATION";
		internal const string ActionReceive = "com.google.android.c2dm.intent.RECEIVE";
		internal const string ExtraRegistrationId = "registration_id";
		internal const string ExtraUnregistered = "unregistered";
		internal const string ExtraError = "error";
		private const string Preferences = "com.google.android.gcm";
		private const string PreferenceRegistrationId = "regId";

		/// <summary>The host has a push service (Google's framework package) only when EVENTS_PUSH_DEVICE=1.</summary>
		private static bool HasDevice
		{
			get { return Environment.GetEnvironmentVariable("EVENTS_PUSH_DEVICE") == "1"; }
		}

		public static bool IsRegistered(Context context)
		{
			return !string.IsNullOrEmpty(GetRegistrationId(context));
		}

		public static void CheckDevice(Context context)
		{
			if (!HasDevice)
				throw new InvalidOperationException("Device does not have package com.google.android.gsf");
		}

		/// <summary>The app must declare a broadcast receiver derived from PushHandlerBroadcastReceiverBase.</summary>
		public static void CheckManifest(Context context)
		{
			var declared = AndroidHost.AppAssembly.GetTypes()
				.Any(t => !t.IsAbstract && IsReceiver(t) && t.IsDefined(typeof(BroadcastReceiverAttribute), false));
			if (!declared)
				throw new InvalidOperationException("No receiver for package " + context.PackageName + " handles " + ActionRegistration);
		}

		/// <summary>
		/// Asks the push service for a registration id; the answer arrives later as a REGISTRATION broadcast to the app's
		/// receiver. Without a push service nobody answers.
		/// </summary>
		public static void Register(Context context, params string[] senderIds)
		{
			if (!HasDevice)
				return;
			var registrationId = "APA91b" + Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
			context.SendBroadcast(new Intent(ActionRegistration).PutExtra(ExtraRegistrationId, registrationId).SetPackage(context.PackageName));
		}

		public static void UnRegister(Context context)
		{
			if (!HasDevice)
				return;
			context.SendBroadcast(new Intent(ActionRegistration).PutExtra(ExtraUnregistered, context.PackageName).SetPackage(context.PackageName));
		}

		internal static string GetRegistrationId(Context context)
		{
			return context.GetSharedPreferences(Preferences, FileCreationMode.Private).GetString(PreferenceRegistrationId, string.Empty);
		}

		internal static void SetRegistrationId(Context context, string registrationId)
		{
			context.GetSharedPreferences(Preferences, FileCreationMode.Private).Edit().PutString(PreferenceRegistrationId, registrationId).Commit();
		}

		private static bool IsReceiver(Type type)
		{
			for (; type != null; type = type.BaseType)
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(PushHandlerBroadcastReceiverBase<>))
					return true;
			return false;
		}
	}

	/// <summary>Hands each push intent it receives to the app's push service.</summary>
	public abstract class PushHandlerBroadcastReceiverBase<TService> : BroadcastReceiver where TService : PushHandlerServiceBase
	{
		public override void OnReceive(Context context, Intent intent)
		{
			context.StartService(new Intent(intent).SetClass(context, typeof(TService)));
		}
	}

	/// <summary>Turns the push service's intents into the registration and message callbacks.</summary>
	public abstract class PushHandlerServiceBase : IntentService
	{

		protected PushHandlerServiceBase(params string[] senderIds)
		{
		}

		protected abstract void OnRegistered(Context context, string registrationId);
		protected abstract void OnUnRegistered(Context context, string registrationId);
		protected abstract void OnMessage(Context context, Intent intent);
		protected abstract void OnError(Context context, string errorId);

		/// <summary>Returning true asks for the registration to be retried later.</summary>
		protected virtual bool OnRecoverableError(Context context, string errorId)
		{
			return true;
		}

		protected override void OnHandleIntent(Intent intent)
		{
			var context = ApplicationContext;
			if (intent.Action == PushClient.ActionReceive)
			{
				OnMessage(context, intent);
				return;
			}
			if (intent.Action != PushClient.ActionRegistration)
				return;
			var registrationId = intent.GetStringExtra(PushClient.ExtraRegistrationId);
			var error = intent.GetStringExtra(PushClient.ExtraError);
			if (registrationId != null)
			{
				PushClient.SetRegistrationId(context, registrationId);
				OnRegistered(context, registrationId);
			}
			else if (intent.GetStringExtra(PushClient.ExtraUnregistered) != null)
			{
				var old = PushClient.GetRegistrationId(context);
				PushClient.SetRegistrationId(context, string.Empty);
				OnUnRegistered(context, old);
			}
			else if (error == "SERVICE_NOT_AVAILABLE")
			{
				// The stand-in's push service never comes back later, so a requested retry is not scheduled.
				OnRecoverableError(context, error);
			}
			else if (error != null)
				OnError(context, error);
		}
	}
}
