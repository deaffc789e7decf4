using System.Windows.Forms;
using Xunit;

namespace FelicaTest.Tests
{
    /// <summary>
    /// The buttons of the window, with a card on the stand-in reader and a server on loopback.
    /// </summary>
    public class ReaderTests
    {
        // IDm 0123456789ABCDEF: its bytes read as Polling reads them, eighth byte 0xEF
        const string CardLine = "0123456789ABCDEF 0102030405060708 0003 FE00";
        /// <summary>
        /// Read little-endian, the bytes 01 23 45 67 89 AB CD EF give 0xEFCDAB8967452301. Its top
        /// bit is set, so as a signed long the value is negative, and the window shows it and sends
        /// it with a minus sign.
        /// </summary>
        const long CardId = -1167088121787636991;

        [Fact]
        public void ResetShowsLibraryVersionAndCopyright()
        {
            using (RunningForm form = new RunningForm())
            {
                form.Click("buttonInit");
                // Only the init button is pressed here, yet the open button must end up enabled.
                Assert.Contains("Version: stub felica_for_vb 1.0", form.Messages);
                Assert.Contains("Copyright: FeliCa reader stand-in", form.Messages);
                Assert.True(form.Enabled("buttonOpen"));
            }
        }

        [Fact]
        public void ConnectOpensReaderAndServer()
        {
            using (Card card = new Card(CardLine))
            using (Server server = new Server())
            using (RunningForm form = new RunningForm())
            {
                // Connect is the helper every later test also relies on: both reader and server
                // must be reachable before the read buttons count.
                form.Connect(server);
                Assert.Contains("FirmWare Version: 1.0", form.Messages);
                Assert.True(form.Enabled("buttonRead"));
                Assert.True(form.Enabled("buttonReadStart"));
                Assert.False(form.Enabled("buttonOpen"));
            }
        }

        [Fact]
        public void ConnectWithoutReaderShowsBothErrors()
        {
            using (RunningForm form = new RunningForm())
            {
                form.Click("buttonOpen");
                // All three lines must appear: the window's own failure text, then one Felica line
                // and one RW line. The RW text comes from GetFelicaRwErrorMessage for code 118.
                Assert.Contains("Pasoriを開けませんでした", form.Messages);
                Assert.Contains("Felica: リーダ・ライタを自動認識できません", form.Messages);
                Assert.Contains("RW: ポートを見つけることが出来ません", form.Messages);
                Assert.False(form.Enabled("buttonRead"));
            }
        }

        [Fact]
        public void ReadOnceShowsAndSendsCardThenNoCard()
        {
            using (Card card = new Card(CardLine))
            using (Server server = new Server())
            using (RunningForm form = new RunningForm())
            {
                form.Connect(server);
                form.Click("buttonRead");
                Assert.Equal(CardId.ToString(), form.Text("textBoxId"));
                // The line starts with "1," followed by the decimal card ID, and further fields
                // follow. Only this prefix is checked.
                Assert.StartsWith("1," + CardId + ",", server.ReadLine());

                // No card: RW_CARD_NOT_FOUND is no error to show
                card.Put("");
                // The log is taken before the second read, so that read's own output can be
                // isolated.
                string before = form.Messages;
                form.Click("buttonRead");
                Assert.Equal("No Card", form.Text("textBoxId"));
                Assert.StartsWith("1,0,", server.ReadLine());
                string added = form.Messages;
                // The check takes the leading characters, as many as the log grew by. That works
                // on the basis that new messages go at the front of the log, so an earlier
                // "Error:" cannot fail the test.
                Assert.DoesNotContain("Error:", added.Substring(0, added.Length - before.Length));
            }
        }

        [Fact]
        public void ContinuousReadSendsNewCardUntilStopped()
        {
            using (Card card = new Card(CardLine))
            using (Server server = new Server())
            using (RunningForm form = new RunningForm())
            {
                form.Connect(server);
                form.Click("buttonReadStart");
                Assert.False(form.Enabled("buttonReadStart"));
                // The first line arrives without any card change, because a card is already on the
                // reader when reading starts.
                Assert.StartsWith("1," + CardId + ",", server.ReadLine());

                card.Put("0102030405060708 0102030405060708 0003");
                // Putting a different IDm makes the loop send again. The bytes 01 to 08 read
                // little-endian give 0x0807060504030201, which is 578437695752307201 and positive.
                Assert.StartsWith("1,578437695752307201,", server.ReadLine());
                // The ID box updates some time after the send, so the test polls with WaitFor
                // instead of reading the box once.
                Assert.True(form.WaitFor(() => form.Find<Control>("textBoxId").Text == "578437695752307201"));

                form.Click("buttonReadStop");
                Assert.True(form.Enabled("buttonReadStart"));
                Assert.False(form.Enabled("buttonReadStop"));
                Assert.True(form.Enabled("buttonClose"));
            }
        }

        [Fact]
        public void DisconnectSendsDconAndReturnsToInit()
        {
            using (Card card = new Card(CardLine))
            using (Server server = new Server())
            using (RunningForm form = new RunningForm())
            {
                form.Connect(server);
                form.Click("buttonClose");
                // Disconnecting sends the bare line DCON to the server before the buttons return
                // to their state after initialisation.
                Assert.Equal("DCON", server.ReadLine());
                Assert.True(form.Enabled("buttonOpen"));
                Assert.False(form.Enabled("buttonClose"));
                Assert.False(form.Enabled("buttonRead"));
            }
        }

        [Fact]
        public void GetSystemCodeGivesCodesOfCardOnReader()
        {
            using (Card card = new Card(CardLine))
            using (Server server = new Server())
            using (RunningForm form = new RunningForm())
            {
                form.Connect(server);
                // The system codes are the CardLine fields after the second one: 0003 then FE00,
                // which come back as four bytes.
                Assert.Equal(new byte[] { 0x00, 0x03, 0xFE, 0x00 }, form.Ui(() => Util.felica.GetSystemCode(CardId)));
                // Another card's IDm: the single zero byte of a failure
                Assert.Equal(new byte[] { 0 }, form.Ui(() => Util.felica.GetSystemCode(578437695752307201)));
            }
        }
    }
}
