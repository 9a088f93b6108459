using System;
using Microsoft.Xna.Framework;

namespace sleep
{
    /// <summary>
    /// when in this state, the player can move in the left adn right direction and is currently leaping into the air
    /// </summary>
	public class JumpState : PlayerState
	{
		/// <summary>
		/// Horizontal speed cap; JumpEnded compares it to RunSpeed to pick the matching FallState.
		/// </summary>
		float moveSpeed;
		float jumpTime;
		float maxJumpTime;
		float jumpVelocity;
		
		public JumpState(Entity e) {
			entity = e;
			moveSpeed = entity.info.WalkSpeed;
			maxJumpTime = entity.info.MaxJumpTime;
			jumpVelocity = entity.info.JumpLaunchVelocity;
		}

		/// <summary>
		/// The bool is never read; choosing this overload is what gives the run speed cap.
		/// </summary>
		public JumpState(Entity e, bool running) {
			entity = e;
			moveSpeed = entity.info.RunSpeed;
			maxJumpTime = entity.info.MaxJumpTime;
			jumpVelocity = entity.info.JumpLaunchVelocity;
		}

		public JumpState(Player p, float maxTime, float upVel) {
			avatar = p;
			entity = p; 
			moveSpeed = entity.info.WalkSpeed;
			maxJumpTime = maxTime;
			jumpVelocity=upVel;
		}

		public override void Update (GameTime gameTime)
		{
			Vector2 velocity = entity.Velocity;

			//if you hit your head against the ceiling, end jump and go into fall state	
			if (!entity.hasTouchedCeiling) {
				// The timer advances before the check, so the first frame with elapsed time counts
				// toward maxJumpTime.
				jumpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;						
				//if still in jumping interval, continue going up
				if (0.0f < jumpTime && jumpTime <= maxJumpTime) {
					velocity.Y = jumpVelocity;
					entity.Velocity = velocity;
				}
				//else stop going up, enter fall state
				else {
					JumpEnded();
				}
			}
			else {
				JumpEnded(); 
			}
			//get current physics properties for the jump state
			ApplyPhysics (gameTime);			
		}	
		
		private void JumpEnded() {
			Vector2 v = entity.Velocity;
			v.Y = 0.0f;
			entity.Velocity = v;
			
			//initialize jump timer
			jumpTime = 0.0f;
			
			//reset condition
			entity.hasTouchedCeiling = false;
			
			// Run speed is detected by value, so if WalkSpeed equals RunSpeed the run variant is
			// always chosen.
			if (moveSpeed == entity.info.RunSpeed)
				entity.CurrentState = new FallState(entity,entity.GravityAcceleration,true);
			else
				entity.CurrentState = new FallState(entity,entity.GravityAcceleration);
		}

		public override void ApplyPhysics (GameTime gameTime)
		{
			float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
			
			Vector2 velocity = entity.Velocity;
			//move either right or left depending on direction
			velocity.X += entity.movement* entity.info.WalkAccel * elapsed;
			
			if (entity.movement == 0.0f) {			
				velocity.X *= entity.info.AirDragFactor;
			}
			
			// Limits horizontal speed to the speed this jump started with, in both directions.
			velocity.X = MathHelper.Clamp(velocity.X,-moveSpeed,moveSpeed);
					
			entity.PreviousPosition = entity.Position;
			
			// Position is rounded to whole pixels each frame, so a move smaller than half a pixel
			// is lost entirely.
			entity.Position += velocity * elapsed;
			//round position to nearest integer
			entity.Position = new Vector2((float)Math.Round(entity.Position.X),
			                              	(float)Math.Round(entity.Position.Y));
			
			//if position has not changed, no acceleration in that direction
			//LEFT/RIGHT
			if (entity.Position.X == entity.PreviousPosition.X)
				velocity.X = 0;
			//UP/DOWN
			if (entity.Position.Y == entity.PreviousPosition.Y)
				velocity.Y = 0;
			entity.Velocity = velocity;
		}
	}
}
