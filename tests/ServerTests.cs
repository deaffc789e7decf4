using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace FelicaTest.Tests
{
    /// <summary>
    /// The server's replies and the server settings.
    /// </summary>
    public class ServerTests
    {
        [Fact]
        public void ServerLineInPiecesIsHandledOnceAndDconDisconnects()
        {
            using (Card card = new Card("0123456789ABCDEF 0102030405060708"))
            using (Server server = new Server())
            using (RunningForm form = new RunningForm())
            {
                form.Connect(server);
                Assert.True(form.Client.isOpen);

                // The line ABC is split across two sends with a 300 ms gap. The test expects
                // exactly one received message for it, so the client has to hold partial text
                // until it sees a newline.
                server.Send("AB");
                System.Threading.Thread.Sleep(300);
                // The DC after the newline stays pending. The next send completes it to DCON.
                server.Send("C\nDC");
                Assert.True(form.WaitFor(() => form.Find<Control>("textBoxMessage").Text.Contains("サーバから受信:ABC")));
                Assert.Single(Regex.Matches(form.Messages, "サーバから受信"));

                // Completing the line to DCON makes the client disconnect and puts the buttons
                // back so a new connect is possible.
                server.Send("ON\n");
                Assert.True(form.WaitFor(() => !form.Client.isOpen));
                Assert.True(form.WaitFor(() => form.Find<Control>("buttonOpen").Enabled));
                Assert.False(form.Enabled("buttonRead"));
            }
        }

        [Fact]
        public void ServerClosingConnectionDisconnects()
        {
            using (Card card = new Card("0123456789ABCDEF 0102030405060708"))
            using (Server server = new Server())
            using (RunningForm form = new RunningForm())
            {
                form.Connect(server);
                // Disposing the server closes its end, and the client must notice that with no
                // DCON line and reset the same way.
                server.Dispose();
                Assert.True(form.WaitFor(() => !form.Client.isOpen));
                Assert.True(form.WaitFor(() => form.Find<Control>("buttonOpen").Enabled));
                Assert.False(form.Enabled("buttonRead"));
            }
        }

        [Fact]
        public void MistypedServerIpFailsConnectAndKeepsWindow()
        {
            using (Card card = new Card("0123456789ABCDEF 0102030405060708"))
            using (Server server = new Server())
            using (RunningForm form = new RunningForm())
            {
                // Typing abc leaves serverIp null, so the connect attempt must fail and report an
                // error instead of closing the window.
                form.Type("textBoxIp", "abc");
                Assert.Null(form.Client.serverIp);
                form.Click("buttonOpen");
                Assert.Contains("サーバの接続に失敗しました.", form.Messages);
                Assert.True(form.Ui(() => form.Form.Visible));
                Assert.True(form.Enabled("buttonOpen"));

                // The corrected address is taken, and 接続 reaches the server
                form.Type("textBoxIp", "127.0.0.1");
                // Connect is the same helper as in the reader tests, so this shows that the failed
                // attempt left nothing that blocks a later one.
                form.Connect(server);
            }
        }
    }
}
