/*
 * Drives the contact screens through the Phone helpers and AndroidHost. Each tap or back press is
 * followed by RunUntilIdle, so pending UI work finishes before pages, texts and rows are checked.
 * Intents sent to other apps are counted before an action, and only the new ones are read after
 * it. TapId clicks the first shown view with a resource id, and Rows takes the first text of each
 * laid-out list child.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Events.Android;
using Events.Android.Controls;
using Events.Android.Views;
using Events.DAL;
using Events.Domain.Entities;
using Events.ViewModels;
using Xunit;
using static Events.Tests.Phone;
using SearchView = Android.Support.V7.Widget.SearchView;

namespace Events.Tests.Contacts
{
    /// <summary>
    /// Speakers, attendees, contact cards and tracks on the app started from the bundled conference (no server).
    /// </summary>
    [Collection("Android host")]
    public class ContactScreensTests
    {
        private static void TapId(int id)
        {
            // Only the first match is clicked, so where an id repeats on screen, the first shown
            // copy receives the tap.
            Shown().First(v => v.Id == id).PerformClick();
            AndroidHost.RunUntilIdle();
        }

        private static List<string> Rows(ListView list)
        {
            // Reads only the children the list has laid out, not the whole adapter, and each row's
            // first text stands for the whole row.
            return Enumerable.Range(0, list.ChildCount).Select(i => Texts(list.GetChildAt(i)).First()).ToList();
        }

        [Fact]
        public void SpeakersAreListedInSectionsAndACardHandsItsPageToAnotherApp()
        {
            ToMenu();
            Tap("Speakers");

            Assert.IsType<SpeakerListView>(Page());
            var list = (ListView)Page().View.FindViewById(global::Android.Resource.Id.List);
            // Rows are ordered by last name (Kuznetsova, Petrova, Sidorov, Smith), although they
            // show the first name first.
            Assert.Equal(new[] { "Maria Kuznetsova", "Anna Petrova", "Ivan Sidorov", "John Smith" }, Rows(list));
            var sections = (ISectionIndexer)list.Adapter;
            // Sidorov and Smith share S, so four rows make three sections. Section 2 (S) starts at
            // position 2, and position 3 (Smith) lies in section 2.
            Assert.Equal(new[] { "K", "P", "S" }, sections.GetSections().Select(s => s.ToString()));
            Assert.Equal(2, sections.GetPositionForSection(2));
            Assert.Equal(2, sections.GetSectionForPosition(3));

            // A finger on her row, not on its favourite star.
            TapRow(list.GetChildAt(1));
            AndroidHost.RunUntilIdle();
            Assert.IsType<SpeakerView>(Page());
            var card = Texts(Page().View).ToList();
            Assert.Contains("Speaker", card);
            Assert.Contains("Petrova Anna", card);
            Assert.Contains("Moscow", card);
            Assert.Equal(2, Descendants(Page().View).OfType<ListView>().Single().ChildCount);
            // Intents are counted before the card's taps, so Skip below leaves only what the card
            // sent.
            var intents = AndroidHost.ExternalIntents.Count;
            // Her e-mail's domain fails the card's address check, so mail stays off.
            Assert.False(Shown().First(v => v.Id == Resource.Id.contact_list_email_icon).Enabled);
            // Tapping the disabled mail icon must send nothing, so the single new intent is the
            // Twitter page opened from her handle.
            TapId(Resource.Id.contact_list_email_icon);
            Tap("anna_dev");
            var sent = AndroidHost.ExternalIntents.Skip(intents).Single();
            Assert.Equal("android.intent.action.VIEW", sent.Action);
            Assert.Equal("https://twitter.com/anna_dev", sent.DataString);

            // Back returns to the list the card was opened from.
            AndroidHost.Back();
            AndroidHost.RunUntilIdle();
            Assert.IsType<SpeakerListView>(Page());
        }

        [Fact]
        public void AttendeesAreSearchedAsTypedAndACardCallsWritesAndBecomesAFavourite()
        {
            ToMenu();
            Tap("Networking list");
            Assert.IsType<MintAttendeesView>(Page());
            var lists = Descendants(Page().View).OfType<ListView>().ToList();

            // Five of the eight attendees match this query, listed in last-name order: Brown,
            // Lebedev, Petrova, Smith, Volkova.
            Shown().OfType<SearchView>().First().SetQuery("EXAMPLE b", false);
            AndroidHost.RunUntilIdle();
            Assert.Equal(new[] { "Kate Brown", "Sergey Lebedev", "Anna Petrova", "John Smith", "Elena Volkova" }, Rows(lists[0]));
            // Clearing the query brings all eight rows back.
            Shown().OfType<SearchView>().First().SetQuery("", false);
            AndroidHost.RunUntilIdle();
            Assert.Equal(8, lists[0].ChildCount);
            // The second list starts without Pavel Orlov and shows only him once the star on his
            // card has been tapped.
            Assert.DoesNotContain("Pavel Orlov", Rows(lists[1]));

            Tap("Pavel Orlov");
            Assert.IsType<SpeakerView>(Page());
            Assert.Contains("Attendee", Texts(Page().View));
            var intents = AndroidHost.ExternalIntents.Count;
            TapId(Resource.Id.contact_phone);
            TapId(Resource.Id.contact_list_sms_icon);
            TapId(Resource.Id.contact_list_email_icon);
            TapId(Resource.Id.contact_add_icon);
            var sent = AndroidHost.ExternalIntents.Skip(intents).ToList();
            // Each of the four taps sends exactly one intent, in order: a dial, views for SMS and
            // mail, and an insert that carries his name.
            Assert.Equal(new[] { "android.intent.action.DIAL", "android.intent.action.VIEW", "android.intent.action.VIEW", "android.intent.action.INSERT" },
                sent.Select(i => i.Action));
            Assert.StartsWith("tel:", sent[0].DataString);
            Assert.StartsWith("sms:", sent[1].DataString);
            Assert.Equal("mailto:pavel@example.org", sent[2].DataString);
            Assert.Equal("Pavel Orlov", sent[3].GetStringExtra("name"));

            TapId(Resource.Id.contact_favorite_icon);
            AndroidHost.Back();
            AndroidHost.RunUntilIdle();
            lists = Descendants(Page().View).OfType<ListView>().ToList();
            Assert.Equal(new[] { "Pavel Orlov" }, Rows(lists[1]));
        }

        [Fact]
        public void ATrackShowsItsSessionsAndItsHosts()
        {
            ToMenu();
            // The track is fetched from the accessor, and its view model's show command is posted
            // to the UI thread, so the track screen opens without going through the menu.
            var track = Mvx.Resolve<ITrackAccessor>().AllWithReports().Single(t => t.Name == "Mobile");
            AndroidHost.Post(() => TrackShortViewModel.CreateForTrack(track).ShowSelfCommand.Execute(null));
            AndroidHost.RunUntilIdle();

            Assert.IsType<TrackView>(Page());
            Assert.Contains("Apps on phones.", Texts(Page().View));
            var lists = Descendants(Page().View).OfType<ListView>().ToList();
            // The first list holds the track's two sessions and the second its hosts, here only
            // Anna Petrova.
            Assert.Equal(2, lists[0].ChildCount);
            Assert.Equal(new[] { "Petrova Anna" }, Rows(lists[1]));
            Tap("Speakers");
            Assert.IsType<SpeakerListView>(Page());
        }

        [Fact]
        public void TheMeetingViewShowsEachStatusTheCodeKnows()
        {
            var runs = new List<string>();
            // The view is built directly with commands that log their names, so each click can be
            // traced to the command its status wires up.
            var view = new ContactMeetingView(AndroidHost.CurrentActivity)
            {
                StatusCommand = new MvxCommand(() => runs.Add("status")),
                MeetingCommand = new MvxCommand(() => runs.Add("meeting")),
                StatusString = "Monday 10:00"
            };
            // The expected first line for each status; null for None means the view has no text_1
            // at all.
            var cases = new Dictionary<ContactNetworkingStatus, string>
            {
                { ContactNetworkingStatus.None, null },
                { ContactNetworkingStatus.WaitConfirmation, Strings.MeetingStatus_WaitConfirmation },
                { ContactNetworkingStatus.NeedConfirmation, Strings.MeetingStatus_NeedConfirmation },
                { ContactNetworkingStatus.Confirmed, Strings.MeetingStatus_Confirmed },
                { ContactNetworkingStatus.Cancelled, Strings.MeetingStatus_Canceled },
            };
            foreach (var c in cases)
            {
                view.Status = c.Key;
                var first = (TextView)view.FindViewById(Resource.Id.text_1);
                var button = (Button)view.FindViewById(Resource.Id.meeting_button);
                Assert.Equal(c.Value, first == null ? null : first.Text);
                if (first != null)
                {
                    Assert.Equal("Monday 10:00", ((TextView)view.FindViewById(Resource.Id.text_2)).Text);
                    ((View)first.Parent).PerformClick();
                }
                if (button != null)
                    button.PerformClick();
                // A meeting button exists only for None and Cancelled.
                Assert.Equal(c.Key == ContactNetworkingStatus.None || c.Key == ContactNetworkingStatus.Cancelled, button != null);
            }
            // In the order the cases were added: None has only the button (meeting), the three
            // middle statuses have only the row (status), and Cancelled has both (status, then
            // meeting).
            Assert.Equal(new[] { "meeting", "status", "status", "status", "status", "meeting" }, runs);
        }
    }
}
