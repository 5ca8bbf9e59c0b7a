namespace Pelbevik.Network.Modem
{
	using System;

	public class CommonDefine
	{
		// The maximum count of characters in a path.
		public const int MAX_PATH = 260;

		public const UInt32 INFINITE = 0xFFFFFFFF;
		
		public CommonDefine()
		{
		}
	}
}
