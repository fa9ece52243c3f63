/*
 * Covers composing on the screen that a horizontal slide across a list opens. The helpers fill its
 * two text boxes directly, then drag the sliding button right to send or left to cancel. The
 * checks read the Sent Items file on the device, the list the screen returns to, and the caption
 * of any refusal box caught by Answer.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Slide2Send.Tests
{
    public class NewMessageTests : Phone
    {
        /// <summary>
        /// Relies on control order: the first text box holds the number and the second holds the
        /// text.
        /// </summary>
        private static void Write(FormChooseNew form, string number, string text)
        {
            TextBox[] boxes = form.Controls.OfType<TextBox>().ToArray();
            boxes[0].Text = number;
            boxes[1].Text = text;
        }

        private static void SlideButton(FormChooseNew form, bool right)
        {
            // Drags the button from x 120 to 239 for right or to 1 for left.
            Slide(form.Controls.OfType<SlidingButton>().First(), 120, right ? 239 : 1);
        }

        [Fact]
        public void SlidingTheButtonRightSendsToSentItemsAndTheConversation()
        {
            FormConversationInbox inbox = Start<FormConversationInbox>(true);
            // A slide from x 20 to 200 across the list opens the new message screen.
            Slide(List(inbox), 20, 200);
            FormChooseNew form = Top<FormChooseNew>();
            SlidingButton slider = form.Controls.OfType<SlidingButton>().First();
            // The label is replaced and redrawn before sending, and text measured with the form's
            // font must have a positive width.
            slider.Textleft = "Slide the button to the right to send this message to the number above";
            slider.Refresh();
            Assert.True(TextRenderer.MeasureText("On my way", form.Font).Width > 0);
            Write(form, "+4917155501", "On my way");
            SlideButton(form, true);

            // The sent message is appended to Sent Items marked unsent and from me, with the
            // contact name found from the number.
            Assert.StartsWith("Unsent, FromMe|Anna Berger|+4917155501|", Lines("Sent Items").Last());
            Assert.EndsWith("|On my way", Lines("Sent Items").Last());
            Assert.Same(inbox, Top<FormConversationInbox>());
            // In conversation mode the list holds grouped items, and the new message must head its
            // contact's group.
            GroupedSmsListItem anna = (GroupedSmsListItem)List(inbox).GetItems().Select(i => i.Value).OfType<GroupedSmsListItem>().First(i => i.Contact != null && i.Contact.FileAs == "Anna Berger");
            Assert.Equal("On my way", anna.GroupedItems[0].Subject);
        }

        [Fact]
        public void AnEmptyNumberOrTextIsRefusedAndTheLeftCancels()
        {
            FormInbox inbox = Start<FormInbox>(false);
            Slide(List(inbox), 20, 200);
            FormChooseNew form = Top<FormChooseNew>();

            // Each pair leaves one part empty: first a blank number, then empty text.
            foreach (string[] message in new[] { new[] { " ", "Hello" }, new[] { "+4917155501", "" } })
            {
                // Question is cleared so the check proves that this attempt showed a new box.
                Question = null;
                Write(form, message[0], message[1]);
                Answer(DialogResult.OK);
                SlideButton(form, true);
                Assert.Equal(Languagesettings.Language.NewMessage, Question);
                Assert.True(form.Visible);
            }

            Write(form, "+4917155501", "Hello");
            // Sliding left cancels, so Sent Items keeps only its two sample lines.
            SlideButton(form, false);
            Assert.Same(inbox, Top<FormInbox>());
            Assert.Equal(2, Lines("Sent Items").Length);
        }

        [Fact]
        public void TheNumberIsTheLastChosenContacts()
        {
            FormInbox inbox = Start<FormInbox>(false);
            // Opening a message's details records its contact, and after going back the new
            // message screen fills its number box from the last chosen contact.
            Tap(inbox, 1);
            LeftKey(Top<FormDetails>());
            Slide(List(Top<FormInbox>()), 20, 200);

            Assert.Equal("Anna Berger", FormMain.Chosencontacts.Last().Name);
            Assert.Equal("+4917155501", Top<FormChooseNew>().Controls.OfType<TextBox>().First().Text);
        }
    }
}
