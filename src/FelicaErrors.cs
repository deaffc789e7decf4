/*
 * Maps the integer error codes reported by the FeliCa library to Japanese messages for display.
 * The constants run without gaps from 1000 to 1062, each value distinct, and are grouped into:
 * library state, file, directory, port, parameter values, reader/writer, card access, callback,
 * and platform errors. GetFelicaErrorMessage switches over them and returns the matching text, or
 * an empty string for any other integer.
 */
namespace FelicaTest
{
/// <summary>
/// The constants are compile-time const values, which is what lets them serve as case labels in the
/// switch below. Being internal, they are visible only within this assembly.
/// </summary>
internal class FelicaErrors
{
        // FeliCa リーダ・ライタ制御エラー ...
	internal const int	FELICA_ERROR_NOT_OCCURRED					= 1000;
	/// <summary>
	/// 1000 means no error occurred, so real failures start at 1001. 1001 to 1006 cover unknown
	/// errors, bad arguments, memory, thread creation and library initialization state.
	/// </summary>
	internal const int	FELICA_UNKNOWN_ERROR						= 1001;
	internal const int	FELICA_ILLEGAL_ARGUMENT						= 1002;
	internal const int	FELICA_MEMORY_ALLOCATION_ERROR				= 1003;
	internal const int	FELICA_THREAD_CREATION_ERROR				= 1004;
	internal const int	FELICA_LIBRARY_NOT_INITIALIZED				= 1005;
	internal const int	FELICA_LIBRARY_ALREADY_INITIALIZED			= 1006;

	/// <summary>
	/// 1007 to 1011 follow the same five-step pattern as the directory and port groups: invalid
	/// name, not found, open error, not opened, already opened.
	/// </summary>
	internal const int	FELICA_INVALID_FILE_NAME					= 1007;
	internal const int	FELICA_FILE_NOT_FOUND						= 1008;
	internal const int	FELICA_FILE_OPEN_ERROR						= 1009;
	internal const int	FELICA_FILE_NOT_OPENED						= 1010;
	internal const int	FELICA_FILE_ALREADY_OPENED					= 1011;

	/// <summary>
	/// Directory errors, 1012 to 1016, in the same order as the file group.
	/// </summary>
	internal const int	FELICA_INVALID_DIRECTORY_NAME				= 1012;
	internal const int	FELICA_DIRECTORY_NOT_FOUND					= 1013;
	internal const int	FELICA_DIRECTORY_OPEN_ERROR					= 1014;
	internal const int	FELICA_DIRECTORY_NOT_OPENED					= 1015;
	internal const int	FELICA_DIRECTORY_ALREADY_OPENED				= 1016;

	/// <summary>
	/// Communications port errors, 1017 to 1021, in the same order again.
	/// </summary>
	internal const int	FELICA_INVALID_COMMUNICATIONS_PORT_NAME		= 1017;
	internal const int	FELICA_COMMUNICATIONS_PORT_NOT_FOUND		= 1018;
	internal const int	FELICA_COMMUNICATIONS_PORT_OPEN_ERROR		= 1019;
	internal const int	FELICA_COMMUNICATIONS_PORT_NOT_OPENED		= 1020;
	internal const int	FELICA_COMMUNICATIONS_PORT_ALREADY_OPENED	= 1021;

	/// <summary>
	/// 1022 to 1024 reject timeout, baud rate and retry count values.
	/// </summary>
	internal const int	FELICA_INVALID_TIME_OUT						= 1022;
	internal const int	FELICA_INVALID_BAUD_RATE					= 1023;
	internal const int	FELICA_INVALID_RETRY_COUNT					= 1024;

