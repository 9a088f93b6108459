/*
 * Defines a walking enemy that turns around at walls, room edges and large vertical drops, and can
 * be grabbed and released by another entity. Taking damage plays a hurt sound. On death it raises
 * Fire with its death position and room, sprays a particle burst, and returns to where it was
 * created. Update always advances the particle emitters, but freezes the body while the timer runs
 * or the enemy is inactive. Draw renders particles in screen space and then the sprite.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ProjectMercury;
using ProjectMercury.Renderers;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;

namespace sleep
{
	public class Enemy : Entity
	{
		// Constants
		const float MaxWaitTime = 0.5f;   // How long it stays where it lands in seconds
		const float MoveSpeed = 120.0f;   // Walking speed in pixels per second
		
		// Animations
		private Animation runAnimation;
		private Animation heldAnimation;
		private Animation idleAnimation;
		public Affinity affinity;

		// Sounds
		SoundEffect hitSound;

		/// <summary>
		/// Subscribers receive the position and room from the moment of death, because OnDeath
		/// raises this before the enemy is reset.
		/// </summary>
		public delegate void FireDelegate (Vector2 pos, Room rm);
        // this example uses the micosoft event pattern
        public event FireDelegate Fire;
		Vector2 startingPosition;
		
		private FaceDirection direction = FaceDirection.Left;	
		
		public Enemy(ContentManager cm, Vector2 position, Room room)
		{
			startingPosition = position;
			Position = startingPosition;
			CurrentRoom =room;
			target = null;
			
			
			// The states read their speeds and jump values from this movement info.
			info = new EnemyMovementInfo();
			
			// LoadContent also sets CurrentState and target, so after construction target is this
			// enemy, not null.
			LoadContent(cm);

			IsUnderPlayerControl = false;
			
			IsEntityCollidable=true;
			
			affinity = new Affinity();

		}
		
		public void LoadContent(ContentManager Content)
		{	
			// Load Animations
			runAnimation = new Animation(Content.Load<Texture2D>("Sprites/Enemys/RollyGuy/walk"),  47, 0.2f, true);
			heldAnimation = new Animation(Content.Load<Texture2D>("Sprites/Enemys/RollyGuy/held"),47,0.2f,true);
			defaultAnimation = new Animation (Content.Load<Texture2D>("Sprites/Enemys/RollyGuy/walk"),47,0.2f, true);
			idleAnimation = defaultAnimation;
			sprite.PlayAnimation(idleAnimation);
			// Load sounds
			hitSound = Content.Load<SoundEffect>("Sounds/hurt");

	
			
			// Calculate bounds within texture size.
			int width = 46;
			// Integer division makes (47-46)/2 equal 0, so left and top are both 2 and the
			// 46-pixel box spans 2 to 48.
			int left = (47 - width) / 2 + 2;
			int height = 46;
			int top = (47 - height) / 2 + 2;
			localBounds = new Rectangle(left, top, width, height);
			
			
			// OnDeath triggers particleEmitters[0], so adding another emitter ahead of this one
			// would change which burst plays on death.
			Emitter blood = CreateEmitter(1000,100,50,25,2,10,Color.White,1.0f);
			LoadParticleTexture(blood,Content,"particles/particle");
			
			//load particle effect 
			ColourModifier colourMod1 = new ColourModifier();
			colourMod1.InitialColour = new Color(255,50,100).ToVector3();
			colourMod1.UltimateColour = Color.Black.ToVector3();
			blood.Modifiers.Add(colourMod1);
			
			ScaleModifier scaleMod = new ScaleModifier();
			scaleMod.InitialScale = (float)blood.ReleaseScale;
			scaleMod.UltimateScale = 0.05f;
			blood.Modifiers.Add(scaleMod);
			
			LinearGravityModifier grav = new LinearGravityModifier();
			grav.Gravity = new Vector2(0,1000);
			blood.Modifiers.Add (grav);
			
			particleEmitters.Add(blood);
			

			CurrentState = new IdleState(this);
			// Targeting itself is the unheld condition; SetToActive restores the same value when
			// released.
			target=this;	
		}	

		
		public override void StateMachineDecision() {
			string state = CurrentState.GetType().ToString();
			// An idle enemy is given positive movement; Update flips its sign to reverse
			// direction.
			if (state == "sleep.IdleState") {
				movement = 1.0f;
				
			}	
			
			//Stop moving once you hit a wall
			if (state == "sleep.KnockBackState") {
				CurrentState = new IdleState(this);
			}
			
			//lose velocity after being thrown
			if (state == "sleep.ThrownState") {
				CurrentState  = new IdleState(this);
			}
		}
		
		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
			// The timer counts down to zero and is clamped there. While it is positive only the
			// emitters update, so a death burst still animates while the body waits.
			timer -= gameTime.ElapsedGameTime;
			if (timer < TimeSpan.Zero) timer = TimeSpan.Zero;
			
			UpdateEmitters(gameTime);

			if (!IsActive || timer > TimeSpan.Zero) return;
			

			
			CurrentState.Update(gameTime);
			HandleRefinedWorldCollision();
			DecideCurrentAnimation(gameTime);
			
			// Each condition negates movement independently, so two in the same frame cancel out.
			// For example, hitting a wall while past the right edge leaves the direction
			// unchanged. The vertical check flips on a rise of more than 30 or a drop of more than
			// 34 in one step; rising from Y 100 to 65 is 35 and reverses.
			if(hasHitWall) movement *= -1;
			
			
			//check if the room is at the end of the room
			if (Position.X < CurrentRoom.BoundingRectangle.Left) movement *= -1;
			else if (Position.X > CurrentRoom.BoundingRectangle.Right) movement *= -1;

			if (PreviousPosition.Y - Position.Y > 30.0f || Position.Y - PreviousPosition.Y > 34.0f) movement *= -1;
		}
		/// <summary>
		/// Matches on the short state name; any other state keeps whatever animation is already
		/// playing.
		/// </summary>
		private void DecideCurrentAnimation(GameTime gameTime){
			string entState = GetType (CurrentState);
			if (entState == "IdleState"){
				sprite.PlayAnimation(idleAnimation);
			}
			else if (entState == "GrabbedState"){
				sprite.PlayAnimation(heldAnimation);
			}
			else if (entState == "WalkState"){
				sprite.PlayAnimation(runAnimation);
			}
		}
		public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera, ProjectMercury.Renderers.Renderer particleRenderer)
		{
			// Ends the caller's batch so the particle renderer can draw, then begins a new
			// Deferred, NonPremultiplied batch. The caller must therefore have a batch begun.
			// Particles are moved into screen coordinates for rendering and moved back afterwards,
			// so their simulation stays in world space.
			spriteBatch.End();
			//Draw particles first
			foreach(Emitter particleEmitter in particleEmitters) {
				for(int i = 0; i < particleEmitter.Particles.Length; i++)
				{
					particleEmitter.Particles[i].Position = camera.Transform(particleEmitter.Particles[i].Position);
				}
				particleRenderer.RenderEmitter(particleEmitter);
						for(int i = 0; i < particleEmitter.Particles.Length; i++)
						{
							particleEmitter.Particles[i].Position = camera.TransformBack(particleEmitter.Particles[i].Position);
						}
			}
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
			// This return comes after Begin, so the batch is restarted even when the sprite is
			// skipped.
			if(!IsVisible || !camera.IsObjectVisible(BoundingRect)) return;
			
			// A zero horizontal velocity keeps the previous flip.
			if(Velocity.X >0) flip = SpriteEffects.FlipHorizontally;
			if(Velocity.X<0) flip=SpriteEffects.None;
		
			
			sprite.Draw(gameTime,spriteBatch,camera.Transform(Position),flip);
		}
		
		// Update baddy movement and location.
		private void Follow()
    	{
			//vars
			float deltaX, deltaY,dist;
			Vector2 currentPos = Position;
			Vector2 v = Velocity;
			
			deltaX = target.Position.X - currentPos.X;
			deltaY = target.Position.Y - currentPos.Y;
			// The added 1 keeps the divisor above zero when on top of the target. For a delta of
			// (3,4), dist is 6; velocity gains 0.99 times (0.5, 0.667) and is then scaled by 0.9.
			// Steps are per call, not scaled by elapsed time.
			dist = (float)(Math.Sqrt(deltaX*deltaX+deltaY*deltaY) + 1);

			//determine componenets
			v.X  += deltaX/dist*0.99f;//should be some constant 'drag'
			v.Y += deltaY/dist*0.99f;
			
			//apply decay to each component that doesnt depend on distance
			v.X *= 0.9f;
			v.Y *= 0.9f;

			//apply to current Position
			currentPos.X += v.X;
			currentPos.Y += v.Y;
			
				Position = currentPos;
				Velocity = v;
	    }
		
		private void PlayHitSound()
		{
			hitSound.Play();
		}
		
		
		public override void DeathHasArrived ()
		{
			base.DeathHasArrived ();
		}
		
		public override void OnDeath ()
		{
			Fire(Position,CurrentRoom);
			base.OnDeath ();
			IsUnderPlayerControl = false;
			CurrentState = new IdleState(this);
			
			// The burst appears 8 pixels above the death position, which is read before Reset
			// moves the enemy back to its start.
			particleEmitters[0].Trigger(new Vector2(Position.X,Position.Y -8f));
			
			Reset(startingPosition);
		}
		
		public override void TakeDamage ()
		{
			TakeDamage(1);
			
		}
		public override void TakeDamage (int damage)
		{
			// Every damage amount, including the parameterless overload, plays the hit sound
			// before the base class applies it.
			PlayHitSound();
			base.TakeDamage (damage);
		}
		
		public override void SetToSubmissive (Entity e)
		{
			target=e;
			IsUnderPlayerControl=true;
			CurrentState = new GrabbedState(this, target);
		}
		
		public override void SetToActive (Entity e)
		{
			// Releasing the enemy leaves its current state as is; only the target and control flag
			// change.
			target = this;
			IsUnderPlayerControl = false;
		}
	}

}
