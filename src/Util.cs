/*
 * Static helpers: PrintError reads the last error codes from the shared felica field and reports
 * them through PrintMessage, which writes to the shared form, so both fields must be set before
 * either call. The other methods map strings to bytes one byte per character and trim trailing
 * zero bytes.
 */
using System;

using System.Windows.Forms;

namespace FelicaTest
{
	public class Util
	{
		public static MainForm form;
		public static Felica felica;

		public static void PrintError()
		{
			int	ferr=0, rwerr=0;
			bool	ret=false;

			// エラー情報の取得
			ret=felica.GetLastErrorTypes(ref ferr, ref rwerr);
			if(ret==false)
			{
				PrintMessage("Error:エラー情報の取得に失敗しました");
				return;
			}

			// カードが無い場合はエラー扱いとしない
			if(rwerr==FelicaRWErrors.RW_CARD_NOT_FOUND)
			{
				return;
			}

			// エラー情報の表示
			PrintMessage("Error:エラー情報は以下のとおりです");
			if(ferr!=0) PrintMessage("Felica: "+FelicaErrors.GetFelicaErrorMessage(ferr));
			if(rwerr!=0) PrintMessage("RW: "+FelicaRWErrors.GetFelicaRwErrorMessage(rwerr));
		}
	
		public static void PrintMessage(string m, params object[] args)
		{
			PrintMessage(false, m, args);
		}

		public static void PrintMessage(bool status, string m, params object[] args)
		{
			// Messages sent before the form is initialized are dropped, not queued.
			if(!form.Initialized)return;

			string	message=string.Format(m, args);
			if(form.MessageEnabled) form.SetMessage(message);
			if(status) form.SetStatusBar(message);
		}

		public static byte[] ConvertStrToBytes(string str)
		{
			byte[][] elements=new byte[str.Length][];
			byte[]   bytes=new byte[str.Length];

			char[] chArray=str.ToCharArray(0, str.Length);

			int offset=0;

			// 1文字ずつbyte型に変換
			for(int i=0;i<chArray.Length;i++)
			{
				elements[i]=System.BitConverter.GetBytes(chArray[i]);

				// GetBytes on a char yields two bytes in machine byte order and only the first is
				// kept, so on little-endian 'A' gives {0x41, 0x00} and stores 0x41.
				for (int j=0;j<(elements[i].Length-1);j++)
				{
					bytes[j+offset]=elements[i][j];
				}
				offset += (elements[i].Length - 1);
			}

			return bytes;
		}


		public static string ConvertBytesToStr(byte[] bytes, int length)
		{
			char[] chArray=new char[length];

			for (int i=0; i<length; i++)
			{
				chArray[i]=System.Convert.ToChar(bytes[i]);
			}

			string str=new string(chArray);
			return str;
		}

		public static byte[] ChopBytes(byte[] bytes)
		{
			int	i, length=0;

			// Counts zero bytes from the end, so {0x41, 0x00, 0x00} gives length 2 and returns
			// {0x41}.
			for(i=bytes.Length;i>0;i--)
			{
				if(bytes[i-1]==0x00)
				{
					length++;
				}
				else
				{
					break;
				}
			}

			// An empty array also fails this test and returns null.
			if(length < bytes.Length)
			{
				byte[] chopedBytes=new byte[bytes.Length - length];
				Array.Copy(bytes, 0, chopedBytes, 0, bytes.Length - length);
				return chopedBytes;
			}

			// bytesがすべて0だったらnullを返す
			return null;
		}
	}
}
