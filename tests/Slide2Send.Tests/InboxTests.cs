/*
 * Exercises the inbox screens end to end through the Phone helpers. Each test starts from its own
 * copy of the sample device, drives the list with calls to its mouse handlers, menu clicks and
 * queued message-box answers, then checks both the rows on screen and the lines written back to
 * the device files. The first test runs the real entry point, which blocks in its message loop, so
 * a timer gathers results from inside that loop before choosing Exit. The other tests build the
 * form stack with Start and let Top pump pending messages.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Slide2Send.Tests
{
    public class InboxTests : Phone
    {
        [Fact]
        public void MainShowsTheReceivedMessagesNewestFirstAndExitEndsIt()
        {
            // Deleting the log first means the check on its last line sees only this run's output.
            string log = LoggingServices.GenerateDefaultLogFileName("Slide2Send");
            File.Delete(log);
            // Debug is reset in the finally, so later tests run with it off even if Main throws.
            Applicationsettings.Debug = true;
            string[] rows = null;
            bool picture = false;
            // This is a WinForms timer, so its ticks run inside Main's message loop; it stores
            // results in the outer locals, which are asserted after Main returns.
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                FormInbox inbox = Visible<FormInbox>();
                // Ticks before the inbox is shown do nothing; the timer is disposed first, so no
                // later tick can run the checks again.
                if (inbox == null) return;
                timer.Dispose();
                rows = Rows(inbox).ToArray();
                picture = List(inbox).GetItems().Select(item => (ISmsListItem)item.Value).First(item => item.Contact != null && item.Contact.FileAs == "Anna Berger").Image != null;
                Menu(inbox, Languagesettings.Language.Exit);
            };
            timer.Start();
            try
            {
                // Main is static and non-public, so it is invoked by reflection; it returns once
                // Exit ends the program.
                typeof(FormMain).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }
            finally
            {
                Applicationsettings.Debug = false;
            }

            // The rows are newest first; a sender without a contact name appears as its number,
            // and a repeated sender gets one row per message.
            Assert.Equal(new[] { "Tom Krause", "Anna Berger", "80888", "+4915199900", "Anna Berger", "Tom Krause" }, rows);
            Assert.True(picture);
            Assert.Empty(FormMain.fs);
            Assert.EndsWith("Menu - Exit used!", File.ReadAllText(log).Trim());
        }

        [Fact]
        public void TappingAMessageOpensItsDetailsAndMarksItRead()
        {
            // false builds the per-message view; the tap presses and releases on the fourth row.
            FormInbox inbox = Start<FormInbox>(false);
            Tap(inbox, 3);
            // Just after the tap, the details screen is not yet shown; Top waits for it.
            Assert.Null(Visible<FormDetails>());

            FormDetails details = Top<FormDetails>();
            Assert.Contains(details.Controls.Cast<Control>(), c => c.Text == "+4915199900");
            Assert.Contains(details.Controls.Cast<Control>(), c => c.Text.StartsWith("Hi, this is Sam"));
            Assert.StartsWith("Read|+4915199900", Lines("Inbox")[2]);
            Assert.True(Messages(inbox)[3].Read);

            LeftKey(details);
            Assert.Same(inbox, Top<FormInbox>());
            Assert.Null(Visible<FormDetails>());
        }

        [Fact]
        public void DeleteInDetailsRemovesTheMessageOnlyAfterYes()
        {
            FormInbox inbox = Start<FormInbox>(false);
            Tap(inbox, 0);
            FormDetails details = Top<FormDetails>();

            // The answer is queued before the key because the modal confirmation blocks the click
            // until the timer answers it.
            Answer(DialogResult.No);
            RightKey(details);
            Assert.Equal(6, Lines("Inbox").Length);
            Assert.True(details.Visible);

            Answer(DialogResult.Yes);
            RightKey(details);
            Assert.Equal(5, Lines("Inbox").Length);
            Assert.DoesNotContain(Lines("Inbox"), line => line.Contains("photos"));
            Assert.Equal(5, Rows(Top<FormInbox>()).Count);
            Assert.DoesNotContain(Messages(inbox), m => m.Subject.Contains("photos"));
        }

        [Fact]
        public void DeleteAllEmptiesTheInboxAfterYes()
        {
            FormInbox inbox = Start<FormInbox>(false);
            // With No, all six rows remain; with Yes, only the Inbox file is emptied and Sent
            // Items keeps its two sample lines.
            Answer(DialogResult.No);
            Menu(inbox, Languagesettings.Language.DeleteAll);
            Assert.Equal(6, Rows(inbox).Count);

            Answer(DialogResult.Yes);
            Menu(inbox, Languagesettings.Language.DeleteAll);
            Assert.Empty(Rows(inbox));
            Assert.Empty(Lines("Inbox"));
            Assert.Equal(2, Lines("Sent Items").Length);
        }

        [Fact]
        public void AnIncomingMessageAppearsAtTheTopByItself()
        {
            FormInbox inbox = Start<FormInbox>(false);
            // Appending to the device's incoming file simulates a received message; Pump waits up
            // to five seconds for a seventh row.
            File.AppendAllText(Path.Combine(Device, "incoming"), "Mia Wolf|+4917155503|Party tonight?\n");
            Pump(() => Rows(inbox).Count == 7);

            // The new message heads the list unread, while the file gets it as its last line.
            Assert.Equal("Mia Wolf", Rows(inbox)[0]);
            Assert.False(Messages(inbox)[0].Read);
            Assert.Equal("Party tonight?", Messages(inbox)[0].Subject);
            Assert.EndsWith("|Party tonight?", Lines("Inbox").Last());
        }

        [Fact]
        public void AboutShowsTheVersionAndMinimizeLeavesOnlyTheStartScreen()
        {
            FormInbox inbox = Start<FormInbox>(false);
            Menu(inbox, Languagesettings.Language.About);
            FormAbout about = Top<FormAbout>();
            Assert.Contains(about.Controls.Cast<Control>(), c => c.Text.Contains("Version 1.0.0"));

            // Minimize hides the About screen and leaves only the inbox shown.
            Menu(inbox, Languagesettings.Language.Minimize);
            Assert.True(inbox.Visible);
            Assert.False(about.Visible);
        }

        [Fact]
        public void AVerticalDragScrollsInsteadOfOpening()
        {
            // Twenty read messages give the list enough rows to scroll.
            File.WriteAllLines(Path.Combine(Device, "Inbox"), Enumerable.Range(10, 20).Select(i => "Read|Tom Krause|+4917155502|2026-12-" + i + " 09:15|Message " + i));
            FormInbox inbox = Start<FormInbox>(false);
            KListControl list = List(inbox);
            // Pressing at y 200 and moving to y 100 with only 2 pixels sideways is a vertical drag
            // of 100 pixels.
            Mouse(list, "OnMouseDown", 100, 200);
            Mouse(list, "OnMouseMove", 102, 100);
            Mouse(list, "OnMouseUp", 102, 100);

            // No item is selected, and the first item now starts 100 pixels above the list's top.
            Assert.Null(list.SelectedItem);
            Assert.Equal(-100, list.GetItems()[0].Bounds.Y);
        }
    }
}
