/*
 * Holds the player in bed. Each constructor pins the avatar to a bed point offset by the current
 * room's top-left corner, turns off entity collision, resets the four face-button timers and may
 * set the asleep flag. While asleep, Update does nothing beyond the base update. Once awake, the
 * first pressed face button in priority order shows a thought, and CheckPress counts consecutive
 * taps on it. Three taps on one button, or a completed charge, fires that button's action: jump
 * out of bed, go to sleep or change the song.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace sleep
{
    public class InBedState : PlayerState
    {
        /// <summary>
        /// The button tapped last; CheckPress compares against it by reference to tell a repeat tap
        /// from a switch to another button.
        /// </summary>
        private Button lastButtonPressed;
        private Vector2 bedPosition;
        /// <summary>
        /// Starts true, so constructors without a conscious flag leave the player asleep until Wake
        /// is called.
        /// </summary>
        public bool asleep = true;
        private int pressCounter;
        /// <summary>
        /// Taps needed on one button before it acts, e.g. Jump, Jump, Jump fires on the third tap.
        /// </summary>
        private int counterThreshold = 3; 

        public InBedState(Player p)
        {
            avatar = p;
            entity = p;
            avatar.flip = SpriteEffects.None;
            avatar.IsEntityCollidable = false;

            // Default bed point inside the room; a room whose rectangle starts at (1706, 0) puts
            // the bed at (2424, 378).
            Vector2 localBedPosition = new Vector2(718f, 378f); 
            Vector2 roomOffset = new Vector2(avatar.CurrentRoom.BoundingRectangle.X, avatar.CurrentRoom.BoundingRectangle.Y);
            bedPosition = roomOffset + localBedPosition;
            avatar.Position = bedPosition;
            ResetFaceButtonTimers(1.0f);
        }

        public InBedState(Player p, bool conscious)
        {
            // Wake and Sleep touch only the asleep flag, so they can run before avatar is
            // assigned.
            if (conscious)
                Wake();
            else
                Sleep();
            avatar = p;
            entity = p;
            avatar.flip = SpriteEffects.None;
            avatar.IsEntityCollidable = false;

            Vector2 localBedPosition = new Vector2(718f, 378f);
            Vector2 roomOffset = new Vector2(avatar.CurrentRoom.BoundingRectangle.X, avatar.CurrentRoom.BoundingRectangle.Y);
            bedPosition = roomOffset + localBedPosition;
            avatar.Position = bedPosition;
            ResetFaceButtonTimers(1.0f);
        }

        public InBedState(Player p, Vector2 bedPos)
        {
            avatar = p;
            entity = p;
            avatar.flip = SpriteEffects.None;
            avatar.IsEntityCollidable = false;

            Vector2 roomOffset = new Vector2(avatar.CurrentRoom.BoundingRectangle.X, avatar.CurrentRoom.BoundingRectangle.Y);
            // Here the caller supplies the bed point in room-local coordinates, and the room's
            // corner is still added.
            bedPosition = bedPos + roomOffset;
            avatar.Position = bedPosition;
            ResetFaceButtonTimers(1.0f);
        }

        public InBedState(Player p, bool conscious, Vector2 bedPos)
        {
            if (conscious)
                Wake();
            else
                Sleep();
            avatar = p;
            entity = p;
            avatar.flip = SpriteEffects.None;
            avatar.IsEntityCollidable = false;

            Vector2 roomOffset = new Vector2(avatar.CurrentRoom.BoundingRectangle.X, avatar.CurrentRoom.BoundingRectangle.Y);
            bedPosition = bedPos + roomOffset; 
            avatar.Position = bedPosition;
            ResetFaceButtonTimers(1.0f);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            avatar.flip = SpriteEffects.None;

            // While asleep, no face button is read at all.
            if (asleep)
                return;

            //The player is awake but still in the bed
            if (avatar.JumpButton.Status() >= ButtonAction.Pressed)
            {
                // The else-if chain gives Jump priority over Hugs, Hurt and Help, so only one
                // button is handled per frame; each branch is entered for Pressed and any status
                // the enum orders after it.
                CheckPress(avatar.JumpButton);
                avatar.AddThought("I wanna get up", Color.LimeGreen);
                // The counter is cleared whenever an action fires; collision is switched back on
                // before the jump state takes over, since every constructor turned it off.
                if (avatar.JumpButton.Status() == ButtonAction.ChargeComplete || pressCounter >= counterThreshold)
                {
                    pressCounter = 0;
                    avatar.IsEntityCollidable = true;
                    avatar.CurrentState = new JumpState(avatar);
                }
            }
            else if (avatar.HugsButton.Status() >= ButtonAction.Pressed)
            {
                CheckPress(avatar.HugsButton);
                avatar.AddThought("I want my momma", Color.Red);
                if (avatar.HugsButton.Status() == ButtonAction.ChargeComplete || pressCounter >= counterThreshold)
                {
                    pressCounter = 0;
                }
            }
            else if (avatar.HurtButton.Status() >= ButtonAction.Pressed)
            {
                CheckPress(avatar.HurtButton);
                avatar.AddThought("I should go to sleep", Color.DarkCyan);
                if (avatar.HurtButton.Status() == ButtonAction.ChargeComplete || pressCounter >= counterThreshold)
                {
                    pressCounter = 0;
                    avatar.GoToSleep();
                }
            }
            else if (avatar.HelpButton.Status() >= ButtonAction.Pressed)
            {
                CheckPress(avatar.HelpButton);
                avatar.AddThought("I wanna change tunes", Color.Yellow);
                if (avatar.HelpButton.Status() == ButtonAction.ChargeComplete || pressCounter >= counterThreshold)
                {
                    pressCounter = 0;
                    avatar.ChangeSong();
                }
            }
        }
        
        public void CheckPress(Button pressed)
        {
            // Only a Pressed status is counted; other statuses that reach the branches in Update
            // leave the counter unchanged.
            if (pressed.Status() == ButtonAction.Pressed)
            {
                // Tapping a different button restarts the count at one, so taps must be
                // consecutive on one button.
                if (pressed == lastButtonPressed)
                {
                    pressCounter++;
                }
                else
                {
                    pressCounter = 1;
                    lastButtonPressed = pressed;
                }
            }
        }

        public void ResetFaceButtonTimers(float time)
        {
            // Every constructor calls this last with 1.0, so all four face buttons are reset alike
            // on entering the bed.
            avatar.HurtButton.Reset(time);
            avatar.HugsButton.Reset(time);
            avatar.HelpButton.Reset(time);
            avatar.JumpButton.Reset(time);
        }

        public void Wake()
        {
            asleep = false;
        }
        public void Sleep()
        {
            asleep = true;
        }

    }
}
