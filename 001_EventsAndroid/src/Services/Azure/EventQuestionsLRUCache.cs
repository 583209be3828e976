/*
 * Keeps lists of event questions in an Android LruCache keyed by Java Integer event ids, each list
 * wrapped in a Java object so the cache can store it. Size is counted in questions rather than
 * entries, so eviction starts once the total number of questions passes the constructor's size.
 * Callers add lists, read them as read-only views, remove them, or change one through
 * PerformAction, which puts it back so its size is counted again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Events.Domain.Entities;
using Events.Services;
using Java.Lang;

namespace Events.Android.Services.Azure
{
	sealed class EventQuestionsLRUCache : LruCache, IEventQuestionsCache
	{
		/// <summary>
		/// Wraps a managed list so the Java cache can hold it; the IntPtr constructor lets the
		/// runtime rebuild the wrapper from a Java reference.
		/// </summary>
		class CacheHolder : Java.Lang.Object {
			public List<EventQuestion> Value;

			public CacheHolder ()
			{
			}

			public CacheHolder (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
			{
			}
		}


		public EventQuestionsLRUCache (int size) : base (size)
		{
		}


		protected override int SizeOf (Java.Lang.Object key, Java.Lang.Object obj)
		{
			var holder = (CacheHolder)obj;
			// An entry with no list counts as zero questions, so it never pushes others out.
			if (holder.Value == null) {
				return 0;
			}
			return holder.Value.Count;
		}


		protected override void EntryRemoved (bool evicted, Java.Lang.Object key, Java.Lang.Object oldValue, Java.Lang.Object newValue)
		{
			base.EntryRemoved (evicted, key, oldValue, newValue);
			// Clears the list reference and disposes the wrapper whenever an entry leaves, whether
			// by eviction, removal or replacement.
			oldValue.JavaCast<CacheHolder> ().Value = null;
			oldValue.Dispose ();
		}


		#region IEventQuestionsCache implementation


		void IEventQuestionsCache.AddQuestionsToCache (int eventId, List<EventQuestion> value)
		{
			if (value == null || ((IEventQuestionsCache)this).Contains (eventId)) {
				return;
			}
			using (var eventIdKey = new Java.Lang.Integer (eventId)) {
				Put (eventIdKey, new CacheHolder () {
					Value = value
				});
			}
		}


		ReadOnlyCollection<EventQuestion> IEventQuestionsCache.GetQuestionsFromCache (int eventId)
		{
			var result = new List<EventQuestion> ().AsReadOnly ();
			if (((IEventQuestionsCache)this).Contains (eventId)) {
				using (var eventIdKey = new Java.Lang.Integer (eventId)) {
					var holder = Get (eventIdKey).JavaCast<CacheHolder> ();
					if (holder.Value != null) {
						result = holder.Value.AsReadOnly ();
					}
				}
			}

			return result;
		}


		void IEventQuestionsCache.Remove (int eventId)
		{
			using (var eventIdKey = new Java.Lang.Integer (eventId)) {
				Remove (eventIdKey);
			}
		}


		bool IEventQuestionsCache.Contains (int eventId)
		{
			using (var eventIdKey = new Java.Lang.Integer (eventId)) {
				return Get (eventIdKey) != null;
			}
		}


		void IEventQuestionsCache.PerformAction (int eventId, CachedQuestionsAction action)
		{
			if (((IEventQuestionsCache)this).Contains (eventId)) {
				using (var eventIdKey = new Java.Lang.Integer (eventId)) {
					// The action receives the cached list itself; the entry is taken out while it
					// runs and put back afterwards, so the tracked size follows any change.
					var list = Get (eventIdKey).JavaCast<CacheHolder> ().Value;
					Remove (eventIdKey);
					action.Invoke (list);
					Put (eventIdKey, new CacheHolder () {
						Value = list
					});
				}
			}
		}
		#endregion
	}
}
