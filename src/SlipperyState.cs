using System;
using Microsoft.Xna.Framework;

namespace sleep
{
    /// <summary>
    /// Similiar to walk state.  except that it slows when going up hills.  Speed depends on slope.  
    /// </summary>
	public class SlipperyState : State
	{
		private float moveSpeed;
		private float actualMoveSpeed;
		
		/// <summary>
		/// On an incline the speed is multiplied by 0.2, e.g. 120 becomes 24 pixels per second.
		/// </summary>
		private float inclineDrag = 0.2f;
		/// <summary>
		/// Rising more than 3 pixels in one frame counts as climbing.
		/// </summary>
		private int inclineTolerance = 3;
		public SlipperyState(Entity e) {
			entity = e;
			moveSpeed = e.info.WalkSpeed;
			actualMoveSpeed = moveSpeed;
		}
		
		public SlipperyState(Entity e, float speed) {
			entity = e;
			moveSpeed = speed;
			actualMoveSpeed = moveSpeed;
		}
		
		public override void Update (GameTime gameTime)
		{
			base.Update (gameTime);

			//Walk slower up inclines
			if (entity.PreviousPosition.Y - entity.Position.Y > inclineTolerance) {
				actualMoveSpeed = moveSpeed * inclineDrag;
			} else {
				actualMoveSpeed = moveSpeed;
			}
			
			// The state only returns to idle when the entity is both stopped and has no input.
			if (entity.Velocity == Vector2.Zero && entity.movement == 0) {
				entity.CurrentState = new IdleState(entity);
			}
			
			
			ApplyPhysics(gameTime);
		}
		
		
		public override void ApplyPhysics (GameTime gameTime)
		{
			float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
			
			Vector2 velocity = entity.Velocity;
			//move either right or left depending on direction
			velocity.X += entity.movement* actualMoveSpeed * elapsed;
			
			
			//Apply gravity
			velocity.Y = MathHelper.Clamp(velocity.Y + entity.GravityAcceleration*elapsed, -entity.MaxFallSpeed,entity.MaxFallSpeed);
			// Abs keeps the clamp range valid even if a negative speed was passed in.
			velocity.X = MathHelper.Clamp(velocity.X,-Math.Abs(actualMoveSpeed),Math.Abs(actualMoveSpeed));
					
			entity.PreviousPosition = entity.Position;
			
			// Rounding to whole pixels makes a step of 0.5 or less per frame vanish, which zeroes
			// Y velocity below when resting on ground.
			entity.Position += velocity * elapsed;
			//round position to nearest integer
			entity.Position = new Vector2((float)Math.Round(entity.Position.X),
			                              	(float)Math.Round(entity.Position.Y));

			//if position has not changed, no acceleration in that direction
			//UP/DOWN
			if (entity.Position.Y == entity.PreviousPosition.Y)
				velocity.Y = 0;
			entity.Velocity = velocity;
			
		}
	}
}
