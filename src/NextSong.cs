/*
 * A cinema step that starts the named song and advances the scene within the same update. The
 * world and the camera update only if updateWorld is true, and updateWorld defaults to false.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;

namespace sleep
{
    public class NextSong : CinemaState
    {
        bool updateWorld;
        private string songName = "";
        public NextSong(Cinema c, string song)
        {
            cinemaObject = c;
            songName = song;
        }

        public override void Update(GameTime gameTime, SleepGame game)
        {
            game.PlaySong(songName);
            cinemaObject.AdvanceScene();
            if (!updateWorld) return;
            game.UpdateZone(gameTime);
            game.UpdateCamera(gameTime);
        }
    }
}
