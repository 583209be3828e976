/*
 * Reads the device owner's profile contact rows through a cursor loader, picks a display name and
 * reports the outcome to GooglePlusAuthService.CurrentService before closing itself. OnCreate
 * starts the loader, OnCreateLoader builds the query, and OnLoadFinished ends in either SetUser or
 * SetException. Pressing back first calls SessionIsClosed, and StartMe is how another activity
 * opens it.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Provider;
using Android.Widget;
using Cirrious.MvvmCross.Droid.Views;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.Linq;
using Events.Services.Authentication;
using Loader = Android.Content.Loader;
using Uri = Android.Net.Uri;

namespace Events.Android.Services.Authentication
{
    [Activity(Theme = "@style/Theme.Transparent")]
    public class GooglePlusAuthActivity : MvxActivity, LoaderManager.ILoaderCallbacks
    {
        private const string TAG = "GooglePlusAuthActivity";

        /// <summary>
        /// Created in OnCreate, so Login depends on OnCreate having run; posted work runs on the
        /// looper of the thread that created it.
        /// </summary>
        private Handler _handler;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            LoaderManager.InitLoader(0, null, this);
            _handler = new Handler();
        }

        Loader LoaderManager.ILoaderCallbacks.OnCreateLoader(int id, Bundle args)
        {
            var uri = Uri.WithAppendedPath(ContactsContract.Profile.ContentUri,
                ContactsContract.Contacts.Data.ContentDirectory);
            // With no selection, every data row of the profile comes back, and sorting on
            // IsPrimary descending puts primary rows ahead of the rest.
            return new CursorLoader(this, uri,
                new[]
                {
                    ContactsContract.Contacts.Data.InterfaceConsts.IsPrimary,
                    ContactsContract.RawContacts.InterfaceConsts.ContactId,
                    ContactsContract.Contacts.Data.InterfaceConsts.DisplayNamePrimary
                },
                null, null,
                ContactsContract.Contacts.Data.InterfaceConsts.IsPrimary + " DESC");
        }
        void LoaderManager.ILoaderCallbacks.OnLoadFinished(Loader loader, Java.Lang.Object data)
        {
            // A CursorWrapper is unwrapped so its inner cursor is read; anything else is cast to
            // ICursor.
            var cursor = (data is CursorWrapper) ? ((CursorWrapper)data).WrappedCursor : data as ICursor;
            var arr = new Dictionary<long, string>();
            var columnIndex = cursor.GetColumnIndex(ContactsContract.Contacts.Data.InterfaceConsts.ContactId);
            var nameColIndex = cursor.GetColumnIndex(ContactsContract.Contacts.Data.InterfaceConsts.DisplayNamePrimary);
            while (cursor.MoveToNext())
            {
                long id = cursor.GetLong(columnIndex);
                // One contact id can span many data rows, and only the name from its first row in
                // sort order is kept.
                if (!arr.ContainsKey(id))
                {
                    string name = cursor.GetString(nameColIndex);
                    arr.Add(id, name);
                }
            }

            // Example: two rows for contact 7 and one for contact 9 give two entries, and the name
            // of whichever entry First returns is used.
            if (arr.Any())
            {
                var name = arr.First().Value;
                Login(name);
            }
            else
            {
                Toast.MakeText(ApplicationContext, Strings.Toast_noGoglePlusAccount, ToastLength.Short).Show();
                Finish();
                // When the profile has no rows, the service gets an ArgumentException instead of a
                // user.
                GooglePlusAuthService.CurrentService.SetException(new ArgumentException("Empty account list"));
            }
        }

        private void Login(string name)
        {
            // SetUser runs 100 milliseconds later on the handler, while Finish below is called at
            // once, so the activity is already closing when the user is delivered.
            _handler.PostDelayed(() =>
            {
                GooglePlusAuthService.CurrentService.SetUser(new GooglePlusUser { FirstName = name });
            }, 100);
            Finish();
        }

        void LoaderManager.ILoaderCallbacks.OnLoaderReset(Loader loader)
        {
        }

        public override void OnBackPressed()
        {
            // Dismissed before the loader delivered: the pending sign-in fails, so a later one starts anew.
            GooglePlusAuthService.CurrentService.SessionIsClosed();
            base.OnBackPressed();
        }

        public static void StartMe(Activity starter)
        {
            var intent = new Intent(starter.Application.ApplicationContext, typeof(GooglePlusAuthActivity));
            var bundle = new Bundle();
            intent.PutExtras(bundle);
            starter.StartActivity(intent);
        }
    }
}
