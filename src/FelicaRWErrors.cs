/*
 * Turns the numeric reader/writer error codes from the FeliCa control library into fixed Japanese
 * messages for display. The named constants and the case labels of GetFelicaRwErrorMessage
 * together form one table that ties each number to its text. The lookup holds no state, so calls
 * can come in any order. A caller passes in the code it got from the library and shows the string
 * that comes back. The reader tests match some of these texts word for word, so changing a message
 * can break them.
 */
namespace FelicaTest
{
/// <summary>
/// Reader/writer error codes, the second value returned by the library's get_last_error_types,
/// with Japanese messages for display.
/// </summary>
internal class FelicaRWErrors
{
        // FeliCa リーダ・ライタ制御ライブラリのエラー ...
	internal const int	RW_ERROR_NOT_OCCURRED	= 100;
	/// <summary>
	/// The constant just above, RW_ERROR_NOT_OCCURRED (100), is the no-error value. From there the
	/// codes run with no gaps up to RW_READER_WRITER_VERSION_UNSUPPORTED (189), one number per
	/// constant. A value below 100 or above 189 therefore has no name in this class.
	/// </summary>
	internal const int	RW_UNKNOWN_ERROR	= 101;
	internal const int	RW_ILLEGAL_ARGUMENT	= 102;
	internal const int	RW_MEMORY_ALLOCATION_ERROR	= 103;
	internal const int	RW_THREAD_CREATION_ERROR	= 104;
	/// <summary>
	/// Going by their messages, this code and the next one are a pair: the library has not been
	/// initialised yet, or it has already been initialised.
	/// </summary>
	internal const int	RW_LIBRARY_NOT_INITIALIZED	= 105;
	internal const int	RW_LIBRARY_ALREADY_INITIALIZED	= 106;
	/// <summary>
	/// Files, directories and ports each use the same five codes in the same order: invalid name,
	/// not found, open failure, not opened, already opened. That gives files 107 to 111,
	/// directories 112 to 116 and ports 117 to 121, so each step sits at the same offset in every
	/// group.
	/// </summary>
	internal const int	RW_INVALID_FILE_NAME	= 107;
	internal const int	RW_FILE_NOT_FOUND	= 108;
	internal const int	RW_FILE_OPEN_ERROR	= 109;
	internal const int	RW_FILE_NOT_OPENED	= 110;
	internal const int	RW_FILE_ALREADY_OPENED	= 111;
	internal const int	RW_INVALID_DIRECTORY_NAME	= 112;
	internal const int	RW_DIRECTORY_NOT_FOUND	= 113;
	internal const int	RW_DIRECTORY_OPEN_ERROR	= 114;
	internal const int	RW_DIRECTORY_NOT_OPENED	= 115;
	internal const int	RW_DIRECTORY_ALREADY_OPENED	= 116;
	internal const int	RW_INVALID_COMMUNICATIONS_PORT_NAME	= 117;
	/// <summary>
	/// Code 118 is the one the reader tests expect when the window connects with no reader present.
	/// Its message is checked after an "RW: " prefix.
	/// </summary>
	internal const int	RW_COMMUNICATIONS_PORT_NOT_FOUND	= 118;
	internal const int	RW_COMMUNICATIONS_PORT_OPEN_ERROR	= 119;
	internal const int	RW_COMMUNICATIONS_PORT_NOT_OPENED	= 120;
	internal const int	RW_COMMUNICATIONS_PORT_ALREADY_OPENED	= 121;
	/// <summary>
	/// Codes 122 and 123 report bad timeout and baud-rate values. This is separate from 135, which
	/// reports that setting the port's timeout failed.
	/// </summary>
	internal const int	RW_INVALID_TIME_OUT	= 122;
	internal const int	RW_INVALID_BAUD_RATE	= 123;
	/// <summary>
	/// Codes 124 to 130 cover plugin loading. Two things come first: a home directory that is not
	/// set (124) or not found (125). Then a failed plugin initialisation, and then the plugin kind
	/// that could not be found.
	/// </summary>
	internal const int	RW_PLUGINS_HOME_DIRECTORY_NOT_SETTED	= 124;
	internal const int	RW_PLUGINS_HOME_DIRECTORY_NOT_FOUND	= 125;
	internal const int	RW_PLUGINS_INITIALIZE_ERROR	= 126;
	internal const int	RW_PLUGIN_NOT_FOUND	= 127;
	internal const int	RW_COMMAND_PLUGIN_NOT_FOUND	= 128;
	internal const int	RW_DEVICE_PLUGIN_NOT_FOUND	= 129;
	internal const int	RW_SECURITY_PLUGIN_NOT_FOUND	= 130;
	internal const int	RW_TABLE_ACCESS_ERROR	= 131;
	internal const int	RW_COMMAND_NOT_FOUND	= 132;
	internal const int	RW_SCRIPT_EXECUTION_ERROR	= 133;
	/// <summary>
	/// Codes 134 to 138 report failures while setting up an open port: initialise, set the timeout,
	/// check the status, set the mask and purge the buffers.
	/// </summary>
	internal const int	RW_COMMUNICATIONS_PORT_INITIALIZE_ERROR	= 134;
	internal const int	RW_COMMUNICATIONS_PORT_SET_TIME_OUT_ERROR	= 135;
	internal const int	RW_ILLEGAL_COMMUNICATIONS_PORT_STATUS	= 136;
	internal const int	RW_COMMUNICATIONS_PORT_MASKING_ERROR	= 137;
	internal const int	RW_COMMUNICATIONS_PORT_PURGING_ERROR	= 138;
	/// <summary>
	/// Codes 139 to 142 are load and save failures, plain data first, then cipher data. Codes 143
	/// to 146 cover a random number or transaction ID that was not set, and problems with the
	/// transaction key.
	/// </summary>
	internal const int	RW_PLAIN_DATA_LOAD_ERROR	= 139;
	internal const int	RW_PLAIN_DATA_SAVE_ERROR	= 140;
	internal const int	RW_CIPHER_DATA_LOAD_ERROR	= 141;
	internal const int	RW_CIPHER_DATA_SAVE_ERROR	= 142;
	internal const int	RW_RANDOM_NUMBER_NOT_SETTED	= 143;
	internal const int	RW_TRANSACTION_ID_NOT_SETTED	= 144;
	internal const int	RW_TRANSACTION_KEY_ACCESS_ERROR	= 145;
	internal const int	RW_ILLEGAL_TRANSACTION_KEY	= 146;
	/// <summary>
	/// Codes 147 to 156 are transfer failures: parity, NAK, syntax, bad packets, too many sessions,
	/// and the send or receive step either failing or timing out.
	/// </summary>
	internal const int	RW_COMMUNICATIONS_PARITY_ERROR	= 147;
	internal const int	RW_NAK_RECEIVED	= 148;
	internal const int	RW_SYNTAX_ERROR	= 149;
	internal const int	RW_ILLEGAL_PACKET_RECEIVED	= 150;
	internal const int	RW_SESSION_COUNT_OVER	= 151;
	internal const int	RW_RESPONSE_PACKET_NOT_RECEIVED	= 152;
	internal const int	RW_DATA_SENDING_ERROR	= 153;
	internal const int	RW_DATA_SENDING_TIME_OUT	= 154;
	internal const int	RW_DATA_RECEIVING_ERROR	= 155;
	internal const int	RW_DATA_RECEIVING_TIME_OUT	= 156;
	/// <summary>
	/// With no card on the reader, the reader tests expect "No Card" and no "Error:" line. So the
	/// text for code 157 is not what the window shows in that case, even though a message exists
	/// for it.
	/// </summary>
	internal const int	RW_CARD_NOT_FOUND	= 157;
	internal const int	RW_INVALID_CARD_INDEX	= 158;
	internal const int	RW_CARD_STATUS_FLAG_ERROR	= 159;
	internal const int	RW_DUMB_RESPONSE_PACKET_NOT_RECEIVED	= 160;
	internal const int	RW_USER_KEY_ERROR	= 161;
	internal const int	RW_USER_KEY_EXPIRATION	= 162;
	/// <summary>
	/// Codes 163 to 172 belong to plug-and-play watching: callback parameters, message registration
	/// for connect and pull-out, the watch's started state, its window class and window, and the
	/// device-information queries.
	/// </summary>
	internal const int	RW_CALL_BACK_PARAMETERS_NOT_SETTED	= 163;
	internal const int	RW_MESSAGE_OF_READER_WRITER_CONNECT_REGISTRATION_ERROR	= 164;
	internal const int	RW_MESSAGE_OF_READER_WRITER_PULLOUT_REGISTRATION_ERROR	= 165;
	internal const int	RW_PLUG_AND_PLAY_WATCH_FOR_CALL_BACK_NOT_STARTED	= 166;
	internal const int	RW_PLUG_AND_PLAY_WATCH_FOR_CALL_BACK_ALREADY_STARTED	= 167;
	internal const int	RW_WINDOW_CLASS_OF_PLUG_AND_PLAY_REGISTRATION_ERROR	= 168;
	internal const int	RW_WINDOW_OF_PLUG_AND_PLAY_CREATE_ERROR	= 169;
	internal const int	RW_GUID_DEVICE_INFORMATION_SET_ERROR	= 170;
	internal const int	RW_GUID_INTERFACE_DATA_ERROR	= 171;
	internal const int	RW_GUID_SYMBOLIC_DATA_ERROR	= 172;
	/// <summary>
	/// Code 173 keeps the spelling PLATHOME as it stands, and switch labels must match that
	/// identifier.
	/// </summary>
	internal const int	RW_API_NOT_IMPLEMENTED_FOR_THIS_PLATHOME	= 173;
	internal const int	RW_REQUEST_SYSTEM_CODE_ERROR	= 174;
	internal const int	RW_SEARCH_SERVICE_CODE_ERROR	= 175;
	/// <summary>
	/// Codes 176 to 189 come back from the device link and command checks: USB errors,
	/// disconnection, resources, checksum and IDTR, mode, command packet and code, version, unit
	/// number, lock timeout and access rights.
	/// </summary>
	internal const int	RW_USB_COMMUNICATION_ERROR	= 176;
	internal const int	RW_READER_WRITER_DISCONNECTED	= 177;
	internal const int	RW_NO_SYSTEM_RESOURCES_ERROR	= 178;
	internal const int	RW_COMMAND_CHECKSUM_ERROR	= 179;
	internal const int	RW_COMMAND_IDTR_ERROR	= 180;
	internal const int	RW_READER_WRITER_MODE_ERROR	= 181;
	internal const int	RW_INVALID_COMMAND_PACKET_PARAMETER	= 182;
	internal const int	RW_INVALID_COMMAND_CODE	= 183;
	internal const int	RW_READER_WRITER_VERSION_MISMATCH	= 184;
	internal const int	RW_ILLEGAL_COMMAND_PACKET	= 185;
	internal const int	RW_READER_WRITER_UNIT_NUMBER_ERROR	= 186;
	internal const int	RW_LOCK_TIMEOUT	= 187;
	internal const int	RW_GET_ACCESS_AUTHORITY_ERROR	= 188;
	internal const int	RW_READER_WRITER_VERSION_UNSUPPORTED	= 189;