	/// <summary>
	/// 1025 to 1031 cover loading the reader/writer control library and opening, auto-detecting and
	/// reconnecting the reader/writer.
	/// </summary>
	internal const int	FELICA_READER_WRITER_CONTROL_LIBRARY_NOT_FOUND	= 1025;
	internal const int	FELICA_READER_WRITER_CONTROL_LIBRARY_LOAD_ERROR	= 1026;
	internal const int	FELICA_READER_WRITER_OPEN_ERROR					= 1027;
	internal const int	FELICA_READER_WRITER_OPEN_AUTO_ERROR			= 1028;
	internal const int	FELICA_READER_WRITER_NOT_OPENED					= 1029;
	internal const int	FELICA_READER_WRITER_ALREADY_OPENED				= 1030;
	internal const int	FELICA_READER_WRITER_RECONNECT_ERROR			= 1031;

	/// <summary>
	/// 1032 to 1054 cover card find and loss message registration, callback setup, polling, and
	/// card reads, writes, authentication and keys.
	/// </summary>
	internal const int	FELICA_MESSAGE_OF_CARD_FIND_REGISTRATION_ERROR	= 1032;
	internal const int	FELICA_MESSAGE_OF_CARD_LOSS_REGISTRATION_ERROR	= 1033;
	internal const int	FELICA_CALL_BACK_PARAMETERS_NOT_SETTED			= 1034;
	internal const int	FELICA_SUCCESSIVE_POLLING_FOR_CALL_BACK_NOT_STARTED = 1035;
	/// <summary>
	/// Its message says polling failed. This is the kind of failure Polling in the reader wrapper
	/// reports by returning -1.
	/// </summary>
	internal const int	FELICA_POLLING_ERROR							= 1036;
	internal const int	FELICA_REQUEST_RESPONSE_ERROR					= 1037;
	internal const int	FELICA_REQUEST_SERVICE_ERROR					= 1038;
	internal const int	FELICA_MUTUAL_AUTHENTICATION_ERROR				= 1039;
	internal const int	FELICA_READ_BLOCK_ERROR							= 1040;
	internal const int	FELICA_WRITE_BLOCK_ERROR						= 1041;
	internal const int	FELICA_READ_BLOCK_WITHOUT_ENCRYPTION_ERROR		= 1042;
	internal const int	FELICA_WRITE_BLOCK_WITHOUT_ENCRYPTION_ERROR		= 1043;
	internal const int	FELICA_DUMB_ERROR								= 1044;
	internal const int	FELICA_MAKE_ACCESS_KEYS_ERROR					= 1045;
	/// <summary>
	/// Despite its name, the message says polling has not been performed yet.
	/// </summary>
	internal const int	FELICA_CARD_INFORMATION_NOT_FOUND				= 1046;
	internal const int	FELICA_CARD_INFORMATION_ACCESS_ERROR			= 1047;
	internal const int	FELICA_INVALID_CARD_INDEX						= 1048;
	/// <summary>
	/// Its message says processing stopped because the IDm given as an argument differed from the
	/// one obtained during polling.
	/// </summary>
	internal const int	FELICA_CARD_IDM_UNMATCHED						= 1049;
	internal const int	FELICA_MUTUAL_AUTHENTICATION_NOT_DONE			= 1050;
	internal const int	FELICA_ILLEGAL_SERVICE_SETTED = 1051;
	internal const int	FELICA_BLOCK_LIST_GENERATION_ERROR = 1052;
	internal const int	FELICA_ACCESS_LIBRARY_FUNCTION_ERROR			= 1053;
	internal const int	FELICA_EXCHANGE_KEY_ERROR						= 1054;

    // FeliCa CallBack系エラー ...
	internal const int    FELICA_SUCCESSIVE_POLLING_FOR_CALL_BACK_ALREADY_STARTED = 1055;
	/// <summary>
	/// 1056 to 1059 concern reader/writer connect and pull-out message registration and
	/// plug-and-play watching. 1055 above continues the sequence with no gap.
	/// </summary>
	internal const int	FELICA_MESSAGE_OF_READER_WRITER_CONNECT_REGISTRATION_ERROR				= 1056;
	internal const int	FELICA_MESSAGE_OF_READER_WRITER_PULLOUT_REGISTRATION_ERROR				= 1057;
	internal const int	FELICA_PLUG_AND_PLAY_WATCH_FOR_CALL_BACK_NOT_STARTED				= 1058;
	internal const int	FELICA_PLUG_AND_PLAY_WATCH_FOR_CALL_BACK_ALREADY_STARTED				= 1059;


