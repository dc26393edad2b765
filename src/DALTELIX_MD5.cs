namespace MD5
{
	// RFC 1321 style init / update / final over chars (one byte each); the framework's MD5 does the hashing.
	public class MD5
	{
		System.Collections.Generic.List<byte> buffer;
		byte[] digest;

		public void init()
		{
			buffer = new System.Collections.Generic.List<byte>();
			digest = null;
		}

		/// <summary>
		/// Each char contributes only its low byte, and init must run first or buffer is null.
		/// </summary>
		public void update(char[] input, ulong inputLen)
		{
			for (ulong i = 0; i < inputLen; i++)
				buffer.Add((byte)input[i]);
		}

		public void md5final()
		{
			digest = System.Security.Cryptography.MD5.HashData(buffer.ToArray());
		}

		// 32 lower-case hex characters.
		public string toHexString()
		{
			return System.Convert.ToHexStringLower(digest);
		}
	}
}
