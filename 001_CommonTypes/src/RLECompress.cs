using System;

namespace CommonTypes
{
	public class RLECompress
	{
		/// <summary>
		/// Reverses EncodeData: two equal consecutive bytes are followed by a count of extra
		/// copies. The output buffer is the larger of 15924 bytes and 86 times the input, enough for
		/// runs of 257 bytes stored in three. Empty input throws at _data[0].
		/// </summary>
		public static byte[] DecodeData( byte [] _data )
		{
			int sizeMultiplier = _data.Length * 86;
			if ( sizeMultiplier < 15924 )
			{
				sizeMultiplier = 15924;
			}
			byte d1;
			byte d2;
			byte[] _decodeData = new byte[sizeMultiplier];
			byte[] temp_decode;
			int cnt = 0;

			d2 = _data[0];

			if ( _data.Length == 1 )
			{
				_decodeData[cnt++] = d2;
			}

			int i = 1;
			while ( i < _data.Length )
			{
				d1 = _data[i++];
				if ( d2 == d1 )
				{
					_decodeData[cnt++] = d1;
					_decodeData[cnt++] = d1;
					int j;
					{
						// The count byte is consumed here, so the byte read after it starts fresh
						// and is not compared with the run.
						j = _data[i++];
						for ( int k = 0; k < j; k++ )
						{
							_decodeData[cnt++] = d1;
						}
					}
					if ( i < _data.Length )
					{
						d1 = _data[i++];
						if ( i == _data.Length )
						{
							_decodeData[cnt++] = d1;
						}
					}
				}
				else
				{
					_decodeData[cnt++] = d2;
					if ( i == _data.Length )
					{
						_decodeData[cnt++] = d1;
					}
				}
				d2 = d1;
			}

			temp_decode = new byte[cnt];
			Array.Copy( _decodeData, temp_decode, cnt );

			return temp_decode;
		}

		/// <summary>
		/// Format: a run is stored as the byte twice plus one byte counting extra copies, and a
		/// single byte is stored alone. Example: AAAAB becomes A A 2 B. Empty input throws at
		/// _data[0].
		/// </summary>
		public static byte[] EncodeData( byte [] _data )
		{
			byte d1,d2;
			int rep = 254;
			int cnt = 0;
			byte [] _encodeData;
			byte [] _encodeTemp;
			int numRepeats = 0;
			int len = _data.Length;
			
			// encoded data, runlength max is data length * 2 to make sure there is enough space
			_encodeData = new byte[len * 2];

			d1 = _data[0];
			if ( len == 1 )
			{
				_encodeData[cnt++] = d1;
			}
			for ( int i = 1; i < _data.Length; ) 
			{
				d2 = _data[i++];
				numRepeats = 0;
				// The repeat cap keeps numRepeats - 1 within a single byte.
				while (  i < _data.Length &&             // there is more data
						 ( d1 == d2 &&                   // data are equal
						   numRepeats <= rep ) )         // not maxed numrepeats
				{
					numRepeats++;
					d1 = d2;
					d2 = _data[i++];
				}
				if ( i == _data.Length &&
					 d1 == d2 &&
					 numRepeats <= rep + 1 )
				{
					// last bit of data matches
					numRepeats++;
				}
				if ( numRepeats > 0 )
				{
					// encode, store double byte plus repeat number
					_encodeData[cnt++] = d1;
					_encodeData[cnt++] = d1;
					// Two copies are already written, so the count is one less than numRepeats.
					// Example: 4 equal bytes give numRepeats 3 and store 2.
					_encodeData[cnt++] = ( byte ) ( numRepeats - 1 );						// the encoded data is 2 items on then the number of repeats
                                                                                            // so we have to take one off to decode it properly without leaving exactly two numbers behind
				}
				else
				{
					// no encode, store single byte
					_encodeData[cnt++] = d1;
				}
				if ( i == _data.Length &&
					 d1 != d2 )
				{
					// if last bit of data is different then store
					_encodeData[cnt++] = d2;
				}
				d1 = d2;
			}
			_encodeTemp = new byte[cnt];
			Array.Copy( _encodeData, _encodeTemp, cnt );

			return _encodeTemp;
		}
	}
}