    // FeliCa Control System for Win32のエラー ...
	internal const int	FELICA_API_NOT_IMPLEMENTED_FOR_THIS_PLATHOME		 = 1060;
	internal const int	FELICA_REQUEST_SYSTEM_CODE_ERROR					= 1061;
	internal const int	FELICA_SEARCH_SERVICE_CODE_ERROR					= 1062;

    /// <summary>
    /// GetFelicaErrorMessage(1036) returns the polling failure text. 999, 1063 or any negative
    /// value matches no case and returns an empty string. Because the class is internal, this
    /// public method is reachable only from within the assembly.
    /// </summary>
    public static string GetFelicaErrorMessage( int id )
    {
        // The switch has no default case, so this empty string is the result for every unknown
        // code.
        string retStr = "";

        // Each case only assigns a message and breaks, so exactly one string is chosen and the
        // lookup has no side effects.
        switch (id)
        {
            case FELICA_ERROR_NOT_OCCURRED:
                // Code 1000 also returns a non-empty message, so a non-empty result does not by
                // itself mean something failed.
                retStr = "エラーは発生していません";
                break;
            case FELICA_UNKNOWN_ERROR:
                retStr = "未定義のエラーです";
                break;
            case FELICA_ILLEGAL_ARGUMENT:
                retStr = "関数の引数が不正です";
                break;
            case FELICA_MEMORY_ALLOCATION_ERROR:
                retStr = "メモリの確保が出来ません";
                break;
            case FELICA_THREAD_CREATION_ERROR:
                retStr = "スレッドの生成に失敗しました";
                break;
            case FELICA_LIBRARY_NOT_INITIALIZED:
                retStr = "ライブラリが初期化されていません";
                break;
            case FELICA_LIBRARY_ALREADY_INITIALIZED:
                retStr = "ライブラリは既に初期化されています";
                break;
            case FELICA_INVALID_FILE_NAME:
                retStr = "不正なファイル名が指定されました";
                break;
            case FELICA_FILE_NOT_FOUND:
                retStr = "ファイルを見つけることが出来ません";
                break;
            case FELICA_FILE_OPEN_ERROR:
                retStr = "ファイルをオープンすることが出来ません";
                break;
            case FELICA_FILE_NOT_OPENED:
                retStr = "ファイルがオープンされていません";
                break;
            case FELICA_FILE_ALREADY_OPENED:
                retStr = "ファイルは既にオープンされています";
                break;
            case FELICA_INVALID_DIRECTORY_NAME:
                retStr = "不正なディレクトリ名が指定されました";
                break;
            case FELICA_DIRECTORY_NOT_FOUND:
                retStr = "ディレクトリを見つけることが出来ません";
                break;
            case FELICA_DIRECTORY_OPEN_ERROR:
                retStr = "ディレクトリをオープンすることが出来ません";
                break;
            case FELICA_DIRECTORY_NOT_OPENED:
                retStr = "ディレクトリがオープンされていません";
                break;
            case FELICA_DIRECTORY_ALREADY_OPENED:
                retStr = "ディレクトリは既にオープンされています";
                break;
            case FELICA_INVALID_COMMUNICATIONS_PORT_NAME :
                // Some messages carry a leading or trailing space and are returned exactly as
                // written. Trim them before comparing or joining.
                retStr = "不正なポート名が指定されました ";
                break;
            case FELICA_COMMUNICATIONS_PORT_NOT_FOUND :
                retStr = "ポートを見つけることが出来ません ";
                break;
            case FELICA_COMMUNICATIONS_PORT_OPEN_ERROR :
                retStr = "ポートをオープンすることが出来ません";
                break;
            case FELICA_COMMUNICATIONS_PORT_NOT_OPENED :
                retStr = "ポートがオープンされていません";
                break;
            case FELICA_COMMUNICATIONS_PORT_ALREADY_OPENED :
                // This message starts with a space, unlike the others in the port group.
                retStr = " ポートは既にオープンされています";
                break;
            case FELICA_INVALID_TIME_OUT:
                retStr = "タイムアウトの値が不正です";
                break;
            case FELICA_INVALID_BAUD_RATE:
                retStr = "ボーレートの値が不正です";
                break;
            case FELICA_INVALID_RETRY_COUNT:
                retStr = "リトライカウントの値が不正です";
                break;
            case FELICA_READER_WRITER_CONTROL_LIBRARY_NOT_FOUND:
                retStr = "FeliCa リーダ・ライタコントロールライブラリを見つけることが出来ません";
                break;
            case FELICA_READER_WRITER_CONTROL_LIBRARY_LOAD_ERROR:
                retStr = "FeliCa リーダ・ライタコントロールライブラリのロードに失敗しました ";
                break;
            case FELICA_READER_WRITER_OPEN_ERROR:
                retStr = "リーダ・ライタのオープンに失敗しました ";
                break;
            case FELICA_READER_WRITER_OPEN_AUTO_ERROR :
                retStr = "リーダ・ライタを自動認識できません ";
                break;
            case FELICA_READER_WRITER_NOT_OPENED:
                retStr = "リーダ・ライタがオープンされていません";
                break;
            case FELICA_READER_WRITER_ALREADY_OPENED:
                retStr = "リーダ・ライタは既にオープンされています ";
                break;
            case FELICA_READER_WRITER_RECONNECT_ERROR:
                retStr = "リーダ・ライタとの再接続に失敗しました ";
                break;
            case FELICA_MESSAGE_OF_CARD_FIND_REGISTRATION_ERROR:
                retStr = "カードがかざされたときに送信するメッセージの登録に失敗しました ";
                break;
            case FELICA_MESSAGE_OF_CARD_LOSS_REGISTRATION_ERROR :
                retStr = "カードを見失なったときに送信するメッセージの登録に失敗しました ";
                break;
            case FELICA_CALL_BACK_PARAMETERS_NOT_SETTED:
                retStr = "コールバックパラメータが設定されていません ";
                break;
            case FELICA_SUCCESSIVE_POLLING_FOR_CALL_BACK_NOT_STARTED:
                retStr = "コールバックを行うための連続ポーリングが開始されていません ";
                break;
            case FELICA_POLLING_ERROR:
                retStr = "ポーリングに失敗しました ";
                break;
            case FELICA_REQUEST_RESPONSE_ERROR:
                // Although the constant names a request-response error, the message says getting
                // the card's mode failed.
                retStr = "カードのモードの取得に失敗しました";
                break;
            case FELICA_REQUEST_SERVICE_ERROR:
                // The message says getting the card's area and service key versions failed.
                retStr = "カードのエリア・サービスキーバージョンの取得に失敗しました";
                break;
            case FELICA_MUTUAL_AUTHENTICATION_ERROR:
                retStr = "カードとの相互認証に失敗しました ";
                break;
            case FELICA_READ_BLOCK_ERROR:
                retStr = "カードからのデータの読み込みに失敗しました";
                break;
            case FELICA_WRITE_BLOCK_ERROR:
                retStr = "カードへのデータの書き込みに失敗しました ";
                break;
            case FELICA_READ_BLOCK_WITHOUT_ENCRYPTION_ERROR:
                retStr = "カードからの鍵のないサービスデータの読み込みに失敗しました ";
                break;
            case FELICA_WRITE_BLOCK_WITHOUT_ENCRYPTION_ERROR:
                retStr = "カードへの鍵のないサービスデータの書き込みに失敗しました ";
                break;
            case FELICA_DUMB_ERROR:
                // The message for FELICA_DUMB_ERROR says issuing a communicate-through command
                // failed.
                retStr = "コミュニケートスルーコマンドの発行に失敗しました ";
                break;
            case FELICA_MAKE_ACCESS_KEYS_ERROR:
                retStr = "アクセスキーの生成に失敗しました ";
                break;
            case FELICA_CARD_INFORMATION_NOT_FOUND:
                // Returned for 1046. Callers can show it when card details are requested before
                // any polling has run.
                retStr = "まだ一度もポーリングが行われていません";
                break;
            case FELICA_CARD_INFORMATION_ACCESS_ERROR:
                retStr = "カードの情報の取得に失敗しました ";
                break;
            case FELICA_INVALID_CARD_INDEX:
                retStr = " カードのインデックスが不正なためカードの情報を取得できませんでした";
                break;
            case FELICA_CARD_IDM_UNMATCHED:
                // The longest message. It explains that processing stopped because the IDms did
                // not match.
                retStr = "ポーリングの時に取得したカード IDm と関数引数のカード IDm が一致しなかったため処理を中断しました ";
                break;
            case FELICA_MUTUAL_AUTHENTICATION_NOT_DONE:
                retStr = "相互認証が行われていません ";
                break;
            case FELICA_ILLEGAL_SERVICE_SETTED:
                // The message says a service that needs mutual authentication was given to a
                // keyless read or write.
                retStr = "鍵のないサービスへの読み書きに相互認証が必要なサービスが指定されました";
                break;
            case FELICA_BLOCK_LIST_GENERATION_ERROR:
                // The message names Cash Back and Decrement services as ones whose block list
                // cannot be generated automatically.
                retStr = "ブロックリストを自動生成することが出来ないサービス (Cash Back and Decrement) が指定されました ";
                break;
            case FELICA_ACCESS_LIBRARY_FUNCTION_ERROR:
                retStr = "FeliCa アクセスライブラリの API の呼び出しに失敗しました";
                break;
            case FELICA_EXCHANGE_KEY_ERROR:
                retStr = "鍵の変更に失敗しました";
                break;
            case FELICA_SUCCESSIVE_POLLING_FOR_CALL_BACK_ALREADY_STARTED :
                // Returned for 1055. It says successive polling has already started.
                retStr = "連続ポーリングはすでに起動しています";
                break;
            case FELICA_MESSAGE_OF_READER_WRITER_CONNECT_REGISTRATION_ERROR :
                retStr = "リーダライタが接続されたときに送信するメッセージ登録に失敗しました";
                break;
            case FELICA_MESSAGE_OF_READER_WRITER_PULLOUT_REGISTRATION_ERROR :
                retStr = "リーダライタが抜かれたときに送信するメッセージ登録に失敗しました ";
                break;
            case FELICA_PLUG_AND_PLAY_WATCH_FOR_CALL_BACK_NOT_STARTED :
                retStr = "プラグアンドプレイ監視は起動していません ";
                break;
            case FELICA_PLUG_AND_PLAY_WATCH_FOR_CALL_BACK_ALREADY_STARTED :
                // The two plug-and-play messages say watching has not started, or has already
                // started.
                retStr = "プラグアンドプレイ監視はすでに起動しています";
                break;
            case FELICA_API_NOT_IMPLEMENTED_FOR_THIS_PLATHOME:
                // Returned for FELICA_API_NOT_IMPLEMENTED_FOR_THIS_PLATHOME. It says the API is
                // not implemented on this OS.
                retStr = "この OS では実装されていいない API です ";
                break;
            case FELICA_REQUEST_SYSTEM_CODE_ERROR:
                // Returned for 1061. Reading a card's system codes, as GetSystemCode does, can
                // fail with this code.
                retStr = "カードのシステムコードリストの取得に失敗しました";
                break;
            case FELICA_SEARCH_SERVICE_CODE_ERROR:
                retStr = "カードのサービスコードリストの取得に失敗しました ";
                break;
        }
        // Either a message from the table or the empty string. The method never returns null.
        return retStr;
    }
}
}
