using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace FelicaTest.Tests
{
    /// <summary>
    /// Runs a MainForm as the program does (Application.Run on a thread of its own, the window
    /// shown) and works its controls on that thread.
    /// </summary>
    public sealed class RunningForm : IDisposable
    {
        // Where the form keeps its settings, beside the running program
        public static readonly string SettingFile = Application.StartupPath + "\\setting.txt";

        public readonly MainForm Form;
        // With true, setting.txt stays after the window is closed
        public bool KeepSettings;
        readonly Thread thread;

        public RunningForm(bool loadSettings = false)
        {
            if (!loadSettings) File.Delete(SettingFile);
            MainForm form = null;
            Exception error = null;
            ManualResetEvent shown = new ManualResetEvent(false);
            thread = new Thread(() =>
            {
                try
                {
                    form = new MainForm();
                    form.Shown += (s, e) => shown.Set();
                    Application.Run(form);
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(shown.WaitOne(10000), "the window is not shown: " + error);
            Form = form;
        }

        public T Ui<T>(Func<T> f) { return (T)Form.Invoke(f); }

        public void Ui(Action a) { Form.Invoke(a); }

        // Only on the form's thread, inside Ui
        public T Find<T>(string name) where T : Control { return (T)Form.Controls.Find(name, true)[0]; }

        public void Click(string name) { Ui(() => Find<Button>(name).PerformClick()); }

        public bool Enabled(string name) { return Ui(() => Find<Control>(name).Enabled); }

        public string Text(string name) { return Ui(() => Find<Control>(name).Text); }

        public string Messages { get { return Text("textBoxMessage"); } }

        public Client Client
        {
            get { return (Client)typeof(MainForm).GetField("client", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form); }
        }

        // Types into a field (an up-down's edit box) and leaves it, as a person does
        public void Type(string name, string text)
        {
            Ui(() =>
            {
                Control field = Find<Control>(name);
                field.Focus();
                foreach (Control part in field.Controls) if (part is TextBox) field = part;
                field.Text = text;
                Find<Control>("checkBoxSocket").Focus();
            });
        }

        public void SetPort(int port) { Ui(() => Find<NumericUpDown>("numericUpDownPort").Value = port); }

        // Presses 接続 and checks the first line the server gets: "clientId,0,time"
        public void Connect(Server server)
        {
            SetPort(server.Port);
            Click("buttonOpen");
            Assert.Matches(new System.Text.RegularExpressions.Regex("^1,0,[^,\r]+$"), server.ReadLine());
        }

        // Waits until the condition, read on the form's thread, holds
        public bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!Ui(condition))
            {
                if (DateTime.Now > end) return false;
                Thread.Sleep(50);
            }
            return true;
        }

        public void Dispose()
        {
            Ui(() => Form.Close());
            Assert.True(thread.Join(10000), "the window does not close");
            if (!KeepSettings) File.Delete(SettingFile);
        }
    }

    /// <summary>
    /// The server that the form talks to: a TcpListener on loopback, one connection at a time.
    /// </summary>
    public sealed class Server : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        TcpClient connection;

        public Server() { listener.Start(); }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        NetworkStream Stream
        {
            get
            {
                if (connection == null)
                {
                    System.Threading.Tasks.Task<TcpClient> accepted = listener.AcceptTcpClientAsync();
                    Assert.True(accepted.Wait(5000), "no connection to the server");
                    connection = accepted.Result;
                    connection.ReceiveTimeout = 5000;
                }
                return connection.GetStream();
            }
        }

        // The next line the form sent, without its delimiter "\n"
        public string ReadLine()
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = Stream.ReadByte()) != '\n')
            {
                Assert.True(b >= 0, "the connection ended");
                line.Append((char)b);
            }
            return line.ToString();
        }

        public void Send(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            Stream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            if (connection != null) connection.Close();
            listener.Stop();
        }
    }

    /// <summary>
    /// The card on the stand-in reader: the file that FELICA_CARD names.
    /// </summary>
    public sealed class Card : IDisposable
    {
        readonly string path = Path.GetTempFileName();

        public Card(string line)
        {
            Put(line);
            Environment.SetEnvironmentVariable("FELICA_CARD", path);
        }

        public void Put(string line) { File.WriteAllText(path, line); }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("FELICA_CARD", null);
            File.Delete(path);
        }
    }
}
