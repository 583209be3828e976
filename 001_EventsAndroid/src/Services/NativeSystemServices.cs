/*
 * Passes phone, messaging, mail, contact and web requests to other apps by building Android
 * intents and starting them from the current top activity. Each method packs its argument into a
 * URI or intent extras and returns at once, without waiting for the other app. Only OpenUrl checks
 * its argument and catches failures from starting the activity; the other methods let exceptions
 * reach the caller.
 */
using Android.Content;
using Android.Net;
using Android.Provider;
using Cirrious.CrossCore.Droid.Platform;
using Events.Domain.Entities;
using Events.IOC;
using Events.Logging;
using Events.Services;
using System;
using Uri = Android.Net.Uri;

namespace Events.Android.Services
{
  using ADV = global::Android.OS;
  using System.Collections.Generic;

  [Implementation(Scope = Scope.InstancePerLifetimeScope)]
  internal class NativeSystemServices : ISystemServices
  {
    private readonly IMvxAndroidCurrentTopActivity _topActivity;
    private readonly ILogger _logger;

    public NativeSystemServices(IMvxAndroidCurrentTopActivity topActivity, ILogger logger)
    {
      _topActivity = topActivity;
      _logger = logger;
    }

    void ISystemServices.PhoneCall(string number)
    {
      using (var uri = Uri.FromParts("tel", number, number))
      {
        // ActionDial opens the dialer with the number filled in; it does not place the call
        // itself.
        using (var intent = new Intent(Intent.ActionDial, uri))
        {
          _topActivity.Activity.StartActivity(intent);
        }
      }
    }

    void ISystemServices.SendMessage(string number)
    {
      using (var uri = Uri.FromParts("sms", number, number))
      {
        // An sms URI with ActionView opens a messaging app addressed to the number.
        using (var intent = new Intent(Intent.ActionView, uri))
        {
          _topActivity.Activity.StartActivity(intent);
        }
      }
    }

    void ISystemServices.OpenMailApp(string address)
    {
      using (var intent = new Intent(Intent.ActionView))
      {
        // The address is appended to the mailto scheme as given, so the chosen mail app opens with
        // that recipient.
        Uri uri = Uri.Parse("mailto:" + address);
        intent.SetData(uri);
        _topActivity.Activity.StartActivity(intent);
      }
    }

    void ISystemServices.AddContact(ContactEntity contactEntity)
    {
      // Null name parts become empty, and Trim removes the spare space. A first name alone yields
      // just that name, and no names at all yield an empty string.
      string fullName = string.Format("{0} {1}", contactEntity.FirstName ?? string.Empty, contactEntity.LastName ?? string.Empty).Trim();

      using (var intent = new Intent(Intent.ActionInsert))
      {
        // An insert intent with the raw contact content type opens the contact editor, prefilled
        // from the extras added below.
        intent.SetType(ContactsContract.RawContacts.ContentType);
        // Common
        intent
          .PutExtra(ContactsContract.Intents.Insert.Name, fullName)

            // Phone number
          .PutExtra(ContactsContract.Intents.Insert.Phone, contactEntity.Phone)
          .PutExtra(ContactsContract.Intents.Insert.PhoneType, (int)PhoneDataKind.Work);

        // Company
        if (contactEntity.Company != null)
        {
          // Optional fields are added only when non-null, so missing ones stay blank in the
          // editor.
          intent.PutExtra(ContactsContract.Intents.Insert.Company, contactEntity.Company);
        }

        // Email
        if (contactEntity.Email != null)
        {
          intent
            .PutExtra(ContactsContract.Intents.Insert.Email, contactEntity.Email)
            .PutExtra(ContactsContract.Intents.Insert.EmailType, (int)EmailDataKind.Other)
            .PutExtra(ContactsContract.Intents.Insert.EmailIsprimary, true);
        }

        // Position
        if (contactEntity.Position != null)
        {
          intent.PutExtra(ContactsContract.Intents.Insert.JobTitle, contactEntity.Position);
        }

        // Facebook account
        if (contactEntity.FacebookAccount != null)
        {
          using (var website = new ContentValues())
          {
            // An extra website data row, holding a profile URL built from the account name, is
            // passed as a ContentValues row.
            website.Put(ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.Website.ContentItemType);
            website.Put(ContactsContract.CommonDataKinds.Website.InterfaceConsts.Data, string.Format("http://www.facebook.com/{0}", contactEntity.FacebookAccount));
            website.Put("data3", "facebook");
            website.Put("data2", 3);
            // The Data extra takes a list of parcelables, so the single row is wrapped in a list.
            var websiteInsert = new List<ADV.IParcelable> { website };

            intent.PutParcelableArrayListExtra(ContactsContract.Intents.Insert.Data, websiteInsert);
          }
        }

        _topActivity.Activity.StartActivity(intent);
      }
    }

    void ISystemServices.OpenUrl(string url)
    {
      if (url == null)
      {
        // Only null is rejected. Any other string becomes a view intent, and a failure to start it
        // is logged rather than thrown.
        throw new ArgumentNullException();
      }
      try
      {
        using (var webIntent = new Intent(Intent.ActionView, Uri.Parse(url)))
        {
          _topActivity.Activity.StartActivity(webIntent);
        }
      }
      catch (Exception e)
      {
        _logger.Error("Failed to open url: " + e);
      }
    }
  }
}
