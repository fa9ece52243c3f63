/*
 * Checks three things: the inbox's left key opens the contact list; a tap on the letter screen
 * returns to that list scrolled to the tapped letter; and tapping a contact starts a new message
 * to its number.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Slide2Send.Tests
{
    public class ContactTests : Phone
    {
        [Fact]
        public void ALetterJumpsToItsContactsAndATapStartsAMessage()
        {
            FormInbox inbox = Start<FormInbox>(false);
            LeftKey(inbox);
            FormContact contacts = Top<FormContact>();
            Assert.Equal("Anna Berger\n+4917155501", Rows(contacts)[0]);

            RightKey(contacts);
            FormAbc abc = Top<FormAbc>();
            Mouse(abc, "OnMouseDown", 20, 70);
            Mouse(abc, "OnMouseUp", 20, 70);

            Assert.Same(contacts, Top<FormContact>());
            // The first visible row is the first item whose top is not above the list; Anna
            // Berger's row now lies above it.
            KListControl.IKListItem first = List(contacts).GetItems().First(item => item.Bounds.Y >= 0);
            Assert.StartsWith("Felix Wagner", first.Text);

            Mouse(List(contacts), "OnMouseDown", 100, 5);
            Mouse(List(contacts), "OnMouseUp", 100, 5);
            Assert.Equal("+4917155508", Top<FormChooseNew>().Controls.OfType<TextBox>().First().Text);
        }
    }
}
