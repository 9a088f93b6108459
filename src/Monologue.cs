using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace sleep
{
	public class Monologue : CinemaState
	{
		private string completeText;
		private int textCounter;
		private float counter;
		
		private float delay;
		private bool advance;
		
		Color thoughtColor = Color.White;
		public Monologue (Cinema c, float charDelay, string toDisplay, bool adv)
		{
			advance = adv;
			cinemaObject = c;
			completeText = toDisplay;
			
			delay = charDelay;
			counter = 0.0f;
			textCounter = 0;
		}
		
		public Monologue (Cinema c, float charDelay, string toDisplay)
		{
			advance=true;
			cinemaObject = c;
			completeText = toDisplay;
			
			delay = charDelay;
			counter = 0.0f;
			textCounter = 0;
		}
		
		public Monologue (Cinema c, float charDelay, string toDisplay, Color clr)
		{
			thoughtColor = clr;
			advance = true;
			cinemaObject = c;
			completeText = toDisplay;
			
			delay = charDelay;
			counter = 0.0f;
			textCounter = 0;
		}

		
		
		/// <summary>
		/// Timed variant has no text, so Update shows an empty thought and moves on.
		/// </summary>
		public Monologue(Cinema c, float time) {
			advance = true;
			cinemaObject = c;
			completeText = "";
			stateTimer = TimeSpan.FromSeconds(time);
		}
		
		public void SetTimer(float time) {
			stateTimer = TimeSpan.FromSeconds(time);
		}
		
		public override void Update (GameTime gameTime, SleepGame game)
		{
			base.Update (gameTime, game);
			
			//Speed up text if spamming A
			float actualDelay;
			// A status of Pressed or later makes each character appear almost at once, ignoring the
			// scene's delay.
			if (controller.A.Status() >= ButtonAction.Pressed)
				actualDelay=0.002f;
			else
				actualDelay = delay;
			
			// One character is revealed per elapsed delay, at most one per frame. The world
			// updates on every frame either way.
			if (counter < actualDelay) {
				counter += (float)gameTime.ElapsedGameTime.TotalSeconds;
			}
			else {
				counter = 0.0f;				
				// Using <= makes the last call show the whole text. One more delay then passes
				// before the scene advances, e.g. "Hi" takes 4 ticks.
				if (textCounter <= completeText.Length) {
					game.SetThoughtText(completeText.Substring(0,textCounter++),thoughtColor);					
				}
				else {
					// With advance false the state stays here after the text ends, and something
					// else must replace it.
					if (advance)cinemaObject.AdvanceScene();
				}
	
			}
	
		game.UpdateZone(gameTime);
		game.UpdateCamera(gameTime);
				
		}
	}
}
