/*
 * Drives the conversation inbox against the sample store. It covers grouping by sender with sent
 * messages mixed in, opening a lone message, deleting a whole conversation or a single message,
 * and picking up a message that arrives meanwhile. Deletions are checked twice: in the rows on
 * screen and in the store's folder files.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Slide2Send.Tests
{
    public class ConversationTests : Phone
    {
        [Fact]
        public void TheInboxShowsOneRowPerSenderWithSentItems()
        {
            FormConversationInbox inbox = Start<FormConversationInbox>(true);

            // Rows use a contact's name where the number matches one and the bare sender
            // otherwise. Anna's group also holds the sent message that FolderTests finds in Sent
            // Items.
            Assert.Equal(new[] { "+4915199900", "80888", "Anna Berger", "Tom Krause" }, Rows(inbox));
            GroupedSmsListItem anna = (GroupedSmsListItem)List(inbox).GetItems()[2].Value;
            Assert.Equal(new[] { "Table booked for 8. See you there!", "Friday works, where is it?", "Dinner on Friday? I found a new place near the river." },
                anna.GroupedItems.Select(m => m.Subject));
            Assert.NotNull(anna.Image);
        }

        [Fact]
        public void AOneMessageConversationOpensItsDetails()
        {
            FormConversationInbox inbox = Start<FormConversationInbox>(true);
            Tap(inbox, 0);

            Assert.Contains(Top<FormDetails>().Controls.Cast<Control>(), c => c.Text == "+4915199900");
            // Opening the details sets the Read flag, and the stub writes the Inbox file back at
            // once, so its third line now begins with Read.
            Assert.StartsWith("Read|+4915199900", Lines("Inbox")[2]);
        }

        [Fact]
        public void DeleteAllInAConversationRemovesItFromStoreAndInbox()
        {
            FormConversationInbox inbox = Start<FormConversationInbox>(true);
            Tap(inbox, 3);
            FormConversationList conversation = Top<FormConversationList>();
            Assert.Equal(new[] { "Can you send me the photos from yesterday?", "No problem, we'll wait.", "Running late, start without me." },
                Messages(conversation).Select(m => m.Subject));

            // Yes is queued before the right key, whose delete asks for it.
            Answer(DialogResult.Yes);
            RightKey(conversation);

            Assert.Same(inbox, Top<FormConversationInbox>());
            Assert.Equal(new[] { "+4915199900", "80888", "Anna Berger" }, Rows(inbox));
            // Both files are checked, since the conversation held Tom's received messages and one
            // sent to him.
            Assert.DoesNotContain(Lines("Inbox").Concat(Lines("Sent Items")), line => line.Contains("Tom Krause"));
        }

        [Fact]
        public void AMessageDeletedInDetailsLeavesTheConversationList()
        {
            FormConversationInbox inbox = Start<FormConversationInbox>(true);
            Tap(inbox, 2);
            FormConversationList conversation = Top<FormConversationList>();
            Tap(conversation, 0);
            FormDetails details = Top<FormDetails>();

            Answer(DialogResult.Yes);
            RightKey(details);

            // The cached conversation list drops the message through the collection's delete
            // event; the test does not rebuild it.
            Assert.Same(conversation, Top<FormConversationList>());
            Assert.Equal(new[] { "Friday works, where is it?", "Dinner on Friday? I found a new place near the river." },
                Messages(conversation).Select(m => m.Subject));

            Tap(conversation, 0);
            Answer(DialogResult.Yes);
            RightKey(Top<FormDetails>());
            Assert.DoesNotContain(Lines("Sent Items"), line => line.Contains("Friday works"));
        }

        [Fact]
        public void RefreshShowsAMessageThatCameInMeanwhile()
        {
            FormConversationInbox inbox = Start<FormConversationInbox>(true);
            File.AppendAllText(Path.Combine(Device, "incoming"), "Mia Wolf|+4917155503|Party tonight?\n");
            // The stub polls the incoming file every second, so the test pumps until the Inbox
            // file has grown to seven lines. The screen still shows four rows until Refresh.
            Pump(() => Lines("Inbox").Length == 7);
            Assert.Equal(4, Rows(inbox).Count);

            Menu(inbox, Languagesettings.Language.Refresh);
            Assert.Equal("Mia Wolf", Rows(inbox)[0]);
        }
    }
}
