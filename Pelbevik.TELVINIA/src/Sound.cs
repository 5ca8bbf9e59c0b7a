/*
 * Plays a sound file through PlaySound in coredll.dll. The constructor keeps the path, and Play
 * passes it with SND_FILENAME | SND_ASYNC, so the call returns without waiting for playback.
 */
using System;
using System.Runtime.InteropServices;

namespace Pelbevik.TELVINIA
{
	/// <summary>
	/// 사운드 파일을 재생합니다.
	/// </summary>
	public class Sound
	{
		private const int SND_ASYNC = 0x0001;
		private const int SND_FILENAME = 0x00020000;

		[DllImport("coredll.dll", EntryPoint = "PlaySound", SetLastError = true)]
		private static extern bool PlaySound(string szSound, IntPtr hMod, int nFlags);

		private string m_strFileName;

		public Sound(string strFileName)
		{
			m_strFileName = strFileName;
		}

		public void Play()
		{
			PlaySound(m_strFileName, IntPtr.Zero, SND_FILENAME | SND_ASYNC);
		}
	}
}
