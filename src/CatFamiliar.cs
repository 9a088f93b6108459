/*
 * Keeps a cat companion following its target entity and, when ordered, striking an enemy it
 * touches. The constructor stores the player as the target and builds three reusable cat states.
 * It starts the cat in a plain IdleState, loads its sprites and hit box, then resets it and
 * registers it with its room. Each Update advances the sprite, resolves entity contacts and
 * updates the current state. It then picks an animation from the state's type name and pushes the
 * cat out of room geometry. StateMachineDecision turns the state's distance and delta into a
 * movement value and state swaps.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Renderers;
using System.Collections.Generic;

namespace sleep
{
    public class CatFamiliar : Entity
    {

        public Animation idleAnimation;
        public Animation walkAnimation;
        public Animation standAnimation;
        public Animation attackAnimation;

        /// <summary>
        /// Built once and reused, so checks such as CurrentState == attackState compare by
        /// reference.
        /// </summary>
        private CatState idleState, followState, attackState;

        public CatFamiliar(Microsoft.Xna.Framework.Content.ContentManager cm, Vector2 position, Entity player, Room room)
        {
            Position = position;
            target = player;
            IsUnderPlayerControl = false;

            //Cat States
            
            idleState = new CatIdleState(this);
            followState = new CatFollowState(this);
            attackState = new CatAttackState(this);

            //Brain
            CurrentState = new IdleState(this);
            //Body
            LoadContent(cm);
            info = new CatMovementInfo();
            // Reset plays defaultAnimation, which LoadContent sets, so this order is required.
            Reset(position);
            SetCurrentRoom(room);
        }

        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager cm)
        {
            defaultAnimation = new Animation(cm.Load<Texture2D>(@"Sprites/sasami/runAnimation"), 67, .2f, true);
            walkAnimation = new Animation(cm.Load<Texture2D>(@"Sprites/sasami/runAnimation"), 67, .1f, true);
            idleAnimation = new Animation(cm.Load<Texture2D>(@"Sprites/sasami/sitAnimation"), 39, .1f, true);
            standAnimation = new Animation(cm.Load<Texture2D>(@"Sprites/sasami/standAnimation"), 52, .1f, true);
            attackAnimation = new Animation(cm.Load<Texture2D>(@"Sprites/sasami/attackAnimation"), 67, .1f, true);

            //A slightly smaller rect to test with, this should be used as default.
            int width = 57;
            int left = 5;
            int height = 30;
            int top = 4;
            // Hit box inside the sprite frame: 57 by 30 pixels, 5 right and 4 down from the
            // frame's corner. BoundingRect and PixelDataRect use it instead of the whole frame.
            localBounds = new Rectangle(left, top, width, height);
        }

        public override void Reset(Vector2 position)
        {
            base.Reset(position);
            Velocity = Vector2.Zero;
            sprite.PlayAnimation(defaultAnimation);
        }

        public override void StateMachineDecision()
        {
            // Captured before any switch below, so the later checks see the state that was current
            // on entry.
            string state = GetType(CurrentState);
            // Beyond 150 the cat steers by the sign of delta.X. Under 100 it halts. Between the
            // two, movement keeps its last value.
            if (CurrentState.distance > 150)
            {
                if (CurrentState.delta.X < 0)
                {
                    movement = -1f;
                }
                else if (CurrentState.delta.X > 0)
                {
                    movement = 1f;
                }
                // Negative Y is up on screen, so a target more than 100 above starts a jump.
                if (CurrentState.delta.Y < -100)
                {

                    CurrentState = new JumpState( this);
                }

            }
            else if (CurrentState.distance < 100)
            {
                movement = 0f;
            }
            if (CurrentState.distance > 400)
            {
                // Doubles whatever movement holds; e.g. a negative delta.X at distance 450 gives
                // -1, then -2.
                movement *= 2;
            }

            // Because state is the entry name, a FallState that just switched to a jump above is
            // still replaced here.
            if (state == "FallState")
            {
                CurrentState = new JumpState( this, true);
            }
            else if (state == "KnockBackState")
            {
                CurrentState = new IdleState(this);
            }
            else if (state == "ThrownState")
            {
                CurrentState = new IdleState(this);
            }
        }

        public override void Update(GameTime gameTime, List<Entity> entities)
        {
            // Runs before the IsActive check, so the sprite animates even while the cat is
            // inactive.
            base.Update(gameTime);
            if (!IsActive) return;
            HandleEntityCollision(entities);
            CurrentState.Update(gameTime);
            DecideCurrentAnimation(gameTime);

            // Runs after the state update, so this frame's position is corrected against the room
            // before drawing.
            HandleRefinedWorldCollision();
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch,Camera2D camera, Renderer particleRenderer )
        {
            if (!IsActive) return;
            // Mirrors the texture while moving right. At zero X velocity, flip keeps its last
            // value.
            if (Velocity.X > 0)
            {
                flip = SpriteEffects.FlipHorizontally;
            }
            else if (Velocity.X < 0)
            {
                flip = SpriteEffects.None;
            }
            sprite.Draw(gameTime, spriteBatch, camera.Transform(Position), flip);
            
        }

        public void Attack()
        {
            CurrentState = attackState;
        }
        private void DecideCurrentAnimation(GameTime gameTime)
        {
            string state = GetType(CurrentState);
            // Names arrive without the "sleep." prefix. Any state not listed leaves the current
            // animation playing.
            if (state == "IdleState" || state == "CatIdleState")
            {
                sprite.PlayAnimation(idleAnimation);
            }
            else if (state == "WalkState" || state == "CatFollowState")
            {

                sprite.PlayAnimation(walkAnimation);
            }
            else if (state == "CatAttackState")
            {
                sprite.PlayAnimation(attackAnimation);
            }
            else if (state == "FallState")
            {
                sprite.PlayAnimation(attackAnimation);
            }
        }
        public override void DecideEntityCollisionResolution(Entity e)
        {
            string name = e.GetType().ToString();
            // Exact runtime type name, so subclasses of Enemy don't match.
            if (name == "sleep.Enemy")
            {
                // A hit costs 3 health and drops back to idleState, so each Attack call damages at
                // most one enemy.
                if (CurrentState == attackState)
                {
                    e.TakeDamage(3);
                    CurrentState = idleState;
                }
            }
        }
        public CatState getIdleState()
        {
            return idleState;
        }
        public CatState getFollowState()
        {
            return followState;
        }
        public CatState getAttackState()
        {
            return attackState;
        }
    }
}
