/*
 * Turns one gamepad button or one keyboard key into a ButtonAction each frame, with an optional
 * timed charge. Update polls the device through the matching HandleInput overload, then copies
 * isPressed into wasPressed and clears isPressed, so every poll compares this frame with the one
 * before. While the input stays held, remaining counts down from duration. Reaching zero yields
 * ChargeComplete once, then ChargeExpired for as long as the input stays held. Status returns the
 * last result without polling again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace sleep
{
    public class Button
    {
        PlayerIndex index;
        Buttons theButton;
        Keys theKey;

        ButtonAction CurrentAction;
        bool isPressed, wasPressed;
        bool isChargeComplete;

        float duration;
        float remaining;
        public Button(Buttons butn)
        {
            index = PlayerIndex.One;
            theButton = butn;
        }
        public Button(Buttons butn, PlayerIndex idx)
        {
            index = idx;
            theButton = butn;
        }
        /// <summary>
        /// index is never assigned here, so it keeps its default, PlayerIndex.One.
        /// </summary>
        public Button(Buttons butn, float time)
        {
            theButton = butn;
            // The duration-less constructors leave duration at 0. A hold of two or more frames
            // then returns ChargeComplete on every held frame, because the duration != 0 test
            // stops ChargeExpired from being returned.
            Reset(time);
        }
        public Button(Keys key)
        {
            theKey = key;
        }
        public Button(Keys key, float time)
        {
            theKey = key;
            Reset(time);
        }
        public ButtonAction Update(GameTime gameTime)
        {
            // A key-only Button leaves theButton at its default zero, so the key branch runs. When
            // neither is set, CurrentAction keeps its previous value.
            if (theButton != 0)
                CurrentAction = HandleInput(gameTime, theButton);
            else if (theKey != 0)
                CurrentAction = HandleInput(gameTime, theKey);

            // This shift must come after polling. The next HandleInput sees this frame as
            // wasPressed, and isPressed starts false, so only a fresh IsButtonDown or IsKeyDown
            // can set it.
            wasPressed = isPressed;
            isPressed = false;

            return CurrentAction;
        }
        public ButtonAction Status()
        {
            return CurrentAction;
        }

        ButtonAction HandleInput(GameTime gameTime, Buttons b)
        {
            // Reads the pad of the stored player index.
            if (GamePad.GetState(index).IsButtonDown(theButton))
            {
                isPressed = true;
            }
            // Held on two consecutive polls, this counts as charging. For example, with duration
            // 0.5 at 60 fps, about 30 held frames return Charging before ChargeComplete.
            if (isPressed && wasPressed)
            {
                if (remaining >= 0)
                {
                    if (isChargeComplete && duration != 0)
                        return ButtonAction.ChargeExpired;
                    remaining -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (remaining <= 0)
                    {
                        remaining = 0;
                        isChargeComplete = true;
                        return ButtonAction.ChargeComplete;
                    }
                }
                return ButtonAction.Charging;
            }
            else
            {
                // Any poll that is not a continued hold restarts the countdown from the full
                // duration and clears isChargeComplete.
                Reset(duration);
                if (isPressed)
                    return ButtonAction.Pressed;
                if (wasPressed)
                    return ButtonAction.Released;

                isChargeComplete = false;

                return ButtonAction.Unpressed;
            }
        }
        ButtonAction HandleInput(GameTime gameTime, Keys k)
        {
            if (Keyboard.GetState().IsKeyDown(theKey))
            {
                isPressed = true;
            }
            if (isPressed && wasPressed)
            {
                if (remaining >= 0)
                {
                    if (isChargeComplete && duration != 0)
                        return ButtonAction.ChargeExpired;
                    remaining -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (remaining <= 0)
                    {
                        remaining = 0;
                        isChargeComplete = true;
                        return ButtonAction.ChargeComplete;
                    }
                }
                return ButtonAction.Charging;
            }
            else
            {
                Reset(duration);
                if (isPressed)
                    return ButtonAction.Pressed;
                if (wasPressed)
                    return ButtonAction.Released;

                isChargeComplete = false;

                return ButtonAction.Unpressed;
            }
        }

        /// <summary>
        /// Rejects a negative duration before storing it. Both remaining and duration take the
        /// value, so a later internal Reset(duration) restarts the same charge length.
        /// </summary>
        public void Reset(float duration)
        {
            if (duration < 0)
                throw new ArgumentOutOfRangeException("duration");

            this.remaining = this.duration = duration;

            isChargeComplete = false;
        }
    }
}
