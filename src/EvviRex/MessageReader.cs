/*
 * Rebuilds length-prefixed messages from a TCP byte stream. Append adds raw received bytes to a
 * buffer. ReadMessages cuts off every complete frame, each a 4-byte big-endian length followed by
 * that many ASCII bytes, and keeps any partial frame for the next call. Each payload is first
 * treated as a Base64 XXTEA-encrypted string, and the raw text is kept if decryption throws.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PritaTra;
namespace EvviRex
{
	class MessageReader
	{
		public const int message_Length = 4; 

		private byte[] data = new byte[0];
		
		//对接受到的缓存区数据进行处理，返回一组消息对象；尾部的数据由缓存区保存；
		public List<ReceiveMessage> ReadMessages ()
		{
			int _index = 0;

			List<ReceiveMessage> ret = new List<ReceiveMessage>();

			while (true)
			{
				//当数据的长度小于4字节时，数据长度不够停止读取
				if (data.Length < _index + message_Length)
				{
					break;
				}
				//获取本次读取的数据长度
				int _lenth = GetLength (_index);

				//当数据的距离获取长度小于0时，说明数据有误停止读取
				if (_lenth <= 0)
				{
					// A zero or negative length stops parsing and leaves the rest of the buffer in
					// place, so later calls stop at the same point until Clear.
					break;
				}

				//剩下的数据长度小于该数据的长度时，停止读取
				if (data.Length < _index + message_Length + _lenth)
				{
					// Example: a prefix of 00 00 00 05 needs 9 bytes from _index; with only 7
					// available, the frame waits for more data.
					break;
				}

				string _msg = System.Text.Encoding.ASCII.GetString(data,_index + message_Length,_lenth);
                try
                {
                    // Decrypted with a fixed key; any failure, such as text that is not Base64,
                    // falls back to the plain payload.
                    ReceiveMessage receiveMsg = new ReceiveMessage(XXTEADecrypt.DecryptBase64StringToString(_msg, "<xxtea-key>"));
                    ret.Add(receiveMsg);
                }
                catch
                {
                    ret.Add(new ReceiveMessage(_msg));
                }
                _index += message_Length + _lenth;
			}

			//将已经读取的数据剔除出去
			if (_index > 0)
			{
				// Only the unread tail is kept, so the next Append adds to any partial frame.
				data = ArrayClone (data, _index, data.Length - _index);
			}

			return ret;
		}

		public void Clear()
		{
			data = new byte[0];
		}

		public void Append(byte[] tmpData, int size)
		{
			// Builds a new array on each call and copies only the first size bytes of tmpData.
			byte[] newBuf = new byte[data.Length + size];

			Array.Copy (data, newBuf, data.Length);
			Array.Copy (tmpData, 0, newBuf, data.Length, size);
			
			data = newBuf;
		}

		//对数据进行分割，取部分数据
		private byte[] ArrayClone(byte[] data,int offset,int size) 
		{
			byte[] newBuf = new byte[size];
			Array.Copy (data, offset, newBuf, 0, size);
			return newBuf;
		}


		//获取当前消息体的长度
		private int GetLength(int offest)
		{
			// The four prefix bytes are copied and reversed so BitConverter on little-endian
			// hardware reads the big-endian prefix; for example, 00 00 01 02 gives 258.
			byte[] ret = new byte[4];

			//byte[]  转换成 int 长度
			for(int i = 0;i<4;i++)
			{
				ret [i] = data[offest + i];
			}
			//转换字节顺序
			Array.Reverse (ret);
			//转换成int
			return BitConverter.ToInt32 (ret, 0);
		}
	}
}
