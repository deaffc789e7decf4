/*
 * Wraps the native felica_for_vb library through P/Invoke so the form can run a reader session.
 * InitLibrary starts the library, OpenReaderWriterAuto opens the reader, Polling reads a card's
 * IDm as an Int64, and GetSystemCode passes that value back to list the card's system codes.
 * DisposeLibrary closes the reader before releasing the library. Each wrapper reports its outcome
 * through Util.PrintMessage and returns a bool or a marker value instead of throwing. Native
 * functions that fill buffers get pointers to managed arrays pinned with fixed, so each array must
 * be at least as large as what the library writes into it.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;



namespace FelicaTest
{
    public class Felica
    {
        /// <summary>
        /// Used only by Polling, to compare the polled IDm with the form's current id.
        /// </summary>
        MainForm form;

        #region DLL　Import

        /// <summary>
        /// Without a MarshalAs attribute, each bool return is marshalled as a 4-byte Win32 BOOL.
        /// SetLastError asks the marshaller to keep the native last-error code after each call.
        /// </summary>
        [DllImport("felica_for_vb", SetLastError=true)]
        private static extern bool initialize_library();

        [DllImport("felica_for_vb", SetLastError = true)]
        private static extern bool dispose_library();

        /// <summary>
        /// The pointer parameters make these declarations unsafe, so callers must pin their arrays
        /// and the project must allow unsafe code.
        /// </summary>
        [DllImport("felica_for_vb", SetLastError = true)]
        private static extern unsafe bool get_version_information(byte* version_information);

        [DllImport("felica_for_vb", SetLastError = true)]
        private static extern bool get_version_number(ref UInt64 version_number);

        [DllImport("felica_for_vb", SetLastError = true)]
        private static extern unsafe bool get_copyright_information(byte* copyright_information);

        [DllImport("felica_for_vb", SetLastError = true)]
        private static extern bool open_reader_writer_auto();

        /// <summary>
        /// Fills open_flag separately from the call's own success result. OpenReaderWriterAuto
        /// requires both to be true.
        /// </summary>
        [DllImport("felica_for_vb", SetLastError=true)]
        private static extern bool reader_writer_is_open(ref bool open_flag);

        [DllImport("felica_for_vb", SetLastError=true)]
        private static extern bool close_reader_writer();

        [DllImport("felica_for_vb", SetLastError = true)]
        private static extern bool get_last_error_types(ref int error_type, ref int rw_error_type);

        [DllImport("felica_for_vb", SetLastError = true)]
        private static extern bool rw_set_plugins_home_directory(string plugins_home_directory);

        [DllImport("felica_for_vb", SetLastError = true)]
        private static extern bool rw_initialize_plugins();

        [DllImport("felica_for_vb", SetLastError = true)]
        private static extern unsafe bool rw_get_active_plugin_list(byte* active_plugin_list);

        /// <summary>
        /// Fills number_of_cards and writes IDm and PMm bytes through card_idm and card_pmm.
        /// Polling passes 8-byte arrays for each.
        /// </summary>
        [DllImport("felica_for_vb", SetLastError = true)]
        private static extern unsafe bool rw_polling(byte* system_code,
                                               byte time_slot,
                                               ref byte number_of_cards,
                                               byte* card_idm,
                                               byte* card_pmm);

        [DllImport("felica_for_vb", SetLastError = true)]
        private static extern unsafe bool rw_get_last_card_information(byte card_index,
                                                                byte* card_idm,
                                                                byte* card_pmm);

        /// <summary>
        /// The IDm goes in through card_idm. The count and a list of 2-byte codes come back.
        /// </summary>
        [DllImport("felica_for_vb", SetLastError = true)]
        private static extern unsafe bool rw_request_system_code(byte* card_idm,
                                                          ref byte number_of_system_codes,
                                                          byte* system_code_list);
 
        [DllImport("felica_for_vb", SetLastError = true)]
        private static extern unsafe bool rw_check_firmware_version(byte module_number, byte* module_version);


        #endregion

        /// <summary>
        /// The form is needed only for GetCurrentId during polling.
        /// </summary>
        public Felica( MainForm form )
        {
            this.form = form;
        }

        #region Public Method(s) ...
        /// <summary>
        /// Passes the library's two last-error values straight back through the ref arguments
        /// without printing anything.
        /// </summary>
        public bool GetLastErrorTypes(ref int error_type, ref int rw_error_type)
        {
            bool result = get_last_error_types(ref error_type, ref rw_error_type);

            return result;
        }

        // Felicaライブラリの初期化 ...
        public bool InitLibrary()
        {
            bool returnValue = false;

            // On failure the message is printed and Util.PrintError is called, and false is
            // returned.
            returnValue = initialize_library();

            if (false == returnValue)
            {
                Util.PrintMessage( "Error: ライブラリの初期化に失敗しました．" );
                Util.PrintError();
                return false;
            }

            Util.PrintMessage("ライブラリを初期化しました．");
            return true;


        }

        // ライブラリの解放 ...
        public bool DisposeLibrary()
        {
            // Close is attempted even when no reader is open, and its result is ignored. The
            // method returns only whether dispose_library succeeded.
            bool returnValue = false;

            // pasoriを閉じる ...
            close_reader_writer();

            // ライブラリの解放 ...
            returnValue = dispose_library();

            return returnValue;
        }

        // ライブラリバージョン取得 ...
        public unsafe bool GetLibraryVersion()
        {
            // A pointer to the first element of a 40-byte pinned array is passed. Any NUL padding
            // after the text is trimmed before printing.
            bool returnValue = false;

            // バージョン番号を格納する変数の宣言 ...
            byte[] byteList = new byte[40];

            // read/write関数を使うためポインタ指示 ...
            fixed (byte* p1 = &byteList[0])
            {
                // バージョン番号を取得 ...
                returnValue = get_version_information(p1);
            }

            // 取得失敗 ...
            if (false == returnValue)
            {
                Util.PrintMessage( "Error: Version番号の取得に失敗しました．");
                Util.PrintError();
                return false;
            }

            // 取得成功 ...
            Util.PrintMessage("Version: {0}", Util.ConvertBytesToStr(byteList, byteList.Length).TrimEnd('\0') );
            return true;

        }

        // 著作権情報取得 ...
        public unsafe bool GetCopyrightInfo()
        {
            // 戻り値格納変数 ...
            bool returnValue = false;

            // 著作権情報情報格納配列 ...
            byte[] byteList = new byte[40];

            // Same 40-byte pattern as the version call. Unlike the other failure paths, this one
            // does not call Util.PrintError.
            fixed (byte* p1 = &byteList[0])
            {
                // 著作権情報の取得 ...
                returnValue = get_copyright_information(p1);
            }

            // 取得失敗 ...
            if (false == returnValue)
            {
                Util.PrintMessage( "Error: 著作権情報の取得に失敗しました．");
                return false;
            }

            // 取得成功 ...
            Util.PrintMessage("Copyright: {0}", Util.ConvertBytesToStr(byteList, byteList.Length).TrimEnd('\0'));
            return true;
        }

        // 有効なプラグインリストを取得する ...
        public unsafe bool GetActivePluginList()
        {
            // 戻り値格納用 ...
            bool returnValue;  

            // Read only to be printed. If the variable is unset, the concatenation prints "Plugin
            // Path: " with nothing after it.
            string pluginPath = Environment.GetEnvironmentVariable( "FELICA_PLUGINS" );

            // 情報格納配列 ...
            byte[] byteList = new byte[2048];

            // read/write関数を使うためポインタ指示 ...
            fixed (byte* p1 = &byteList[0])
            {
                // プラグインリスト取得 ...
                returnValue = rw_get_active_plugin_list(p1);
            }

            // 失敗 ...
            if (false == returnValue)
            {
                Util.PrintMessage("プラグインリスト取得に失敗しました．");
                Util.PrintError();
                return false;
            }

            // 成功 ...
            Util.PrintMessage("Plugin Path: " + pluginPath);
            Util.PrintMessage(Util.ConvertBytesToStr(byteList, byteList.Length).TrimEnd('\0'));
            return true;
        }


        // FeliCaリーダライタのFirmware Versionを取得 ...
        public unsafe bool CheckFirmwareVersion()
        {
            // 戻り値格納用 ...
            bool returnValue = false;
            // バージョンを取得するモジュールの番号 ...
            const byte moduleNumber = 126;

            // 取得した値の格納先 ...
            byte[] byteList = new byte[2];

            // The two bytes come back low part first. Bytes {16, 2} print as "FirmWare Version:
            // 2.16", in decimal.
            fixed (byte* p1 = &byteList[0])
            {
                // The module number is passed by value. Only the 2-byte result buffer is written
                // through the pointer.
                returnValue = rw_check_firmware_version(moduleNumber, p1);
            }

            // 失敗 ...
            if (false == returnValue)
            {
                // 取得失敗
                Util.PrintMessage("ファームウェアバージョンの取得に失敗しました");
                Util.PrintError();
                return false;
            }

            // 成功 ...
            Util.PrintMessage( true,
                "FirmWare Version: {0}.{1}",byteList[1],byteList[0]);
            return true;
        }


        // FeliCaリーダ・ライタを接続 ...
        public bool OpenReaderWriterAuto()
        {
            // 戻り値格納用 ...
            bool result = false;

            // 接続状態格納用 ...
            bool state = false;
            
            // 自動で取ってくる ...
            result = open_reader_writer_auto();

            // 接続状態取得 ...
            result = reader_writer_is_open(ref state);

            // 接続できなかった場合 ...
            if (false == result || false == state)
            {
                Util.PrintMessage( true, "Pasoriを開けませんでした．");
                Util.PrintError();
                return false;
            }

            // 接続でいた場合 ...
            Util.PrintMessage( true, "Pasoriと接続しました.");
            return true;

        }

        // FeliCaリーダ・ライタのクローズ ...
        public bool CloseReaderWriter()
        {
            // 戻り値格納用 ...
            bool result = false;

            // FeliCa リーダ・ライタのクローズ ...
            result = close_reader_writer();

            // 失敗 ...
            if ( false == result )
            {
                Util.PrintMessage( true, "Pasoriとの接続を閉じられませんでした" );
                Util.PrintError();
                return false;
            }

            // 成功 ...
            Util.PrintMessage( true, "Pasoriとの接続を閉じました" );
            return true;
        }

        // ポーリング ...
        public unsafe Int64 Polling()
        {
            // 戻り値格納変数の宣言 ...
            bool result = false;

            // ポーリングで指定するシステムコード ...
            byte[] pollingSystemCode = new byte[2] { 0xFF, 0xFF };

            // ポーリングで指定するタイムスロット ...
            const byte pollingTimeSlot = 0x01;

            // 接続しているカード枚数を格納する変数の宣言 ...
            byte numberOfCards = 0;

            // ポーリングで取得したカードのIDm, PMmの格納先 ...
            byte[] cardIdByte = new byte[0x08];
            // Both arrays are 8 bytes, so each fills one Int64 through BitConverter.
            byte[] cardPmByte = new byte[0x08];

            // read/write関数を使うためポインタ指示 ...
            fixed (byte* p1 = &pollingSystemCode[0], p2 = &cardIdByte[0], p3 = &cardPmByte[0])
            {
                // ポーリング情報取得 ...
                result = rw_polling(p1,
                                    pollingTimeSlot,
                                    ref numberOfCards,
                                    p2,
                                    p3);
            }


            // 失敗 ...
            if (false == result)
            {
                // -1 marks failure. No card details are printed on this path.
                Util.PrintError();
                return -1;
            }

            // 成功 ...

            if (form.GetCurrentId() == BitConverter.ToInt64(cardIdByte,0))
                return 0;

            Util.PrintMessage(true,
                "CardId: {0}", BitConverter.ToInt64(cardIdByte, 0));

            Util.PrintMessage(
                "CardPm: {0}", BitConverter.ToInt64(cardPmByte, 0));

            Util.PrintMessage(
                "カード枚数: {0}", numberOfCards);

            // The same value is printed and returned. GetSystemCode converts it back with
            // BitConverter.GetBytes, which restores the original byte order on the same machine.
            return BitConverter.ToInt64(cardIdByte, 0);
        }

        // システムコード取得 ...
        public unsafe byte[] GetSystemCode(Int64 id)
        {
            // 戻り値格納用 ...
            bool result;

            // システムコードの数 ...
            byte numberOfSystemCodes = 0x00;

            // システムコードを格納する変数の宣言 ...
            byte[] systemCode = new byte[0x100];

            // Round-trips the Int64 from Polling back into the 8 IDm bytes the native call
            // expects.
            byte[] cardId = BitConverter.GetBytes(id);
            // read/write関数を使うためポインタ指示 ...
            fixed (byte* p1 = &cardId[0], p2 = &systemCode[0])
            {
                // システムコード取得 ...
                result = rw_request_system_code(p1, ref numberOfSystemCodes, p2);
            }

            // 失敗 ...
            if (false == result)
            {
                // 取得失敗
                Util.PrintMessage("データの受信に失敗しました");
                Util.PrintError();
                // Failure returns a one-byte array holding 0 rather than null, so callers can
                // always index element 0.
                return new byte[1]{0};
            }

            // 成功 ...

            // Hex String型でシステムコードを取得
            // 2はシステムコード1つあたりのバイト数
            string temp = BitConverter.ToString(systemCode, 0, numberOfSystemCodes * 2);

            Util.PrintMessage("System Codes: {0}({1})", temp, numberOfSystemCodes);

            // The returned array comes from converting those bytes to a string and back with Util.
            // Its contents therefore depend on that conversion and need not match the raw code
            // bytes.
            temp = Util.ConvertBytesToStr(systemCode, numberOfSystemCodes * 2);

            byte[] sys = Util.ConvertStrToBytes(temp);
            return sys;
        }

        #endregion
    }
}
