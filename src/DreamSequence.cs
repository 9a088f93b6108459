/*
 * Holds a fixed, ordered array of two dreams and a cursor into it. ReturnAndAdvance hands out each
 * dream in turn and then keeps returning the last one.
 */
namespace sleep
{
	public class DreamSequence
	{
		Dream[] dreams;
		int dreamCounter;
		
		public DreamSequence ()
		{
			CreateDreams();
		}
		public void AdvanceDream() {
			dreamCounter++;
		}
		
		public Dream ReturnDream() {
			return dreams[dreamCounter];
		}
		public Dream ReturnAndAdvance() {
			
			// After both dreams are taken the counter is 2, so it is pulled back to 1 and the
			// Darkworld dream is returned again on every later call.
			if (dreamCounter >= dreams.Length){
				dreamCounter = dreams.Length-1;
				return dreams[dreamCounter];
			}	
			else {
				return dreams[dreamCounter++];
			}
		}
		
		public void CreateDreams() {
			int count=0;
			dreams = new Dream[2];

			dreams[count++] = new Dream(ZoneName.Home, 5);
			dreams[count++] = new Dream(ZoneName.Darkworld, 5);
		}
	}
}
