/*
 * Runs a single-window Windows Forms tool that polls a FeliCa reader/writer through the Felica
 * object and, when the socket option is on, sends each card ID to a server through a Client. The
 * buttons move the form through the Modes states, and ChangeComponentState turns each state into a
 * set of enabled controls. Reset re-initializes the library, open connects the reader and the
 * server, and read either polls once on the UI thread or starts a worker thread that polls every
 * rxIntervalTime milliseconds. Every poll result goes through DealId. DealId sends the ID and
 * stores it in currentId, and the display is updated through a field plus Control.Invoke.
 * Interval, flags and network settings are loaded from setting.txt in the constructor and written
 * back in Dispose.
 */
using System;
using System.Drawing;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Net;

namespace FelicaTest
{
	/// <summary>
	/// MainForm の概要の説明です。
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// (動作状態)
        /// </summary>
        private enum Modes
        { 
            /// <summary>
            /// None is the state after construction. InitFelica moves to Init once the library
            /// starts, buttonOpen_Click moves to Open only after the server connects, and
            /// buttonReadStart_Click moves to Read while the polling thread runs.
            /// </summary>
            None = 0, // 初期化無し
            Init,     // 初期化済み
            Open,     // 接続済み
            Read      // 読込み中
        };
        /// <summary>
        /// (動作状態)
        /// </summary>
        private Modes mode = Modes.None;
        /// <summary>
        /// (受信スレッド)
        /// </summary>
        private Thread rxThread = null;
        /// <summary>
        /// (ポーリング間隔)
        /// </summary>
        private int rxIntervalTime = RxIntervalTime;
        /// <summary>
        /// Matches the interval control's designer minimum and default. The constructor overwrites
        /// the field from that control, and LoadSettings may overwrite it again.
        /// </summary>
        private const int RxIntervalTime = 500; // msec
        /// <summary>
        /// (IDファイル名)
        /// </summary>
        private string idFileName = Application.StartupPath + "\\id.txt";
        /// <summary>
        /// (設定ファイル名)
        /// </summary>
        private string settingFileName = Application.StartupPath + "\\setting.txt";
        /// <summary>
        /// (FeliCaライブラリ)
        /// </summary>
        private Felica felica;
        /// <summary>
        /// (FeliCaカードID)
        /// </summary>
        private long currentId = 0;
        /// <summary>
        /// (表示メッセージ)
        /// </summary>
        private string message = "";
        /// <summary>
        /// (ステータス)
        /// </summary>
        private string statusMessage = "";
        /// <summary>
        /// (ソケット通信有効フラグ)
        /// </summary>
        private bool socketEnabled = false;
        /// <summary>
        /// (メッセージ有効フラグ)
        /// </summary>
        private bool messageEnabled = true;
        /// <summary>
        /// (ID通知用ソケット用クライアント)
        /// </summary>
        private Client client;
        /// <summary>
        /// (デリミタ)
        /// </summary>
        private string delimiter = "\x0A";
        /// <summary>
        /// デリミタ
        /// </summary>
        public string Delimiter
        {
            // The backing field holds a single line feed character, and nothing in this class
            // changes it.
            get { return delimiter; }
        }
        /// <summary>
        /// (FeliCaカードリーダライタ初期化状態)
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// FeliCaカードリーダライタ初期化状態
        /// </summary>
        public bool Initialized
        {
            // Stays false while InitializeComponent, InitClient and LoadSettings run, because it
            // is set only as the constructor's last step.
            get { return initialized; }
        }

        /* コントロール */

        private System.Windows.Forms.Button buttonInit;
        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonRead;
        private System.Windows.Forms.Button buttonReadStart;
        private System.Windows.Forms.Button buttonReadStop;

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageOption;
        private System.Windows.Forms.Label labelInterval;
        private System.Windows.Forms.NumericUpDown numericUpDownInterval;
        private System.Windows.Forms.TabPage tabPageDebug;

        private System.Windows.Forms.TextBox textBoxId;
        private System.Windows.Forms.TextBox textBoxMessage;
        private System.Windows.Forms.StatusBar statusBar;
        private System.Windows.Forms.GroupBox groupBoxCommand;
        private System.Windows.Forms.GroupBox groupBoxNet;
        private System.Windows.Forms.GroupBox groupBoxId;
        private System.Windows.Forms.CheckBox checkBoxMessage;
        private System.Windows.Forms.CheckBox checkBoxSocket;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.NumericUpDown numericUpDownPort;
        private System.Windows.Forms.Label labelIp;
        private System.Windows.Forms.Label labelClient;
        private System.Windows.Forms.NumericUpDown numericUpDownClient;
        private System.Windows.Forms.TextBox textBoxIp;

        /// <summary>
        /// (デザイナ変数)
        /// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// コンストラクタ
        /// </summary>
		public MainForm()
		{
            // 初期化
			InitializeComponent();
            // Util receives static references to this form and the Felica instance before
            // InitClient and LoadSettings run, since both of those may call Util.PrintMessage.
            felica = new Felica(this);
            Util.form = this;
            Util.felica = felica;
            // Copies the designer defaults from the controls into the fields. LoadSettings may
            // replace them right after, from the settings file.
            rxIntervalTime = (int)numericUpDownInterval.Value;
            messageEnabled = checkBoxMessage.Checked;
            socketEnabled = checkBoxSocket.Checked;
            // クライアント初期化
            InitClient();
            // 設定ファイルを読み込む
            LoadSettings();
            // コンポーネント状態変更
			ChangeComponentState(Modes.None);
            // Set last, so it is true only once the client exists and the settings have been
            // applied.
            initialized = true;
		}

