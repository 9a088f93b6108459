/*
 * Title scene that starts the theme song at full volume on its first update. It then fades the
 * logo's alpha in by 1 per update, holds it for 200 updates, fades it out by 1 per update, and
 * finally advances the cinema.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace sleep
{
	public class Logo : CinemaState
	{
		Texture2D logo;
		Vector2 logoPosition;
		
		bool fadingIn=true;
		int countingUp = 0;
		
		Color renderLogoColor;
		bool songPlaying = false;
		
		public Logo (Cinema c,SleepGame game)
		{
			cinemaObject = c;
			
			logo = game.Content.Load<Texture2D>("Overlays/sleep_title");
			logoPosition = new Vector2(450,100);
			renderLogoColor = new Color(255, 255, 255, 0);
		}
		
		public override void Update (GameTime gameTime, SleepGame game)
		{
			base.Update (gameTime, game);
			if (!songPlaying) {
				game.SetVolume(1.0f);
				game.PlaySong("theme");
				songPlaying=true;
			}
			
			// From alpha 0 the fade-in takes 255 updates. Once the hold branch clears fadingIn,
			// the fade-out runs, and at alpha 0 AdvanceScene is called on each update that reaches
			// it.
			if (fadingIn && renderLogoColor.A < 255) {
				renderLogoColor.A +=1;
			}
			else {
				if (countingUp < 200) {
					countingUp++;
					fadingIn = false;
				}
				else {
					if (renderLogoColor.A > 0) {
						renderLogoColor.A-=1;
					}
					else {
						cinemaObject.AdvanceScene();
					}
				}
			}
		}
		
		public override void Draw (SleepGame game,GraphicsDeviceManager graphics, GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera)
		{
			spriteBatch.Draw(logo, logoPosition, renderLogoColor);
			base.Draw (game, graphics, gameTime, spriteBatch, camera);
		}
	}
}
