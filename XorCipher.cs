/*
 * Rewrites data in place and returns the same array. Each byte is XORed with key[1], with the
 * previous input byte plus 3, and with a byte from a linear congruential generator seeded from
 * key[0], key[2] and the data length. The key needs at least three bytes.
 */
using EvreRex.MessageBox;

internal static class XorCipher {
	public static byte [] Transform (byte [] key, byte [] data) {
	   byte keyByte = key [1];
	   int length = data.Length;
	   byte previous = (byte) (length + 11 ^ (keyByte + 7));
	   uint seed = (uint) (key [0] | (key [2] << 8)) + (((uint) previous) << 3);
	   ushort random = 0;

	   for (int index = 0; index < length; ++ index) {
		  if ((index & 1) == 0) {
			 // The generator steps on even indices only, and each step's high 16 bits supply two
			 // mask bytes, low byte first.
			 seed = (seed * 214013 + 2531011);
			 random = (ushort) (seed >> 16);
		  }

		  byte mask = (byte) random;
		  random >>= 8;

		  byte current = data [index];
		  data [index] = (byte) (current ^ keyByte ^ (previous + 3) ^ mask);
		  previous = current;
	   }

	   return data;
	}
}