    /// <summary>
    /// Returns an empty string for any code without a case.
    /// </summary>
    public static string GetFelicaRwErrorMessage( int id )
    {
        // The switch has no default branch, so this starting value is what unmatched codes get
        // back. For example, 99 or 190 returns "". That is a non-null empty string, so callers can
        // concatenate it without a check.
        string retStr = "";

        // Every label is a compile-time constant declared above, and C# rejects duplicate case
        // values. Giving two constants the same number stops the build instead of silently hiding
        // one message. For example, id 118 matches RW_COMMUNICATIONS_PORT_NOT_FOUND and yields
        // ポートを見つけることが出来ません.
        switch (id)
        {
            // Code 100 also returns text. A non-empty result therefore does not mean an error
            // happened; a caller has to compare the code itself with RW_ERROR_NOT_OCCURRED.
            case RW_ERROR_NOT_OCCURRED:
                retStr = "エラーは発生していません";
                break;
            case RW_UNKNOWN_ERROR:
                retStr = "未定義のエラーです";
                break;
            case RW_ILLEGAL_ARGUMENT:
                retStr = "関数の引数が不正です";
                break;
            case RW_MEMORY_ALLOCATION_ERROR:
                retStr = "メモリの確保が出来ません";
                break;
            case RW_THREAD_CREATION_ERROR:
                retStr = "スレッドの生成に失敗しました";
                break;
            case RW_LIBRARY_NOT_INITIALIZED:
                retStr = "ライブラリが初期化されていません";
                break;
            case RW_LIBRARY_ALREADY_INITIALIZED:
                retStr = "ライブラリは既に初期化されています";
                break;
            case RW_INVALID_FILE_NAME:
                retStr = "不正なファイル名が指定されました";
                break;
            case RW_FILE_NOT_FOUND:
                retStr = "ファイルを見つけることが出来ません";
                break;
            case RW_FILE_OPEN_ERROR:
                retStr = "ファイルをオープンすることが出来ません";
                break;
            case RW_FILE_NOT_OPENED:
                retStr = "ファイルがオープンされていません";
                break;
            case RW_FILE_ALREADY_OPENED:
                retStr = "ファイルは既にオープンされています";
                break;
            case RW_INVALID_DIRECTORY_NAME:
                retStr = "不正なディレクトリ名が指定されました";
                break;
            case RW_DIRECTORY_NOT_FOUND:
                retStr = "ディレクトリを見つけることが出来ません";
                break;
            case RW_DIRECTORY_OPEN_ERROR:
                retStr = "ディレクトリをオープンすることが出来ません";
                break;
            case RW_DIRECTORY_NOT_OPENED:
                retStr = "ディレクトリがオープンされていません";
                break;
            case RW_DIRECTORY_ALREADY_OPENED:
                retStr = "ディレクトリは既にオープンされています";
                break;
            case RW_INVALID_COMMUNICATIONS_PORT_NAME:
                retStr = "不正なポート名が指定されました";
                break;
            case RW_COMMUNICATIONS_PORT_NOT_FOUND:
                // The reader tests look for this exact text after "RW: ". Rewording it makes
                // ConnectWithoutReaderShowsBothErrors fail.
                retStr = "ポートを見つけることが出来ません";
                break;
            case RW_COMMUNICATIONS_PORT_OPEN_ERROR:
                retStr = "ポートをオープンすることが出来ません";
                break;
            case RW_COMMUNICATIONS_PORT_NOT_OPENED:
                retStr = "ポートがオープンされていません";
                break;
            case RW_COMMUNICATIONS_PORT_ALREADY_OPENED:
                retStr = "ポートは既にオープンされています";
                break;
            case RW_INVALID_TIME_OUT:
                retStr = "タイムアウトの値が不正です";
                break;
            case RW_INVALID_BAUD_RATE:
                retStr = "ボーレートの値が不正です";
                break;
            case RW_PLUGINS_HOME_DIRECTORY_NOT_SETTED:
                retStr = "プラグインのホームディレクトリが設定されていません";
                break;
            case RW_PLUGINS_HOME_DIRECTORY_NOT_FOUND:
                retStr = "プラグインのホームディレクトリを見つけることが出来ません";
                break;
            case RW_PLUGINS_INITIALIZE_ERROR:
                retStr = "プラグインの初期化に失敗しました";
                break;
            case RW_PLUGIN_NOT_FOUND:
                retStr = "プラグインを見つけることが出来ません";
                break;
            case RW_COMMAND_PLUGIN_NOT_FOUND:
                retStr = "コマンドプラグインを見つけることが出来ません";
                break;
            case RW_DEVICE_PLUGIN_NOT_FOUND:
                retStr = "デバイスプラグインを見つけることが出来ません";
                break;
            case RW_SECURITY_PLUGIN_NOT_FOUND:
                retStr = "セキュリティプラグインを見つけることが出来ません";
                break;
            case RW_TABLE_ACCESS_ERROR:
                retStr = "テーブルへのアクセスに失敗しました";
                break;
            case RW_COMMAND_NOT_FOUND:
                retStr = "コマンドを見つけることが出来ません";
                break;
            case RW_SCRIPT_EXECUTION_ERROR:
                retStr = "スクリプトの実行に失敗しました";
                break;
            case RW_COMMUNICATIONS_PORT_INITIALIZE_ERROR:
                retStr = "ポートの初期化に失敗しました";
                break;
            case RW_COMMUNICATIONS_PORT_SET_TIME_OUT_ERROR:
                retStr = "ポートのタイムアウト設定に失敗しました";
                break;
            case RW_ILLEGAL_COMMUNICATIONS_PORT_STATUS:
                retStr = "ポートの状態が不正です";
                break;
            case RW_COMMUNICATIONS_PORT_MASKING_ERROR:
                retStr = "ポートのマスク設定に失敗しました";
                break;
            case RW_COMMUNICATIONS_PORT_PURGING_ERROR:
                retStr = "ポートのバッファ消去に失敗しました";
                break;
            case RW_PLAIN_DATA_LOAD_ERROR:
                retStr = "平文データの読み込みに失敗しました";
                break;
            case RW_PLAIN_DATA_SAVE_ERROR:
                retStr = "平文データの保存に失敗しました";
                break;
            case RW_CIPHER_DATA_LOAD_ERROR:
                retStr = "暗号データの読み込みに失敗しました";
                break;
            case RW_CIPHER_DATA_SAVE_ERROR:
                retStr = "暗号データの保存に失敗しました";
                break;
            case RW_RANDOM_NUMBER_NOT_SETTED:
                retStr = "乱数が設定されていません";
                break;
            case RW_TRANSACTION_ID_NOT_SETTED:
                retStr = "トランザクションIDが設定されていません";
                break;
            case RW_TRANSACTION_KEY_ACCESS_ERROR:
                retStr = "トランザクション鍵へのアクセスに失敗しました";
                break;
            case RW_ILLEGAL_TRANSACTION_KEY:
                retStr = "トランザクション鍵が不正です";
                break;
            case RW_COMMUNICATIONS_PARITY_ERROR:
                retStr = "通信でパリティエラーが発生しました";
                break;
            case RW_NAK_RECEIVED:
                retStr = "NAKを受信しました";
                break;
            case RW_SYNTAX_ERROR:
                retStr = "構文エラーです";
                break;
            case RW_ILLEGAL_PACKET_RECEIVED:
                retStr = "不正なパケットを受信しました";
                break;
            case RW_SESSION_COUNT_OVER:
                retStr = "セッション数が上限を超えました";
                break;
            case RW_RESPONSE_PACKET_NOT_RECEIVED:
                retStr = "応答パケットを受信できませんでした";
                break;
            case RW_DATA_SENDING_ERROR:
                retStr = "データの送信に失敗しました";
                break;
            case RW_DATA_SENDING_TIME_OUT:
                retStr = "データの送信がタイムアウトしました";
                break;
            case RW_DATA_RECEIVING_ERROR:
                retStr = "データの受信に失敗しました";
                break;
            case RW_DATA_RECEIVING_TIME_OUT:
                retStr = "データの受信がタイムアウトしました";
                break;
            case RW_CARD_NOT_FOUND:
                // This text is returned for 157 like any other code. Leaving it out of the
                // "Error:" output is up to the caller.
                retStr = "カードが見つかりません";
                break;
            case RW_INVALID_CARD_INDEX:
                retStr = "カードのインデックスが不正です";
                break;
            case RW_CARD_STATUS_FLAG_ERROR:
                retStr = "カードのステータスフラグがエラーです";
                break;
            case RW_DUMB_RESPONSE_PACKET_NOT_RECEIVED:
                retStr = "ダム応答パケットを受信できませんでした";
                break;
            case RW_USER_KEY_ERROR:
                retStr = "ユーザ鍵が不正です";
                break;
            case RW_USER_KEY_EXPIRATION:
                retStr = "ユーザ鍵の有効期限が切れています";
                break;
            case RW_CALL_BACK_PARAMETERS_NOT_SETTED:
                retStr = "コールバックパラメータが設定されていません";
                break;
            case RW_MESSAGE_OF_READER_WRITER_CONNECT_REGISTRATION_ERROR:
                retStr = "リーダライタが接続されたときに送信するメッセージ登録に失敗しました";
                break;
            case RW_MESSAGE_OF_READER_WRITER_PULLOUT_REGISTRATION_ERROR:
                retStr = "リーダライタが抜かれたときに送信するメッセージ登録に失敗しました";
                break;
            case RW_PLUG_AND_PLAY_WATCH_FOR_CALL_BACK_NOT_STARTED:
                retStr = "プラグアンドプレイ監視は起動していません";
                break;
            case RW_PLUG_AND_PLAY_WATCH_FOR_CALL_BACK_ALREADY_STARTED:
                retStr = "プラグアンドプレイ監視はすでに起動しています";
                break;
            case RW_WINDOW_CLASS_OF_PLUG_AND_PLAY_REGISTRATION_ERROR:
                retStr = "プラグアンドプレイ用ウィンドウクラスの登録に失敗しました";
                break;
            case RW_WINDOW_OF_PLUG_AND_PLAY_CREATE_ERROR:
                retStr = "プラグアンドプレイ用ウィンドウの生成に失敗しました";
                break;
            case RW_GUID_DEVICE_INFORMATION_SET_ERROR:
                retStr = "デバイス情報セットの取得に失敗しました";
                break;
            case RW_GUID_INTERFACE_DATA_ERROR:
                retStr = "デバイスのインターフェースデータの取得に失敗しました";
                break;
            case RW_GUID_SYMBOLIC_DATA_ERROR:
                retStr = "デバイスのシンボリックデータの取得に失敗しました";
                break;
            case RW_API_NOT_IMPLEMENTED_FOR_THIS_PLATHOME:
                // The label uses the identifier as declared, PLATHOME included.
                retStr = "この OS では実装されていない API です";
                break;
            case RW_REQUEST_SYSTEM_CODE_ERROR:
                retStr = "カードのシステムコードリストの取得に失敗しました";
                break;
            case RW_SEARCH_SERVICE_CODE_ERROR:
                retStr = "カードのサービスコードリストの取得に失敗しました";
                break;
            case RW_USB_COMMUNICATION_ERROR:
                retStr = "USB通信でエラーが発生しました";
                break;
            case RW_READER_WRITER_DISCONNECTED:
                retStr = "リーダライタが切断されました";
                break;
            case RW_NO_SYSTEM_RESOURCES_ERROR:
                retStr = "システムリソースが不足しています";
                break;
            case RW_COMMAND_CHECKSUM_ERROR:
                retStr = "コマンドのチェックサムが不正です";
                break;
            case RW_COMMAND_IDTR_ERROR:
                retStr = "コマンドのIDTRが不正です";
                break;
            case RW_READER_WRITER_MODE_ERROR:
                retStr = "リーダライタのモードが不正です";
                break;
            case RW_INVALID_COMMAND_PACKET_PARAMETER:
                retStr = "コマンドパケットのパラメータが不正です";
                break;
            case RW_INVALID_COMMAND_CODE:
                retStr = "コマンドコードが不正です";
                break;
            case RW_READER_WRITER_VERSION_MISMATCH:
                retStr = "リーダライタのバージョンが一致しません";
                break;
            case RW_ILLEGAL_COMMAND_PACKET:
                retStr = "コマンドパケットが不正です";
                break;
            case RW_READER_WRITER_UNIT_NUMBER_ERROR:
                retStr = "リーダライタのユニット番号が不正です";
                break;
            case RW_LOCK_TIMEOUT:
                retStr = "ロックがタイムアウトしました";
                break;
            case RW_GET_ACCESS_AUTHORITY_ERROR:
                retStr = "アクセス権限の取得に失敗しました";
                break;
            case RW_READER_WRITER_VERSION_UNSUPPORTED:
                retStr = "リーダライタのバージョンはサポートされていません";
                break;
        }
        // Each case assigns a string literal, so the same code always returns the same interned
        // instance.
        return retStr;
    }
}
}
