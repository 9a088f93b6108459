#region File Description
//-----------------------------------------------------------------------------
// Ball.cs:
//
//		A ball that the player can throw and pick up.
//
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ProjectMercury.Renderers;
using ProjectMercury.Emitters;
using ProjectMercury;
using ProjectMercury.Modifiers;
#endregion

namespace sleep
{
	/// <summary>
	/// A throwable entity that sits idle until grabbed or thrown. While thrown or held it damages
	/// enemies it touches, then stops.
	/// </summary>
	public class Ball : Entity
	{
		/// <summary>
		/// LoadContent must run before Reset, because Reset plays defaultAnimation, which
		/// LoadContent creates. The states read their walk and jump values from the
		/// PlayerMovementInfo.
		/// </summary>
		public Ball(ContentManager cm, Room r, Vector2 position, Vector2 vel)
		{
			LoadContent(cm);
						
			CurrentRoom = r;
			Reset(position,vel);			
			IsActive = true;			
			Velocity = vel;
			
			info = new PlayerMovementInfo();
			
			IsEntityCollidable = true;
			CurrentState = new IdleState(this);
		}

		public void LoadContent(ContentManager cm)
		{

			defaultAnimation = new Animation(cm.Load<Texture2D>("Items/ball"),47,1.0f,true);
			sprite.PlayAnimation(defaultAnimation);
			
			// With a 47-pixel frame and a 43-pixel box, left = (47-43)/2 = 2 and top = 2,
			// insetting the collision box 2 pixels on each side.
			int width = 43;
			int left = (47 - width) / 2;
			int height = 43;
			int top = (47 - height) / 2;
			localBounds = new Rectangle(left, top, width, height);
		}

		public void Reset(Vector2 position, Vector2 vel)
		{
			Position = position;
			Velocity = vel;
			IsActive = true;
			sprite.PlayAnimation(defaultAnimation);
		}
		/// <summary>
		/// A position-only reset also zeroes the velocity.
		/// </summary>
		public override void Reset(Vector2 position)
		{
			Reset(position,Vector2.Zero);
		}

		public override void Update(GameTime gameTime,List<Entity> entities)
		{
			// The state moves the ball first, then world collision corrects it. Entity collision
			// runs last and may replace the state for the next frame.
			base.Update(gameTime);
			CurrentState.Update (gameTime);
			
			HandleRefinedWorldCollision();			
			HandleEntityCollision (entities);
			
			sprite.PlayAnimation(defaultAnimation);
		}
		
		
		//react to entities colliding with you!
		public override void DecideEntityCollisionResolution(Entity e) {
			// Any entity contact clears horizontal input movement.
			movement = 0.0f;
			
			// GetType(e) is compared against short type names here, while StateMachineDecision
			// compares full names with the "sleep." prefix.
			string entType = GetType(e);
			
			//Take damage if hit by a sphere deliberately
			if (entType == "HurtSphere") {
				CurrentState = new KnockBackState(this);
			}
			
			if (entType == "Enemy") {
				string myState = GetType(CurrentState);
				// Only a thrown or held ball hurts; an idle one touching an enemy does nothing.
				if (myState == "ThrownState" || myState == "GrabbedState") {
					e.TakeDamage(5);
					
					//deactivate the ball
					Velocity = Vector2.Zero;
					CurrentState = new IdleState(this);
				
					//If the enemy is not held, flag it for destruction
					if (!e.IsUnderPlayerControl) {
						// The enemy loses entity collision and targets the ball before entering
						// knockback.
						e.IsEntityCollidable=false;
						e.target=this;
						e.CurrentState = new KnockBackState(e);						
					}
				}
			}
		}
		
		public override void StateMachineDecision ()
		{
			string state = CurrentState.GetType().ToString();
			//Stop moving once you hit a wall
			if (state == "sleep.KnockBackState") {
				CurrentState = new IdleState(this);
			}
			
			//lose velocity after being thrown
			if (state == "sleep.ThrownState") {
				CurrentState = new IdleState(this);
			}
			
		}

		public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera, Renderer particleRenderer)
		{
			// Inactive balls are skipped entirely.
			if(!IsActive) return;
			
			sprite.Draw(gameTime, spriteBatch, camera.Transform(Position), flip);
		}
		
		public Ball SpawnItem(Vector2 pos, Room rm){
			// Reuses this instance rather than creating one, placing it 25 pixels above pos.
			// Velocity and state are left as they were.
			Position = new Vector2 (pos.X, pos.Y - 25);
			CurrentRoom = rm;
			IsActive = true;
			IsEntityCollidable=true;
			
			return this;
		}	

		public override void SetToSubmissive (Entity e)
		{
			// The grabbing entity becomes the target that GrabbedState follows.
			target=e;
			IsUnderPlayerControl=true;
			CurrentState = new GrabbedState(this, target);
		}
	}
}
