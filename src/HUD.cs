/*
 * Draws the bottom HUD bar: a background, health segments read from the player, a thought line and
 * an "emo" line. The emo line takes new text from player.HaveThoughts and then fades out. Update
 * repositions the bar from screenHeight and internalBarHeight and advances the fade. Draw then
 * renders everything at those positions, so Update should run before Draw each frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace sleep
{
    public class HUD
    {
        int screenHeight;
        public int barHeight; //Global sizing factor, change this to scale HUD
        const int internalBarHeightDEFAULT = 39; //The height of the bottom bar, relative to its image size
        public int internalBarHeight = internalBarHeightDEFAULT;  //The height of the bottom bar, relative to its image size
        bool drawFadeAndText = true;
        public Texture2D HudBG;
        public Texture2D EnergyBar;
        SpriteFont HudFont, thoughtFont, emoFont;

        Color thoughtColor, emoColor, emoWhiteColor;

        public string thoughtText, emoText;
        public bool fadeEmoText;

        Vector2 position;
        Vector2 energyBarPosition;
        Vector2 defaultThoughtPosition = new Vector2(180);

        int numberOfEnergyBars;

        Player player;

        ContentManager hudContent;

        public HUD(IServiceProvider serviceProvider, int height, Player avatar)
        {
            this.screenHeight = height;
            this.player = avatar;
            // barHeight is still 0 at this point. The position is recomputed from
            // internalBarHeight on every Update, so this value only lasts until the first Update.
            position = new Vector2(0, screenHeight - barHeight);
            Vector2 offset = new Vector2(10);
            energyBarPosition = position + offset;
            // Each segment stands for 10 health. For example, maxHealth 100 gives 10 segments, and
            // integer division drops any remainder below 10.
            numberOfEnergyBars = player.maxHealth / 10;
            LoadContent(serviceProvider);
        }
        #region Content
        public void LoadContent(IServiceProvider serviceProvider)
        {
            // The HUD has its own ContentManager rooted at "Content" for its textures and fonts.
            hudContent = new ContentManager(serviceProvider, "Content");

            HudBG = hudContent.Load<Texture2D>("Hud/hudBG");
            EnergyBar = hudContent.Load<Texture2D>("Hud/energyBar");
            HudFont = hudContent.Load<SpriteFont>("Fonts/Hud");
            thoughtFont = hudContent.Load<SpriteFont>("Fonts/8bit");
            thoughtColor = Color.White;
            emoFont = hudContent.Load<SpriteFont>("Fonts/Orange Kid");
            emoColor = Color.White;
            emoWhiteColor = Color.White;
            fadeEmoText = true;
        }


        #endregion
        #region Update
        public void Update(GameTime gameTime)
        {
            // Moving the bar up by internalBarHeight means setBarHeight and resetBarHeight take
            // effect on the next Update.
            position.Y = screenHeight - internalBarHeight;
            energyBarPosition = position + new Vector2(10);

            UpdateEmoText();
        }

        void DrawEnergyBar(SpriteBatch sb)
        {
            Color barColor = Color.LimeGreen;
            Color greyColor = Color.Gray;
            Color yellowColor = Color.Yellow;
            Color redColor = Color.Red;
            // For example, health 47 gives 4 full segments and leftOver 0.7. Segments 0 to 3 draw
            // lime green, segment 4 draws 70% of the way from red to yellow, and the rest draw
            // grey. At health 40, leftOver is 0, so segment 4 draws grey.
            int completeNumberOfEnergyBars = player.currentHealth / 10;
            float leftOver = player.currentHealth - (10 * completeNumberOfEnergyBars);
            leftOver /= 10;
            Color drawColor;
            for (int i = 0; i < numberOfEnergyBars; i++)
            {
                if (i < completeNumberOfEnergyBars)
                    drawColor = barColor;
                else if (i > completeNumberOfEnergyBars || leftOver == 0)
                    drawColor = greyColor;
                else
                    drawColor = Color.Lerp(redColor, yellowColor, leftOver);

                // Segments sit side by side, each offset by one texture width from the last.
                sb.Draw(EnergyBar, new Vector2(energyBarPosition.X + (EnergyBar.Width * i), energyBarPosition.Y), drawColor);
            }
        }

        #endregion
        /// <summary>
        /// A game loop for the HUD. All objects to all be drawn in this function.
        /// </summary>
        /// <returns> void </returns>
        #region Draw
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The background texture is tinted black.
            spriteBatch.Draw(HudBG, position, Color.Black);
            DrawEnergyBar(spriteBatch);
            // This uses the overload that skips null text and draws at (200, 200), not at
            // defaultThoughtPosition.
            DrawThoughtText(spriteBatch, new Vector2(200));
            DrawEmoText(spriteBatch);
        }
        public void DrawFadeAndText(bool draw)
        {
            drawFadeAndText = draw;
        }
        public void SetThoughtTextColor(Color color)
        {
            thoughtColor = color;
        }
        public void SetThoughtText(string value)
        {
            thoughtText = value;
        }
        public void SetThoughtText(string value, Color color)
        {
            thoughtColor = color;
            SetThoughtText(value);
        }
        public void DrawThoughtText(SpriteBatch sb)
        {
            sb.DrawString(thoughtFont, thoughtText, defaultThoughtPosition, thoughtColor);
        }
        public void DrawThoughtText(SpriteBatch sb, Vector2 position)
        {
            if (thoughtText == null) return;
            sb.DrawString(thoughtFont, thoughtText, position, thoughtColor);
        }

        public void SetEmoTextColor(Color color)
        {
            emoColor = color;
        }
        public void SetEmoText(string value)
        {
            emoText = value;
            // Restoring full alpha on both colors makes new text start fully visible, even after
            // an earlier fade.
            emoColor.A = 255; emoWhiteColor.A = 255;
        }
        public void SetEmoText(string value, Color color)
        {
            emoColor = color;
            SetEmoText(value);
        }
        public void DrawEmoText(SpriteBatch sb)
        {
            if (emoText == null) return;
            Vector2 position = new Vector2(350, 450);
            // A white copy drawn one pixel down and to the right sits behind the colored text as a
            // shadow.
            sb.DrawString(emoFont, emoText, position + new Vector2(1, 1), emoWhiteColor);
            sb.DrawString(emoFont, emoText, position, emoColor);
        }
        public void UpdateEmoText()
        {
            // An empty string means no new thought. Any other text replaces emoText and restarts
            // the fade.
            string s = player.HaveThoughts();
            if (s != "")
            {
                SetEmoText(s);
            }
            if (fadeEmoText)
            {
                // The main color loses 5 alpha per update until it reaches 0, and only then does
                // the white shadow fade. Because 255 is a multiple of 5, each alpha lands exactly
                // on 0 after 51 updates and never wraps.
                if (emoColor.A > 0)
                {
                    emoColor.A -= 5;
                }
                else if (emoWhiteColor.A > 0)
                {
                    emoWhiteColor.A -= 5;
                }
            }
        }
        public void setBarHeight(int hgt)
        {
            internalBarHeight = hgt;
        }
        public int getBarHeight()
        {
            return internalBarHeight;
        }
        public void resetBarHeight()
        {
            internalBarHeight = internalBarHeightDEFAULT;
        }
        #endregion
    }
}
