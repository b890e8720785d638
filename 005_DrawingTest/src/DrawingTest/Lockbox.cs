/*
 * Provides password-based Rijndael (CBC) encryption to and from Base64 strings, plus a check that
 * encrypts a given string with fixed parameters and looks for the result in a built-in list of
 * Base64 ciphertexts. Encrypt and Decrypt derive the key from passphrase, salt, hash name and
 * iteration count through PasswordDeriveBytes, and take the IV as ASCII bytes, so both sides need
 * identical parameters to round-trip. Floodgates relies on Encrypt being deterministic: with a
 * fixed key and IV the same input always yields the same ciphertext, so a match means the input
 * equals that entry's plaintext.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace DrawingTest
{
	internal class Lockbox
	{
		/// <summary>
		/// Returns the Base64 of the CBC ciphertext of plainText's UTF-8 bytes. keySize is in bits
		/// and must be a size Rijndael accepts (128, 192 or 256), and initVector's ASCII length
		/// must equal the block size, 16 bytes by default, or CreateEncryptor throws.
		/// </summary>
		public static string Encrypt(string plainText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(initVector);
			byte[] bytes2 = Encoding.ASCII.GetBytes(saltValue);
			byte[] bytes3 = Encoding.UTF8.GetBytes(plainText);
			PasswordDeriveBytes passwordDeriveBytes = new PasswordDeriveBytes(passPhrase, bytes2, hashAlgorithm, passwordIterations);
			// Key length in bytes: 256 bits gives 32 bytes.
			byte[] bytes4 = passwordDeriveBytes.GetBytes(keySize / 8);
			RijndaelManaged rijndaelManaged = new RijndaelManaged();
			// Default PKCS7 padding stays in force, so output is always a whole number of 16-byte
			// blocks; an empty plainText still yields one block.
			rijndaelManaged.Mode = CipherMode.CBC;
			ICryptoTransform transform = rijndaelManaged.CreateEncryptor(bytes4, bytes);
			MemoryStream memoryStream = new MemoryStream();
			CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
			cryptoStream.Write(bytes3, 0, bytes3.Length);
			// Writes the last block with its padding; calling ToArray before this would miss that
			// block.
			cryptoStream.FlushFinalBlock();
			byte[] array = memoryStream.ToArray();
			memoryStream.Close();
			cryptoStream.Close();
			string result = Convert.ToBase64String(array);
			return result;
		}

		/// <summary>
		/// Reverses Encrypt only when given the same passphrase, salt, hash name, iterations, IV
		/// and key size; otherwise the padding check usually fails and the read throws
		/// CryptographicException, and malformed Base64 makes FromBase64String throw
		/// FormatException.
		/// </summary>
		public static string Decrypt(string cipherText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(initVector);
			byte[] bytes2 = Encoding.ASCII.GetBytes(saltValue);
			byte[] array = Convert.FromBase64String(cipherText);
			string @string;
			PasswordDeriveBytes passwordDeriveBytes = new PasswordDeriveBytes(passPhrase, bytes2, hashAlgorithm, passwordIterations);
			byte[] bytes3 = passwordDeriveBytes.GetBytes(keySize / 8);
			RijndaelManaged rijndaelManaged = new RijndaelManaged();
			rijndaelManaged.Mode = CipherMode.CBC;
			ICryptoTransform transform = rijndaelManaged.CreateDecryptor(bytes3, bytes);
			MemoryStream memoryStream = new MemoryStream(array);
			CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Read);
			// Plaintext is never longer than its ciphertext, so a buffer of the ciphertext length
			// is enough; count is the number of bytes produced once padding is removed.
			byte[] array2 = new byte[array.Length];
			int count = cryptoStream.Read(array2, 0, array2.Length);
			memoryStream.Close();
			cryptoStream.Close();
			// Decoding just the first count bytes keeps the zeroed tail of the buffer from turning
			// into trailing NUL characters.
			@string = Encoding.UTF8.GetString(array2, 0, count);

			return @string;
		}

		/// <summary>
		/// Returns true if s, encrypted with the fixed parameters below, exactly equals (ordinal
		/// comparison) one of the listed Base64 strings. A null s fails inside Encrypt when its
		/// UTF-8 bytes are taken.
		/// </summary>
		public static bool Floodgates(string s)
		{
			// Each entry is 44 Base64 characters, i.e. 32 bytes or two blocks, so only inputs
			// whose UTF-8 form is 16 to 31 bytes can match; an empty s encrypts to one block, 24
			// characters, and never matches.
			string[] array = new string[]{
				"lB+iCOjr3DCb3fWRPNV4zkp6NtByAdWh9c5Ab83muic=", 
				"yUFgDHMaQLKeAwBXmQEBDWYP0QrS4vR6cNHmgM7d/pU=", 
				"6nslB/hwV1FeRZPHP/cXgiEEbOB3MAEWjqkPiKH0snI=", 
				"GZBtUbYO6vthVoDAGNXyMFPyFFFAeSJfbc7FuEd0D58=", 
				"d7pbAQOVN2XLGbOwZWcwcVcgvW1aLflSOwh/rJv7r4s=", 
				"s24GxOzX1Yyghxkq8XSOHBHf+7f7Rkq6DH1q4OwCiAs=", 
				"QqySu+MpIxDUDR7+a80I0ZPwSVzHaInr4rQooABeVfU=", 
				"hSdreA4Gy+DhCc++FmY6W6cBLQamg9KCejhtNUet1iU=", 
				"qrVifZ69WoQ9j+OVolYz0Z606NZoCJuR56+CkVecGb0=", 
				"vyp31mAZysPCT7MJisIaJwtZ1sMn4oQEeMDlIfwpifY=", 
				"7lnqCe95u287F9/8/dXPbdpZlUMtxlkaHvuTJHnxluA=", 
				"IBlo51n6gfzO6AwSQASMpx2NSY9E3siHYx63/Q6vn2w=", 
				"J/vmssYtz+wF5vxsTyuSAXyUE1hM58z1Z/zrNBaqu14=", 
				"xN6KygZ2thKHmtvk/nrZLKNlLYwD1maa5vn8pEVXmwM=", 
				"i+8DahrdbRim7tquTwgWJiIgS3nlVGGMExlfB7Dq1ZA=", 
				"Zu1fHyFdYTydc2M4YOk86ZNfh4dvrg0L9URh8mxlM0w=", 
				"neqOegrqbVr9DBsLVMeJ/NtaYsNb2LGyVlQthoM4YhY=", 
				"cxssS8c1FjBNoVtb9RTPYZN+Lmxk845cw71gkhg+NKw=", 
				"F9EBeOKgVPKQlhY40TRDr7sh4SK1Lfod72VFOqdSlO0=", 
				"Z5bvTYE04A+Mg9MwaFUfAmv1VtX9XhNod+q9lXviPbk=", 
				"ivIf19kEyK134LIWqCqGcReFM70kitY9ZjQex7mFtDk=", 
				"cRJ1IuJO0/pxsAQhMXvl4z9Gs2vrauNbGnm6heGKm/I=", 
				"nU7bka4nimVqgEEq85FYW+zgr5ZdI1okXYgad8kxy9c=", 
				"0eeZxfB0hVwvVKxH3g3sBUsRNxz6N3tLq/qAXmpPYWI=", 
				"0XM7oCtDivm1uehm0z8c7fqdU/KzgqgNYtbIzDuJGXs=", 
				"L8ynP/fe5F0pvI8Gu3CU48INoWXicMlSrG0OsaLa+1I=", 
				"KKfrZPB1kMt7ZuMhFcYE77BjGsiXMcZen0VsVPByy0k=", 
				"O8VSjCb1vyMajyGrG3Z7hdvw8EAsqOY8IkuyGl5nkZE=", 
				"lNKz25Ro1JpZ75iOCNz4ISP9HWu9lZh4jx/LiHfjfvE=", 
				"zHyEfOv/xa6ikLceo8l+lGIlYCvBPk4NOeaGMnUeR34=", 
				"E0pPfeIAm0FYeM3LibMvwfutBFJq5uWwjBeHrg/Gfns=", 
				"eZfalT6LqT36j381WXCxlJF+l178ftK/m89rdCOXc70=", 
				"/QZMSoODgbkzKbiKfCc3DFqcnaWbyigXFGuYgcXiW2E=", 
				"bAbnGIQZ338LJmLFgdrlcFywUqFFlepfo/Pab3a+Jz8=", 
				"IYDN1kE4YnhLd/8cHtFbGR80O3MqUA/a2eC+n5mfo24=", 
				"QPNCgO+hLOL/732bBqJu8eZ2oVcc1hStOgaH5/y9MCw=", 
				"mMDwGTrxTRYznuRcxd2jSRG+SLm5RmgLhns5uN99pL4=", 
				"/CMTX24rKyZwb1Rmk3fxvmb4vcejinnPzGJQqo8HWL0=", 
				"i34uY0QEvkLF9xiASbUuXBhUVQnu3zdlYFvB+ygXF24=", 
				"/hRTBFmlZN/muu3vU9MO2UXx0Gpdkd+d7n21skk80N0=", 
				"VmtGt0L+rEolHWCe3uOkbW6FzKQ6s6Lu2SyyQOSBwvE=", 
				"Ip0V5x1jtXM+JhzPdw38yNie/8OU6aDe+yuacVQsT6Y=", 
				"HuHNyGVc8ZzJHNlVIZr93fH4UQJs70ODh22MHcCt36E=", 
				"J4rVrFQ9WwaPPM7ivC1PmVilpFtkJ+T1YQD5zixKO3I=", 
				"fuu2ACTUZf2mAZXbKuIfgVk7elKe43kdTmeTY47vD/4=", 
				"jnBHCAICF5HZRhFIVA1e+4FZUTrV8RwTgZSuOB7lg6E=", 
				"t4Ue+HiTkQkVx+r7jV86ZWYG/e6mPN27NlPj0wzW1pw=", 
				"g5aCXTo4/eOVLwnaoL0pZtSZCVLLpwgQmbzGXOLAMIo=", 
				"UyledZ7pETv8P5kbCIfT+aZOo2sr7pSv6da04gzDIBY=", 
				"jItb3PYbzAYQK4dyw+GlKd/RH5lKW0CQ+6UrIvXdFLM=", 
				"gxPYCAAsyo9ZJ4exxP37GQbPTqhRxieQh+Si8p1ZzQ4=", 
				"csIvPwczGxQcmhg33h71mfzkW+5+XStLllnIByLdmH0=", 
				"Ne00jZlw+fhjtvGjIHVrIUElu7r+5lBxnSSrJMj4zQo=", 
				"rKNY8l+tKz6JqPs/wo0iB0HLl8M4N7OmL64KWjPDJkI=", 
				"wNf4p1j5E4CzhP/gxNquk1T+ejWktRC/nNcfMvLDKSA=", 
				"4UaG4sDGhR6Is/gzfYq6CVppKUcRlC3lvhbwO0AQ3js=", 
				"FWWy+ohCFH2OtQhfO0nucEWjjT6ys6+yA6fPHeOJAwA=", 
				"P/E6ddu5KnQVlIs8hfC2AHPWkgCFKDCck7XSbXh7Svc=", 
				"ppOP3djO5NybvvYD2lY9yIAHYjrlBQ7iiN87e4E+fYc=", 
				"cqsc061KKRJjbyyIyBZNe+Tzxc7lDmOtxq0uwePeKrY=", 
				"zdldOy67YJRyNYQwlKJsOVwxOFmyW0DROLUNFwnsJ1Y=", 
				"4IKDauGrX3cQwEi3caQiSzI1/z/4WjvGVk8Swv/wFUQ=", 
				"9GPBimT/SH69kEzVxw9x8HNitXEOOR+f0HOWAq97cYE=", 
				"5xOFZTPlIgSzXzevdElgnQTBC3W7t2T+WVcVig/sVZ4=", 
				"GLHebUrrZe+U6hNYCV5ZN+u+2hmNSatPDYUE4WXLOzk=", 
				"wuBf32sxnNsoWyB7AL/kijM2yFHPKw8zLLKsOlFKOCw=", 
				"DRRzrUDijhcSADGH15CYov+4nIkNIL2tQz2bXrLjzr0=", 
				"cHUoCLHY1mr7PrxzcxnkGMC4g1iTrC3BxW//BxYIj1E=", 
				"QTOFIf/erV8I3PPozQ9RWiGgOZS16R8pKqtCqZvSf0w=", 
				"BqtQuETy4gMgPwsspR+HcGF+2Dl6Yugx88kyqzgdhW8=", 
				"3KImStVgrT2NadlDRUoEBitR4imkF4ZcGBm7u1IHXB8=", 
				"qJ5mDP36UotvDk4mVacrB7vFdg+gRu9R8IgO8vRjvJs=", 
				"skGlCusvD2hTPih7o1QNx78IFEsuVzGGwp7U6Ix5Mgc=", 
				"1VHoNs8uzdOjBT1ySLGICSLvZt0ewC1C+h8qrDcLJ9E=", 
				"SeNYqmxjRC+N5GqAK8odvoxObs793I2jFJJb/Y2H0Y0=", 
				"1K/luHV6LaFXNRZEugP2fMCkhWLHrjVGnhzl5xRL0Ts=", 
				"8fuYZ+P6D2bE3dVcffrgCDy2ZgZd6hhboxh4mR3SpsE=", 
				"w4HG0EXjmWZMC1rB7bbizSokkGJCLNja+JWDQfKIAT0=", 
				"xYaNiEjX59Rn1taai17GxkmEx78d+X/FSnaS3sEUVi8=", 
				"no/1Pcf3wiYoY1Ym4evFSWGs99rawg1WlfIp/Y2OdvQ=", 
				"RsYA3ZE/rP/neBnPwtdaAaLGb6xJB7MOJ4RWKarDctA=", 
				"TmWhhy+anj3GgSaJ3KgCIfUrkeYFHpCvdxjcU/IRNCY=", 
				"hwzVfFtTFwjdz7YJc94W/rn4e3umSr17XHACmCgt9T0=", 
				"Uob3wyskuN3VcIaMDxKNY3K8RLYYSy7rrripROLqhWA=", 
				"z5Jr3+hwZeO8+nEW3YgtRrr1mkhPDyIXUgMbteK3bPc=", 
				"MPpWX6Jhqy1o732ig5vYkSPHMe1OvgF9kgRyIKRrvug=", 
				"/VvfgC8AyBwPZMLAWBccWZWZnHMdVmOiXH+xsVJWBf8=", 
				"GH8klZpZxp0p6kvPGs8/ZnnZd7+QtQfCC48xZ2zW6Sg=", 
				"XBprDZ6EmSJt4nDrwAoPmuXpALp+uNbngdt5fgm/+08=", 
				"mFOL9TLbMn4OhHUs1EbnXcmhSoCb9pMPHvEzvcXnh2o=", 
				"gebuQWB1vzCTZf8loj+P5RPqLRO3qx4oK/wF1Mgou/Y=", 
				"sEuAnqmUifYKqycaUK/AnRWPMgYDY4Br4mr0CibUD+Q=", 
				"oMaTv6Nad9AGIL7J9NP5mjAea51vhjXfw1nI9hDcSQE=", 
				"i0LW3tDVjinR8yb61xUZrVS/AnOHaIUqsvTYPjGd6OE=", 
				"nkb/nDA9s+qu6GTeXR8xjoi4F2EkqEZYerYFpCjgP8k=", 
				"xxdIAR/TZRJvQDuS9KHH917rFbgjLqs7WDXVU67FhmE=", 
				"fWATxWApDEy2rYa8QLwtZH3XhzjmWASjJ0viLrfUb9s=", 
				"ok0y0dvlloHkV0wu35dqwkH181RzqdFsbFbeVntU34E=", 
				"IW3k3Vopff5PtE3yX3Td4kYk99yebze08jzwuZJhM00=", 
				"+C9UDfHt8wp5OOpM4f49d6RADrz7YiLtPZ/JAqGardY="
			};
			// These must stay byte-for-byte the same as the ones that produced the list, or no
			// input can match.
			string passPhrase = "Pas5pr@se";
			string saltValue = "s@1tValue";
			string hashAlgorithm = "SHA1";
			int passwordIterations = 2;
			string initVector = "@1B2c3D4e5F6g7H8";
			int keySize = 256;
			// Encrypting the input once lets the loop compare ciphertexts without decrypting any
			// entry.
			string text = DrawingTest.Lockbox.Encrypt(s, passPhrase, saltValue, hashAlgorithm, passwordIterations, initVector, keySize);
			string[] array2 = array;
			int i = 0;
			// Linear scan that stops at the first match; duplicate entries change nothing.
			while (i < array2.Length)
			{
				string text2 = array2[i];
				if (text2 == text)
				{
					bool result = true;
					return result;
				}
				i++;
			}
			return false;
		}
	}
}
