// Stand-in for Unity's SystemInfo and SleepTimeout: the device identifier is a hash of this machine's name, so it
// stays the same from run to run.
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(System.Environment.MachineName));
				return System.Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}

	public class SleepTimeout
	{
		public const int NeverSleep = -1;
	}
}
