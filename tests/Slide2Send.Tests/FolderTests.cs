/*
 * Covers the folder screens reached by sliding left on the inbox list. It checks listing a
 * folder's messages, going back with the left key or a right slide, details opened earlier coming
 * back on top, and read state carrying over to the inbox.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Slide2Send.Tests
{
    public class FolderTests : Phone
    {
        [Fact]
        public void SlidingLeftShowsTheFoldersAndATapListsThatFolder()
        {
            FormInbox inbox = Start<FormInbox>(false);
            Slide(List(inbox), 200, 20);
            FormFolders folders = Top<FormFolders>();
            Assert.Equal(new[] { "Deleted Items", "Drafts", "Inbox", "Outbox", "Sent Items" }, Rows(folders));

            Tap(folders, 4);
            FormFolderList sent = Top<FormFolderList>();
            Assert.Equal(new[] { "Friday works, where is it?", "No problem, we'll wait." }, Messages(sent).Select(m => m.Subject));

            LeftKey(sent);
            Tap(Top<FormFolders>(), 1);
            Assert.Equal(new[] { "Mia Wolf" }, Rows(Top<FormFolderList>()));
            bool free = false;
            // The check runs on another thread because Monitor is reentrant, so the test thread
            // could enter FormMain.fs even while holding it. Succeeding within 1000 ms shows that
            // listing a folder left the lock free.
            Thread other = new Thread(() => { if (free = Monitor.TryEnter(FormMain.fs, 1000)) Monitor.Exit(FormMain.fs); });
            other.Start();
            other.Join();
            Assert.True(free);

            LeftKey(sent);
            Slide(List(Top<FormFolders>()), 20, 200);
            Assert.Same(inbox, Top<FormInbox>());
            Assert.False(folders.Visible);
        }

        [Fact]
        public void DetailsShownBeforeComeOnTopOfTheFolderList()
        {
            FormInbox inbox = Start<FormInbox>(false);
            Tap(inbox, 0);
            LeftKey(Top<FormDetails>());
            Slide(List(Top<FormInbox>()), 200, 20);
            Tap(Top<FormFolders>(), 4);
            Tap(Top<FormFolderList>(), 0);

            Assert.Equal("Friday works, where is it?", Top<FormDetails>().Controls.OfType<TextBox>().First().Text);
        }

        [Fact]
        public void AMessageReadInTheInboxFolderIsReadInTheInbox()
        {
            FormInbox inbox = Start<FormInbox>(false);
            Slide(List(inbox), 200, 20);
            Tap(Top<FormFolders>(), 2);
            Tap(Top<FormFolderList>(), 0);
            Top<FormDetails>();

            // Reading the message through the Inbox folder also marks the inbox screen's first
            // message as read.
            Assert.True(Messages(inbox)[0].Read);
        }
    }
}