		/// 使用されているリソースに後処理を実行します。
		protected override void Dispose( bool disposing )
		{
            // 設定ファイルを書き込む
            SaveSettings();
            // サーバと切断する
            DisconnectServer();
            // スレッドを停止する
            StopThread();
            // リーダーライタを閉じる
            felica.CloseReaderWriter();
            // The reader/writer is closed before the library is disposed, in the same order
            // InitFelica uses. SaveSettings runs first, while the client still holds the current
            // IP, port and ID.
            felica.DisposeLibrary();
            // デザイナの後処理
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The worker thread is stopped before the reader closes, so polling is no longer
			// running when the device goes away.
			base.Dispose( disposing );
		}

        /// <summary>
        /// (リーダー/ライタからのカードID取得用スレッド開始)
        /// </summary> 
        private void StartThread()
        {
            // 受信スレッド生成
            if (rxThread == null)
            {
                // A Thread created this way is a foreground thread by default, so it keeps the
                // process alive until StopThread aborts it. Because of the null check, a second
                // call does nothing while a worker exists.
                rxThread = new Thread(new ThreadStart(PollingWorker));
                rxThread.Start();
            }
        }
        /// <summary>
        /// (リーダー/ライタからのカードID取得用スレッド停止)
        /// </summary> 
        private void StopThread()
        {
            // 受信スレッド停止
            if (rxThread != null)
            {
                // Abort raises ThreadAbortException inside PollingWorker, which treats it as the
                // normal exit. Abort does not wait for the thread to finish before rxThread is
                // cleared.
                rxThread.Abort();
                rxThread = null;
            }
        }
        /// <summary>
        /// (リーダー/ライタからのカードID取得用スレッド関数)
        /// </summary> 
        private void PollingWorker()
        {
            long id = 0;
            try
            {
                while (true)
                {
                    // Runs on the worker thread. DealId then reaches the UI only through the
                    // Invoke calls in SetCurrentId and Util.
                    id = felica.Polling();
                    DealId(id);
                    // rxIntervalTime is read on every pass, so a change made in the interval
                    // control applies at the next sleep. With 500, the loop polls about twice per
                    // second plus the time Polling itself takes.
                    Thread.Sleep(rxIntervalTime);
                }
            }
            catch (ThreadAbortException )
            {
                // 正常
            }
            catch (Exception e)
            {
                // Any other exception leaves the while loop, which ends the worker thread.
                Util.PrintMessage(e.ToString());
            }
        }
        /// <summary>
        /// (IDの処理を行う)
        /// </summary>
        /// <param name="id">カードID</param>
        private void DealId(long id)
        {
            // -1 means a read error; any other negative value is a card ID. Zero is sent and shown
            // only once, when a card was previously present, so repeated errors with no card
            // produce no traffic.
            if (id == -1)
            {   // 読み取り エラー
                // エラーの場合は0にして送る
                if (currentId != 0)
                {
                    // Zero is sent to the server before currentId is cleared. Example: currentId
                    // is 123 and a poll returns -1, so the server gets 0 and the box shows "No
                    // Card". A second -1 then finds currentId at 0 and does nothing.
                    SendId(0);
                    SetCurrentId(0);
                    Util.PrintMessage(true, "No Card");
                }
            }
            else if (id == 0)
            {   // 読み取り途中
                // Leaves currentId and the display exactly as they were.
                return;
            }
            else
            {   // 読み取り 正常
                // Every card ID is sent, even if it equals the one already held, so the server
                // gets one message per successful poll.
                SendId(id);
                // Updates the textbox through Invoke, which works from both the worker thread and
                // the one-shot read on the UI thread.
                SetCurrentId(id);
            }
        }
        /// <summary>
        /// (IDをサーバーに送る)
        /// </summary>
        /// <param name="id">カードID</param>
        private void SendId(long id)
        {
            // A closed socket or an unchecked option silently drops the ID. currentId is still
            // updated by the caller.
            if (!socketEnabled)
            {
                return;
            }
            if(client == null || !client.isOpen)
            {
                return;
            }
            try
            {
                string xSend = "";
                //カードIDを送信
                xSend = client.FormatMessage(client.id, id);
                client.SendMessage(xSend);
            }
            catch(Exception e)
            {
                // The exception is only printed, so one failed send does not stop the polling
                // loop.
                Util.PrintMessage(e.ToString());
            }
        }
        /// <summary>
        /// (ステータス表示を更新する)
        /// </summary>
        /// <param name="message">表示メッセージ</param>
        public void SetStatusBar(string message)
        {
            // The field carries the text to the UI thread. Invoke runs StatusBarMessageUpdate
            // there and blocks the caller until it returns.
            this.statusMessage = message;
            statusBar.Invoke(new EventHandler(StatusBarMessageUpdate));
        }
        /// <summary>
        /// (表示メッセージをセットする)
        /// </summary>
        /// <param name="message">表示メッセージ</param>
        public void SetMessage(string message)
        {
            this.message = message;
            textBoxMessage.Invoke(new EventHandler(TextBoxMessageUpdate));
        }
        /// <summary>
        /// (メッセージが有効かどうかフラグを取得する)
        /// </summary> 
        public bool MessageEnabled
        {
            get
            {
                return messageEnabled;
            }
        }
        /// <summary>
        /// (カードID表示メッセージがセットする)
        /// </summary>
        /// <param name="id">カードID</param>
        public void SetCurrentId(long id)
        {
            this.currentId = id;
            textBoxId.Invoke(new EventHandler(TextBoxIdUpdate));
        }
        /// <summary>
        /// (カードID表示メッセージがセットする)
        /// </summary>
        public long GetCurrentId()
        {
            return this.currentId;
        }
        /// <summary>
        /// (ステータスバーの表示を更新する)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StatusBarMessageUpdate(object sender, EventArgs e)
        {
            // All three display handlers lock the form itself while they copy a field into a
            // control.
            lock(this)
            {
                // 表示の変更
                statusBar.Text = statusMessage;
            }
            statusBar.Update();
        }
        /// <summary>
        /// (メッセージ表示を更新する)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBoxMessageUpdate(object sender, EventArgs e)
        {
            lock(this)
            {
                // 表示の変更
                textBoxMessage.Text = message + "\x0D\x0A" + textBoxMessage.Text;
            }
            textBoxMessage.Update();
        }
        /// <summary>
        /// (カードID表示を更新する)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void TextBoxIdUpdate(object sender, EventArgs e)
		{
            lock(this)
            {
                // Zero is the no-card marker set by DealId and buttonOpen_Click, so it shows as
                // "No Card" instead of a number.
                if (currentId == 0) textBoxId.Text = "No Card";
                else textBoxId.Text = currentId.ToString();
            }
            textBoxId.Update();
		}
        /// <summary>
        /// (コンポーネントの状態を変更する)
        /// </summary>
        /// <param name="m">動作状態</param>
        private void ChangeComponentState(Modes m)
        {
            mode = m;
            switch (mode)
            {
                // None and Init enable the same controls. Only Close and the read buttons depend
                // on the reader being open.
                case Modes.None:
                    buttonClose.Enabled = false;
                    buttonOpen.Enabled = true;
                    buttonRead.Enabled = false;
                    buttonReadStart.Enabled = false;
                    buttonReadStop.Enabled = false;
                    buttonInit.Enabled = true;
                    groupBoxNet.Enabled = true;
                    break;
                case Modes.Init:
                    buttonClose.Enabled = false;
                    buttonOpen.Enabled = true;
                    buttonRead.Enabled = false;
                    buttonReadStart.Enabled = false;
                    buttonReadStop.Enabled = false;
                    buttonInit.Enabled = true;
                    groupBoxNet.Enabled = true;
                    break;
                case Modes.Open:
                    // In Open and Read the network group is disabled, so the IP, port and client
                    // ID cannot change while connected.
                    buttonClose.Enabled = true;
                    buttonOpen.Enabled = false;
                    buttonRead.Enabled = true;
                    buttonReadStart.Enabled = true;
                    buttonReadStop.Enabled = false;
                    buttonInit.Enabled = true;
                    groupBoxNet.Enabled = false;
                    break;
                case Modes.Read:
                    // Close is disabled while reading, so continuous reading has to be stopped
                    // before disconnecting.
                    buttonClose.Enabled = false;
                    buttonOpen.Enabled = false;
                    buttonRead.Enabled = true;
                    buttonReadStart.Enabled = false;
                    buttonReadStop.Enabled = true;
                    buttonInit.Enabled = true;
                    groupBoxNet.Enabled = false;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// (リーダー/ライタを開く前に行うリセットを行う)
        /// </summary>
        private void InitFelica()
        {
            // モード変更
            ChangeComponentState(Modes.None);
            // スレッドを停止する
            StopThread();
            // サーバと切断する
            DisconnectServer();
            // リーダー/ライタを閉じる
            felica.CloseReaderWriter();
            // FeliCaクローズ
            felica.DisposeLibrary();
            // FeliCaオープン
            if (!felica.InitLibrary())
            {
                // Each library step that fails returns before the final
                // ChangeComponentState(Modes.Init), so Open is never reached from here.
                return;
            }
            // バージョン表示
            if (!felica.GetLibraryVersion())
            {
                return;
            }
            // コピーライト表示
            if (!felica.GetCopyrightInfo())
            {
                return;
            }
            // モード変更
            ChangeComponentState(Modes.Init);
        }
        /// <summary>
        /// (リセットボタンを押した)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonInit_Click(object sender, System.EventArgs e)
        {
            // FeliCaの初期化
            InitFelica();
        }
        /// <summary>
        /// (接続ボタンを押した)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOpen_Click(object sender, System.EventArgs e)
        {
            // The library is re-initialized only from None. From Init the handler goes straight to
            // opening the reader, keeping the current library session.
            if (mode == Modes.None)
            {
                // FeliCaの初期化
                InitFelica();
                // カードIDを消す
                SetCurrentId(0);
            }
            // リーダー/ライタ確認
            if (!felica.OpenReaderWriterAuto())
            {
                // A failure here or in the firmware check returns before ConnectServer, and the
                // mode does not change.
                return;
            }
            // ファームウェアのバージョン取得
            if (!felica.CheckFirmwareVersion())
            {
                return;
            }
            // 接続開始
            if (ConnectServer())
            {
                // Open requires a successful server connection. If ConnectServer returns false,
                // the buttons stay as they were.
                ChangeComponentState(Modes.Open);
            }
        }
        /// <summary>
        /// (切断ボタンを押した)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            // スレッドを停止する
            StopThread();
            // リーダー/ライタを閉じる
            felica.CloseReaderWriter();
            // サーバと切断する
            DisconnectServer();
            // 初期状態へ
            ChangeComponentState(Modes.Init);
        }
        /// <summary>
        /// (一回読取りボタンを押した)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonRead_Click(object sender, System.EventArgs e)
        {
            long id = 0;
            // Polls once on the UI thread and goes through the same DealId path as the worker.
            id = felica.Polling();
            DealId(id);
        }
        /// <summary>
        /// (連続読取り開始ボタンを押した)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonReadStart_Click(object sender, System.EventArgs e)
        {
            // The thread is started before the mode change, and in Read mode the start button is
            // disabled, so only one worker runs.
            StartThread();
            ChangeComponentState(Modes.Read);
        }
        /// <summary>
        /// (連続読取り停止ボタンを押した)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonReadStop_Click(object sender, System.EventArgs e)
        {
            StopThread();
            ChangeComponentState(Modes.Open);
        }
        /// <summary>
        /// (表示メッセージチェック)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxMessage_CheckedChanged(object sender, System.EventArgs e)
        {
            // Other code reads this flag through the MessageEnabled property.
            this.messageEnabled = checkBoxMessage.Checked;
        }
        /// <summary>
        /// (ソケットチェック)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxSocket_CheckedChanged(object sender, System.EventArgs e)
        {
            // The flag also gates SendId at send time. The address controls are enabled only when
            // sending is on.
            this.socketEnabled = checkBoxSocket.Checked;
            if (this.socketEnabled)
            {
                textBoxIp.Enabled = true;
                numericUpDownPort.Enabled = true;
                numericUpDownClient.Enabled = true;
            }
            else
            {
                textBoxIp.Enabled = false;
                numericUpDownPort.Enabled = false;
                numericUpDownClient.Enabled = false;
            }
        }
        /// <summary>
        /// (IPアドレス変更)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxIp_Leave(object sender, System.EventArgs e)
        {
            if (this.client == null)
            {
                return;
            }
            try
            {
                // IPアドレス取得
                string ip = this.client.serverIp + "";
                this.client.serverIp = IPAddress.Parse(textBoxIp.Text);
                if (this.client.serverIp.ToString() != ip)
                {
                    // 変更された時に表示
                    Util.PrintMessage(true, "IP: {0}", this.client.serverIp.ToString());
                }
            }catch(Exception ex)
            {
                // Text that is not an address clears the client's address instead of keeping the
                // old one. Example: typing "abc" makes IPAddress.Parse throw, and serverIp becomes
                // null.
                this.client.serverIp = null;
                Util.PrintMessage(true, ex.ToString());
            }
        }
        /// <summary>
        /// (ポート変更)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numericUpDownPort_Leave(object sender, System.EventArgs e)
        {
            // client is only null before InitClient runs in the constructor, and that window
            // covers events raised during InitializeComponent.
            if (this.client == null)
            {
                return;
            }
            // Reading Value first commits the typed text, kept within the control's range, and
            // ValueChanged takes it; text that is empty or no number leaves the value as it was.
            decimal value = numericUpDownPort.Value;
            // The earlier port is kept so that a message is printed only when the value really
            // changes.
            int port = this.client.serverPort;
            this.client.serverPort = (int)value;
            if (this.client.serverPort != port)
            {
                // 変更された時に表示
                Util.PrintMessage(true, "Port: {0}", this.client.serverPort);
            }
        }
        /// <summary>
        /// (ポート変更)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numericUpDownPort_ValueChanged(object sender, System.EventArgs e)
        {
            if (this.client == null)
            {
                return;
            }
            // Repeats the Leave logic for spinner clicks and for assignments to Value, including
            // the one in LoadSettings.
            int port = this.client.serverPort;
            this.client.serverPort = (int)numericUpDownPort.Value;
            if (this.client.serverPort != port)
            {
                // 変更された時に表示
                Util.PrintMessage(true, "Port: {0}", this.client.serverPort);
            }
        }
        /// <summary>
        /// (クライアントID変更)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numericUpDownClient_Leave(object sender, System.EventArgs e)
        {
            if (this.client == null)
            {
                return;
            }
            // Reading Value commits the typed text, as in numericUpDownPort_Leave.
            decimal value = numericUpDownClient.Value;
            // The client ID control's range of 1 to 1000 bounds the cast.
            int id = this.client.id;
            this.client.id = (int)value;
            if (this.client.id != id)
            {
                // 変更された時に表示
                Util.PrintMessage(true, "ClientID: {0}", this.client.id);
            }
        }
        /// <summary>
        /// (クライアントID変更)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numericUpDownClient_ValueChanged(object sender, System.EventArgs e)
        {
            if (this.client == null)
            {
                return;
            }
            // Triggered too when LoadSettings assigns the control's Value, which updates the
            // client before LoadSettings sets it again.
            int id = this.client.id;
            this.client.id = (int)numericUpDownClient.Value;
            if (this.client.id != id)
            {
                // 変更された時に表示
                Util.PrintMessage(true, "ClientID: {0}", this.client.id);
            }
        }
        /// <summary>
        /// (読取/送信間隔変更)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numericUpDownInterval_Leave(object sender, System.EventArgs e)
        {
            int rxIntervalTime = this.rxIntervalTime;
            this.rxIntervalTime = int.Parse(numericUpDownInterval.Text);
            if (this.rxIntervalTime != rxIntervalTime)
            {
                // 変更された時に表示
                Util.PrintMessage(true, "Interval(msec): {0}", this.rxIntervalTime);
            }
        }
        /// <summary>
        /// (読取/送信間隔変更)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numericUpDownInterval_ValueChanged(object sender, System.EventArgs e)
        {
            // Unlike the port and client ID handlers, there is no client check, because the
            // interval lives in this form and the worker thread reads it.
            int rxIntervalTime = this.rxIntervalTime;
            this.rxIntervalTime = (int)numericUpDownInterval.Value;
            if (this.rxIntervalTime != rxIntervalTime)
            {
                // 変更された時に表示
                Util.PrintMessage(true, "Interval(msec): {0}", this.rxIntervalTime);
            }
        }
        /// <summary>
        /// (設定ファイルへ書き込み)
        /// </summary>
        private void SaveSettings()
        {
            StreamWriter writer = null;
            try
            {
                // The second argument false overwrites the file instead of appending to it.
                writer = new StreamWriter(settingFileName, false);
                writer.WriteLine("#Setting: IntervalTime, MessageEnabled, SocketEnabled, ServerIP, ServerPort, ClientID");
                writer.Write("{0},{1},{2},", this.rxIntervalTime, this.messageEnabled, this.socketEnabled);
                if (this.client != null)
                {
                    // A null server address is written as an empty field, which keeps the line at
                    // six fields.
                    writer.Write("{0},{1},", this.client.serverIp == null ? "" : this.client.serverIp.ToString(), this.client.serverPort);
                    writer.WriteLine("{0}", this.client.id);
                }
                else
                {
                    // Without a client, the last three fields are left empty.
                    writer.Write(",,");
                    writer.WriteLine("");
                }
            }
            catch (IOException e)
            {
                // Only I/O failures are caught, and they are reported through Util.
                Util.PrintMessage(e.ToString());
            }
            finally
            {
                if (writer != null)
                {
                    // Close runs in finally, so the file handle is released even after a failed
                    // write.
                    writer.Close();
                    writer = null;
                }
            }
        }
        /// <summary>
        /// (設定ファイルから読み込み)
        /// </summary>
        private void LoadSettings()
        {
            StreamReader reader = null;
            try
            {
                // ファイルがあるか
                if (!File.Exists(settingFileName))
                {
                    return;
                }
                reader = new StreamReader(settingFileName);
                string line;
                string[] settings;
                while (true)
                {
                    line = reader.ReadLine();
                    if (line == null)
                    {
                        // End of file before any usable line also keeps the defaults.
                        return;
                    }
                    // 行が # で始まる時はコメント
                    if (line.StartsWith("#"))
                    {
                        continue;
                    }
                    // 設定を ,で分割
                    settings = line.Split(",".ToCharArray());
                    // 読める行か
                    if (settings.Length >= 6)
                    {
                        // The first non-comment line with at least six comma-separated fields is
                        // used. Any extra fields are ignored.
                        break;
                    }
                }
                // ID読取り時間を設定
                this.rxIntervalTime = int.Parse(settings[0]);
                // メッセージ有効/無効を設定
                this.messageEnabled = bool.Parse(settings[1]);
                // ソケット通信有効/無効を設定
                this.socketEnabled = bool.Parse(settings[2]);
                // サーバIPを設定
                this.textBoxIp.Text = settings[3];
                // サーバポート番号を設定
                this.numericUpDownPort.Value = int.Parse(settings[4]);
                // クライアントIDを設定
                this.numericUpDownClient.Value = int.Parse(settings[5]);
                // Assigning the control values above has already updated the client through the
                // ValueChanged handlers. These lines set the client directly again and also take
                // the IP, which has no ValueChanged handler.
                if (client != null)
                {
                    client.id = (int)numericUpDownClient.Value;
                    try
                    {
                        // An IP that does not parse, such as the empty field written for a null
                        // address, leaves the address InitClient set.
                        client.serverIp = IPAddress.Parse(textBoxIp.Text);
                    }catch(Exception)
                    {
                    }
                    client.serverPort = (int)numericUpDownPort.Value;
                }
                // The fields were assigned before the controls, so these assignments find equal
                // values and the handlers print no change. checkBoxSocket raises CheckedChanged,
                // and so toggles the address controls, only if the loaded value differs from its
                // current state.
                numericUpDownInterval.Value = this.rxIntervalTime;
                checkBoxMessage.Checked = this.messageEnabled;
                checkBoxSocket.Checked = this.socketEnabled;
            }
            catch (IOException e)
            {
                Util.PrintMessage(e.ToString());
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }
        }
        /// <summary>
        /// (クライアントソケットを初期化)
        /// </summary>
        private void InitClient()
        {
            IPAddress ip = null;
            int port = 0;

            // IP
            try
            {
                // A bad designer address leaves ip null, and the client is still created with it.
                ip = IPAddress.Parse(textBoxIp.Text);
            }catch(Exception e)
            {
                Util.PrintMessage(true, e.Message);
            }
            // ポート
            port = (int)numericUpDownPort.Value;

            // Always creates a client, so after this line client is non-null for the life of the
            // form.
            client = new Client(this, (int)numericUpDownClient.Value, ip, port);
        }
        /// <summary>
        /// (サーバに接続)
        /// </summary>
        public bool ConnectServer()
        {
            if (client == null)
            {
                return false;
            }
            // Connect is called whether or not the socket checkbox is ticked.
            bool ret = client.Connect();
            if (ret)
            {
                Util.PrintMessage(true, "サーバに接続しました.");
                // Reached only after a successful Connect.
                Util.PrintMessage("IP:{0}, Port:{1}", client.serverIp.ToString(), client.serverPort);
                return true;
            }
            else
            {
                Util.PrintMessage(true, "サーバの接続に失敗しました.");
                // serverIp is passed as the object, not through ToString(), because it may be null
                // after a bad address.
                Util.PrintMessage(false, "IP:{0}, Port:{1}", client.serverIp, client.serverPort);
                return false;
            }
        }
        /// <summary>
        /// (サーバに切断)
        /// </summary>
        public bool DisconnectServer()
        {
            if (client == null)
            {
                return false;
            }
            // Also switches the mode to Init. InitFelica, buttonClose_Click and Dispose all reach
            // this line whenever a client exists.
            client.Disconnect();
            ChangeComponentState(Modes.Init);
            Util.PrintMessage(true, "サーバから切断しました.");
            return true;
        }
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
		[STAThread]
		static void Main() 
		{
			// Windows Forms needs the STA thread set by the attribute, and Run returns when the
			// form closes.
			Application.Run(new MainForm());
		}

        #region Windows フォーム デザイナで生成されたコード 
        private void InitializeComponent()
        {
            this.buttonInit = new System.Windows.Forms.Button();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonRead = new System.Windows.Forms.Button();
            this.buttonReadStart = new System.Windows.Forms.Button();
            this.buttonReadStop = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageOption = new System.Windows.Forms.TabPage();
            this.groupBoxNet = new System.Windows.Forms.GroupBox();
            this.numericUpDownClient = new System.Windows.Forms.NumericUpDown();
            this.labelClient = new System.Windows.Forms.Label();
            this.numericUpDownPort = new System.Windows.Forms.NumericUpDown();
            this.labelPort = new System.Windows.Forms.Label();
            this.labelIp = new System.Windows.Forms.Label();
            this.textBoxIp = new System.Windows.Forms.TextBox();
            this.checkBoxSocket = new System.Windows.Forms.CheckBox();
            this.tabPageDebug = new System.Windows.Forms.TabPage();
            this.checkBoxMessage = new System.Windows.Forms.CheckBox();
            this.textBoxMessage = new System.Windows.Forms.TextBox();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.groupBoxCommand = new System.Windows.Forms.GroupBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.labelInterval = new System.Windows.Forms.Label();
            this.numericUpDownInterval = new System.Windows.Forms.NumericUpDown();
            this.textBoxId = new System.Windows.Forms.TextBox();
            this.groupBoxId = new System.Windows.Forms.GroupBox();
            this.tabControl.SuspendLayout();
            this.tabPageOption.SuspendLayout();
            this.groupBoxNet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownClient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).BeginInit();
            this.tabPageDebug.SuspendLayout();
            this.groupBoxCommand.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInterval)).BeginInit();
            this.groupBoxId.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonInit
            // 
            this.buttonInit.Location = new System.Drawing.Point(192, 24);
            this.buttonInit.Name = "buttonInit";
            this.buttonInit.Size = new System.Drawing.Size(88, 23);
            this.buttonInit.TabIndex = 3;
            this.buttonInit.Text = "リセット";
            this.buttonInit.Click += new System.EventHandler(this.buttonInit_Click);
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point(8, 24);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.TabIndex = 1;
            this.buttonOpen.Text = "接続";
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Enabled = false;
            this.buttonClose.Location = new System.Drawing.Point(104, 24);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.TabIndex = 2;
            this.buttonClose.Text = "切断";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonRead
            // 
            this.buttonRead.Enabled = false;
            this.buttonRead.Location = new System.Drawing.Point(8, 56);
            this.buttonRead.Name = "buttonRead";
            this.buttonRead.TabIndex = 5;
            this.buttonRead.Text = "一回読取";
            this.buttonRead.Click += new System.EventHandler(this.buttonRead_Click);
            // 
            // buttonReadStart
            // 
            this.buttonReadStart.Enabled = false;
            this.buttonReadStart.Location = new System.Drawing.Point(96, 56);
            this.buttonReadStart.Name = "buttonReadStart";
            this.buttonReadStart.Size = new System.Drawing.Size(88, 23);
            this.buttonReadStart.TabIndex = 6;
            this.buttonReadStart.Text = "連続読取開始";
            this.buttonReadStart.Click += new System.EventHandler(this.buttonReadStart_Click);
            // 
            // buttonReadStop
            // 
            this.buttonReadStop.Enabled = false;
            this.buttonReadStop.Location = new System.Drawing.Point(192, 56);
            this.buttonReadStop.Name = "buttonReadStop";
            this.buttonReadStop.Size = new System.Drawing.Size(88, 23);
            this.buttonReadStop.TabIndex = 7;
            this.buttonReadStop.Text = "連続読取停止";
            this.buttonReadStop.Click += new System.EventHandler(this.buttonReadStop_Click);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageOption);
            this.tabControl.Controls.Add(this.tabPageDebug);
            this.tabControl.Location = new System.Drawing.Point(0, 144);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(304, 160);
            this.tabControl.TabIndex = 8;
            // 
            // tabPageOption
            // 
            this.tabPageOption.Controls.Add(this.labelInterval);
            this.tabPageOption.Controls.Add(this.numericUpDownInterval);
            this.tabPageOption.Controls.Add(this.groupBoxNet);
            this.tabPageOption.Location = new System.Drawing.Point(4, 21);
            this.tabPageOption.Name = "tabPageOption";
            this.tabPageOption.Size = new System.Drawing.Size(296, 135);
            this.tabPageOption.TabIndex = 1;
            this.tabPageOption.Text = "設定";
            // 
            // groupBoxNet
            // 
            this.groupBoxNet.Controls.Add(this.numericUpDownClient);
            this.groupBoxNet.Controls.Add(this.labelClient);
            this.groupBoxNet.Controls.Add(this.numericUpDownPort);
            this.groupBoxNet.Controls.Add(this.labelPort);
            this.groupBoxNet.Controls.Add(this.labelIp);
            this.groupBoxNet.Controls.Add(this.textBoxIp);
            this.groupBoxNet.Controls.Add(this.checkBoxSocket);
            this.groupBoxNet.Location = new System.Drawing.Point(8, 40);
            this.groupBoxNet.Name = "groupBoxNet";
            this.groupBoxNet.Size = new System.Drawing.Size(288, 88);
            this.groupBoxNet.TabIndex = 17;
            this.groupBoxNet.TabStop = false;
            this.groupBoxNet.Text = "ネットワーク設定";
            // 
            // numericUpDownClient
            // 
            this.numericUpDownClient.Location = new System.Drawing.Point(112, 64);
            this.numericUpDownClient.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownClient.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownClient.Name = "numericUpDownClient";
            this.numericUpDownClient.Size = new System.Drawing.Size(56, 19);
            this.numericUpDownClient.TabIndex = 18;
            this.numericUpDownClient.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownClient.ValueChanged += new System.EventHandler(this.numericUpDownClient_ValueChanged);
            this.numericUpDownClient.Leave += new System.EventHandler(this.numericUpDownClient_Leave);
            // 
            // labelClient
            // 
            this.labelClient.Location = new System.Drawing.Point(32, 64);
            this.labelClient.Name = "labelClient";
            this.labelClient.Size = new System.Drawing.Size(72, 16);
            this.labelClient.TabIndex = 17;
            this.labelClient.Text = "クライアントID:";
            // 
            // numericUpDownPort
            // 
            this.numericUpDownPort.Location = new System.Drawing.Point(216, 40);
            this.numericUpDownPort.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numericUpDownPort.Name = "numericUpDownPort";
            this.numericUpDownPort.Size = new System.Drawing.Size(56, 19);
            this.numericUpDownPort.TabIndex = 16;
            this.numericUpDownPort.Value = new decimal(new int[] {
            4321,
            0,
            0,
            0});
            this.numericUpDownPort.ValueChanged += new System.EventHandler(this.numericUpDownPort_ValueChanged);
            this.numericUpDownPort.Leave += new System.EventHandler(this.numericUpDownPort_Leave);
            // 
            // labelPort
            // 
            this.labelPort.Location = new System.Drawing.Point(176, 40);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(40, 16);
            this.labelPort.TabIndex = 15;
            this.labelPort.Text = "ポート:";
            // 
            // labelIp
            // 
            this.labelIp.Location = new System.Drawing.Point(32, 40);
            this.labelIp.Name = "labelIp";
            this.labelIp.Size = new System.Drawing.Size(48, 16);
            this.labelIp.TabIndex = 14;
            this.labelIp.Text = "サーバIP:";
            // 
            // textBoxIp
            // 
            this.textBoxIp.Location = new System.Drawing.Point(88, 40);
            this.textBoxIp.Name = "textBoxIp";
            this.textBoxIp.Size = new System.Drawing.Size(80, 19);
            this.textBoxIp.TabIndex = 13;
            this.textBoxIp.Text = "127.0.0.1";
            this.textBoxIp.Leave += new System.EventHandler(this.textBoxIp_Leave);
            // 
            // checkBoxSocket
            // 
            this.checkBoxSocket.Checked = true;
            this.checkBoxSocket.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSocket.Location = new System.Drawing.Point(8, 16);
            this.checkBoxSocket.Name = "checkBoxSocket";
            this.checkBoxSocket.Size = new System.Drawing.Size(128, 24);
            this.checkBoxSocket.TabIndex = 12;
            this.checkBoxSocket.Text = "IDをソケットで送る";
            this.checkBoxSocket.CheckedChanged += new System.EventHandler(this.checkBoxSocket_CheckedChanged);
            // 
            // tabPageDebug
            // 
            this.tabPageDebug.Controls.Add(this.checkBoxMessage);
            this.tabPageDebug.Controls.Add(this.textBoxMessage);
            this.tabPageDebug.Location = new System.Drawing.Point(4, 21);
            this.tabPageDebug.Name = "tabPageDebug";
            this.tabPageDebug.Size = new System.Drawing.Size(296, 135);
            this.tabPageDebug.TabIndex = 2;
            this.tabPageDebug.Text = "デバッグ";
            // 
            // checkBoxMessage
            // 
            this.checkBoxMessage.Checked = true;
            this.checkBoxMessage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxMessage.Location = new System.Drawing.Point(24, 8);
            this.checkBoxMessage.Name = "checkBoxMessage";
            this.checkBoxMessage.Size = new System.Drawing.Size(136, 24);
            this.checkBoxMessage.TabIndex = 3;
            this.checkBoxMessage.Text = "メッセージを表示する";
            this.checkBoxMessage.CheckedChanged += new System.EventHandler(this.checkBoxMessage_CheckedChanged);
            // 
            // textBoxMessage
            // 
            this.textBoxMessage.Location = new System.Drawing.Point(8, 32);
            this.textBoxMessage.Multiline = true;
            this.textBoxMessage.Name = "textBoxMessage";
            this.textBoxMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxMessage.Size = new System.Drawing.Size(280, 96);
            this.textBoxMessage.TabIndex = 2;
            this.textBoxMessage.Text = "";
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 298);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(306, 22);
            this.statusBar.SizingGrip = false;
            this.statusBar.TabIndex = 14;
            // 
            // groupBoxCommand
            // 
            this.groupBoxCommand.Controls.Add(this.buttonOpen);
            this.groupBoxCommand.Controls.Add(this.buttonClose);
            this.groupBoxCommand.Controls.Add(this.buttonRead);
            this.groupBoxCommand.Controls.Add(this.buttonReadStart);
            this.groupBoxCommand.Controls.Add(this.buttonReadStop);
            this.groupBoxCommand.Controls.Add(this.buttonInit);
            this.groupBoxCommand.Location = new System.Drawing.Point(8, 0);
            this.groupBoxCommand.Name = "groupBoxCommand";
            this.groupBoxCommand.Size = new System.Drawing.Size(296, 88);
            this.groupBoxCommand.TabIndex = 1;
            this.groupBoxCommand.TabStop = false;
            this.groupBoxCommand.Text = "コマンド";
            // 
            // splitter1
            // 
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 298);
            this.splitter1.TabIndex = 15;
            this.splitter1.TabStop = false;
            // 
            // labelInterval
            // 
            this.labelInterval.Location = new System.Drawing.Point(8, 16);
            this.labelInterval.Name = "labelInterval";
            this.labelInterval.Size = new System.Drawing.Size(128, 16);
            this.labelInterval.TabIndex = 18;
            this.labelInterval.Text = "読取/送信間隔(msec):";
            // 
            // numericUpDownInterval
            // 
            this.numericUpDownInterval.Location = new System.Drawing.Point(144, 16);
            this.numericUpDownInterval.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numericUpDownInterval.Minimum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.numericUpDownInterval.Name = "numericUpDownInterval";
            this.numericUpDownInterval.Size = new System.Drawing.Size(64, 19);
            this.numericUpDownInterval.TabIndex = 19;
            this.numericUpDownInterval.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.numericUpDownInterval.ValueChanged += new System.EventHandler(this.numericUpDownInterval_ValueChanged);
            // 
            // textBoxId
            // 
            this.textBoxId.Location = new System.Drawing.Point(64, 16);
            this.textBoxId.Name = "textBoxId";
            this.textBoxId.Size = new System.Drawing.Size(120, 19);
            this.textBoxId.TabIndex = 10;
            this.textBoxId.Text = "";
            // 
            // groupBoxId
            // 
            this.groupBoxId.Controls.Add(this.textBoxId);
            this.groupBoxId.Location = new System.Drawing.Point(8, 96);
            this.groupBoxId.Name = "groupBoxId";
            this.groupBoxId.Size = new System.Drawing.Size(296, 48);
            this.groupBoxId.TabIndex = 16;
            this.groupBoxId.TabStop = false;
            this.groupBoxId.Text = "カードID";
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(306, 320);
            this.Controls.Add(this.groupBoxId);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.groupBoxCommand);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "FelicaToNet";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.tabControl.ResumeLayout(false);
            this.tabPageOption.ResumeLayout(false);
            this.groupBoxNet.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownClient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).EndInit();
            this.tabPageDebug.ResumeLayout(false);
            this.groupBoxCommand.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInterval)).EndInit();
            this.groupBoxId.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void MainForm_Load(object sender, EventArgs e)
        {

        }
    }
}
