/*
 * Plain mutable record of one satellite's number, elevation, azimuth and SNR.
 */
namespace Pelbevik.TELVINIA
{
	public class SatelliteInfo
	{
		public string SatelliteNumber;
		public int Elevation;
		public int Azimuth;
		public int SNR;

		/// <summary>
		/// Fields keep their defaults: a null number and zeros elsewhere.
		/// </summary>
		public SatelliteInfo()
		{

		}

	}


}
