/*
 * Cinema scene that moves the camera in a straight line at constant speed. The path runs from the
 * camera centre, read at construction or in SetPan, to a destination over a given time. Each
 * update unlocks the camera, steps its centre, updates the zone and camera, relocks it, and counts
 * the timer down.
 */
using System;
using Microsoft.Xna.Framework;

namespace sleep
{
	public class PanCamera : CinemaState
	{
		private Vector2 origin;
		private Vector2 dest;
		private Vector2 velocity;
		
		/// <summary>
		/// This constructor leaves velocity zero, so the camera stays still until SetPan is called.
		/// </summary>
		public PanCamera (Cinema c)
		{
			cinemaObject = c;
		}
		
		public PanCamera (Cinema c, Vector2 finalPos, float time)
		{
			cinemaObject = c;
			origin = cinemaObject.GetCameraCenterPosition();
			dest = finalPos;
			stateTimer = TimeSpan.FromSeconds(time);
			Calculate();
		}
		
		public void SetPan(float time, Vector2 finalPos) {
			stateTimer = TimeSpan.FromSeconds(time);
			dest = finalPos;
			origin = cinemaObject.GetCameraCenterPosition();
			Calculate();
		}
		
		/// <summary>
		/// Velocity is distance over duration. For example, origin (0,0), destination (300,150) and
		/// 3 seconds give (100,50) per second.
		/// </summary>
		private void Calculate() {
			velocity = dest - origin; 
			velocity.X /= (float)stateTimer.TotalSeconds;
			velocity.Y /= (float)stateTimer.TotalSeconds;
		}
		
	
		//Moves the camera in a straight line from an origin point to the destination point	
		public override void Update (GameTime gameTime, SleepGame game)
		{
			base.Update(gameTime, game);
			game.camera.UnlockCamera();
			Vector2 newCameraPosition = game.camera.GetCameraCenter();
			// Scaling by frame time makes the total travel match the requested distance when the
			// frames add up to the full duration.
			newCameraPosition.X += velocity.X * (float)gameTime.ElapsedGameTime.TotalSeconds;
			newCameraPosition.Y += velocity.Y * (float)gameTime.ElapsedGameTime.TotalSeconds;
			
			game.UpdateZone(gameTime);
			game.UpdateCamera(gameTime, newCameraPosition);
			game.camera.LockCamera();
			UpdateTimer(gameTime);
		}
	}
}
