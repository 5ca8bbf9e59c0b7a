/*
 * Return codes that the native-call wrappers compare results against; SUCCESS (zero) means the
 * call succeeded.
 */
namespace Pelbevik.Network.Modem
{
	public class ErrorCodes
	{
		public const int SUCCESS = 0;

		public const int INVALID_HANDLE = 6;
		public const int NOT_ENOUGH_MEMORY = 8;
		public const int TOO_SMALL_BUFFER = 603;

		public ErrorCodes()
		{
		}
	}
}
