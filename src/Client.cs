/*
 * Keeps one TCP connection to a server on behalf of a MainForm. Connect opens the socket, starts a
 * background thread running Run, marks the client open and sends an id line built by
 * FormatMessage. SendMessage appends the form's delimiter and writes the bytes. Run loops on
 * Receive, buffers text until the delimiter appears, and passes each complete line to GetCommand.
 * Disconnect, a zero-byte receive, a line starting with the disconnect command and every exit from
 * Run all call form.DisconnectServer, so that call can happen more than once for a single
 * connection.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text.RegularExpressions;

namespace FelicaTest
{
    public class Client
    {
        #region private member variables ...
        // コマンド ...
        const string CommandAck = "ACKN";
        const string CommandNg = "NACK";
        // 切断 ...
        const string CommandDisconnect = "DCON";

        /// <summary>
        /// Supplies the Delimiter used to frame both sent and received text, and is told through
        /// DisconnectServer when the connection ends.
        /// </summary>
        private MainForm form;
        /// <summary>
        /// A new receive thread is created on each successful Connect and is aborted by Disconnect.
        /// </summary>
        private Thread thread;                  // 受信用スレッド...
        private Socket socket;                  // ソケット ...
        // 受信バッファ用サイズ ...
        const int NetworkBuffSize = 1024;
        // Sleep Time ...
        const int SocketSleepTime = 100;

        #endregion

        #region public member variables ...

        /// <summary>
        /// Set once by the constructor and combined with serverPort into the endpoint in Connect.
        /// </summary>
        public IPAddress serverIp;              // サーバ IP アドレス ...
        public int serverPort;                  // トランスポートソケット ...

        /// <summary>
        /// Sent as the first comma-separated field of every FormatMessage line. Connect sends it
        /// paired with 0 to introduce this client.
        /// </summary>
        public int id;                          // id ...
        /// <summary>
        /// Set true only after a successful socket connect and thread start, and cleared at the
        /// start of Disconnect. Run never reads it.
        /// </summary>
        public bool isOpen = false;             // 接続状態 ...

        #endregion

        #region constructor(s) ...

        public Client( MainForm form, int id, IPAddress ip, int port )
        {
            this.form = form;
            this.id = id;
            this.serverIp = ip;
            this.serverPort = port;
        }

        #endregion

        #region public method(s) ...

        // サーバに接続 ...
        public bool Connect()
        {
            // Only IPv4 is used. A new socket replaces the field on every call, and a failed
            // attempt leaves the closed socket in it.
            socket = new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );
            try
            {
                IPEndPoint endpoint = new IPEndPoint( this.serverIp, this.serverPort );
                // On refusal or an unreachable host, Socket.Connect throws SocketException rather
                // than returning. The catch below turns that into a false result.
                socket.Connect( endpoint );

                if( socket.Connected )
                {
                    // 受信用スレッド起動 ...
                    thread = new Thread( new ThreadStart( Run ) );
                    // The thread starts before isOpen is set and before the id line is sent, so
                    // Run may already be blocked in Receive when the id goes out.
                    thread.Start();

                    // 接続状態変更 ...
                    isOpen = true;

                    // id送信 ...
                    string str = FormatMessage( id, 0 );
                    // For id 3 this sends "3,0," followed by the current time, then the delimiter.
                    SendMessage( str );
                    return true;
                }
            }
            catch( SocketException )
            {
                // サーバに接続できませんでした．
            }
            catch( Exception e )
            {
                Util.PrintMessage( e.ToString() );
            }

            // A refused or unreachable server only yields false here; other exceptions are printed
            // before returning false. Either way the socket that was not connected is closed.
            socket.Close();
            return false;
        }
        
        // サーバとの接続を切断. 
        public void Disconnect()
        {
            try
            {
                // Cleared first so the client reads as closed even if the send or close below
                // throws.
                isOpen = false;
                if( null != socket )
                {
                    // The disconnect command is sent before Close, while the socket can still
                    // carry it. SendMessage skips the send if the socket already reports itself
                    // disconnected.
                    SendMessage( CommandDisconnect );
                    socket.Close();
                }

                if( null != thread )
                {
                    // The abort raises ThreadAbortException inside Run, which Run catches. Run's
                    // finally block then calls form.DisconnectServer.
                    thread.Abort();
                }
            }
            catch( Exception e )
            {
                Util.PrintMessage( e.ToString() );
            }

        }

        // 送信形式に変更 ...
        public string FormatMessage( int clientId, long id )
        {
            string str = "";

            // FormatMessage(7, 42) gives "7,42," followed by DateTime.Now formatted with the
            // current culture. A culture whose date text contains commas would add more fields.
            str = string.Format( "{0},{1},{2}",clientId, id, System.DateTime.Now );

            return str;
        }

        // サーバにデータを送信
        public bool SendMessage( string message )
        {
            // Returns false without sending anything when the socket does not report itself as
            // connected.
            if (socket.Connected)
            {
                // Regex.Unescape turns escape sequences in form.Delimiter, such as a backslash
                // followed by n, into the characters they name. The actual terminator characters
                // then follow the message.
                byte[] buff = Util.ConvertStrToBytes( message + Regex.Unescape( form.Delimiter ) );

                // The array returned by ChopBytes replaces buff, and its length decides how many
                // bytes are sent.
                buff = Util.ChopBytes(buff);

                socket.Send(buff, 0, buff.Length, SocketFlags.None);

                Util.PrintMessage(true, "サーバに送信[{0}]", message);

                return true;
            }
            return false;
        }
        #endregion

        #region private method(s) ...

        // スレッド処理 応答受信 ...
        private void Run()
        {
            // Holds text received so far that does not yet end in a complete delimited line. It
            // carries over between loop passes.
            string strBuff = "";
            int socketStatus = 0;

            try
            {
                while (true)
                {
                    if (!socket.Connected)
                        break;

                    // A fresh array on every pass means bytes left over from an earlier, longer
                    // read never reach ChopBytes.
                    byte[] buff = new byte[NetworkBuffSize];

                    // Blocks until data arrives and returns the number of bytes read. A return of
                    // 0 means the peer has shut down its side.
                    socketStatus = socket.Receive(buff, 0, buff.Length, SocketFlags.None);
                    // 0 means the server has closed its side of the connection, which ends it as
                    // the disconnect command does.
                    if (0 == socketStatus)
                        form.DisconnectServer();
                    if (0 < socketStatus)
                    {
                        buff = Util.ChopBytes(buff);

                        // This continue, like the one after the delimiter check, skips the
                        // Thread.Sleep at the end of the loop.
                        if (null == buff)
                            continue;

                        strBuff += Util.ConvertBytesToStr(buff, buff.Length);

                        // Here form.Delimiter is used as a regex pattern, not unescaped as it is
                        // when sending. If no delimiter is present yet, the text stays in strBuff
                        // until more data arrives.
                        Match m = Regex.Match(strBuff, form.Delimiter);
                        if (!m.Success)
                            continue;

                        // 終端文字で分割 ...
                        string[] lines = Regex.Split(strBuff, form.Delimiter);

                        // With a delimiter of "#", the buffer "ACKN#xy" splits into "ACKN" and
                        // "xy". "ACKN" is handled and "xy" is kept for the next pass. The buffer
                        // "ACKN#xy#" splits into "ACKN", "xy" and "", so both lines are handled
                        // and the buffer is cleared.
                        for (int i = 0; i < lines.Length; ++i)
                        {
                            // 最後以外 ...
                            if (i < lines.Length - 1)
                            {
                                // Empty pieces, produced by adjacent delimiters or a leading
                                // delimiter, are skipped.
                                if ("" != lines[i])
                                {
                                    if (false == GetCommand(lines[i]))
                                    {
                                        Util.PrintMessage(true, "サーバから受信:{0}", lines[i]);
                                    }
                                }
                            }
                            else
                            {
                                // The last piece is a complete line only when the buffer ends with
                                // the delimiter. In that case Split makes it empty, so the empty
                                // check below usually skips it.
                                if (strBuff.EndsWith(form.Delimiter))
                                {
                                    if ("" != lines[i])
                                    {
                                        if (false == GetCommand(lines[i]))
                                        {
                                            Util.PrintMessage(true, "サーバから受信:{0}", lines[i]);
                                        }
                                    }
                                    // Everything received so far has been consumed, so nothing
                                    // carries over to the next pass.
                                    strBuff = "";
                                }
                                else
                                {
                                    // Keeps only the unterminated tail, so the next receive is
                                    // appended to it.
                                    strBuff = lines[i];
                                }
                            }
                        }
                    }
                    // スリーブしないと動かない
                    Thread.Sleep(SocketSleepTime);
                }
            }
            catch (SocketException)
            {
                // 切断(DCON受信するか, クライアントが落ちない限り, ずっと受信し続ける)
            }
            catch (System.Threading.ThreadAbortException)
            {
                // 切断
                //... Threadをabortしたときの例外
            }
            catch (Exception e)
            {
                // Any other exception, such as one thrown inside form.DisconnectServer, is
                // printed, and the thread still ends through finally.
                Util.PrintMessage(e.ToString());
            }
            finally
            {
                // Runs on every exit: a socket error, an abort, any other exception, or the break
                // when the socket no longer reports Connected.
                form.DisconnectServer();
            }
        }

        // ACKやNACKなどのコマンドを取得 ...
        private bool GetCommand( string line )
        {
            // This is a prefix match, so any line beginning with "DCON" ends the connection. Every
            // other line returns false and is printed by Run.
            if( line.StartsWith( CommandDisconnect ) )
            {
                form.DisconnectServer();
                return true;
            }
            return false;
        }
        #endregion
    }
}
