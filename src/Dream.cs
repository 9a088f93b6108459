/*
 * Pairs a zone with a room number, forming one entry of a dream sequence.
 */
namespace sleep
{
	public class Dream
	{
		public ZoneName zone;
		public int room;
		public Dream (ZoneName z, int r)
		{
			zone = z;
			room = r;
		}
	}
}
