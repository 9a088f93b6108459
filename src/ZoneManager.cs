/*
 * Creates and switches game zones from a fixed table of zone settings. A ZoneName value indexes
 * the table, and the entry goes to a new Zone together with one shared content manager, the player
 * and the renderer. The new Zone is entered at once. Switching keeps the old zone in previousZone
 * until the next Update clears it, and Update and Draw forward to the current zone.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Renderers;

namespace sleep
{
    public struct ZoneInfo
    {
        public string ZoneName;
        public int NumberOfRooms;
        public int StartRoom;
        public Vector2 StartPosition;

        public ZoneInfo(string name, int rooms, int startRoom, Vector2 start)
        {
            ZoneName = name;
            NumberOfRooms = rooms;
            StartRoom = startRoom;
            StartPosition = start;
        }
    }

    public class ZoneManager
    {
        /// <summary>
        /// Indexed by (int)ZoneName, so entry order must follow the enum, and values outside 0 to 2
        /// throw.
        /// </summary>
        public ZoneInfo[] Zones = new ZoneInfo[] 
        {
            new ZoneInfo("Zone0",11,1,new Vector2(400, 300)),
            new ZoneInfo("Zone1",6,2,new Vector2(400,300)),
            new ZoneInfo("Zone2",26,5,new Vector2(440,300))
        };

        Zone currentZone, previousZone;
        ContentManager zoneContent;
        GraphicsDeviceManager graphics;
        Player player;
        Renderer alphaBlendRender;


        public Zone CurrentZone { get { return currentZone; } }
        public ContentManager ZoneContent { get { return zoneContent; } }

        /// <summary>
        /// Leaves every field null, so Update and Draw need a zone from the other constructor.
        /// </summary>
        public ZoneManager()
        {
            
        }

        public ZoneManager(IServiceProvider serviceProvider, GraphicsDeviceManager grph, ZoneName zName, Player p, Renderer rend)
        {
            // Rooted at the Content folder; this one manager is passed to every Zone created here.
            zoneContent = new ContentManager(serviceProvider, "Content");
            graphics = grph;
            player = p;
            alphaBlendRender = rend;
            currentZone = new Zone(ZoneContent, graphics, Zones[(int)zName], zName, player, alphaBlendRender);
            currentZone.OnEnterZone();
        }

        public void NextZone(ZoneName name)
        {
            // Asking for the current zone again does nothing, so its state isn't rebuilt.
            if (currentZone.zoneName == name) return;
            
            previousZone = currentZone;
            
            int zone = (int)name;
            
            currentZone = new Zone(ZoneContent, graphics, Zones[zone], name, player, alphaBlendRender);
            currentZone.OnEnterZone();
        }

        public void Update(GameTime gameTime)
        {
            // Drops the reference to the zone that NextZone replaced.
            if (previousZone != null) previousZone = null;
            CurrentZone.Update(gameTime);
        }

        public void Draw(GraphicsDeviceManager graphics, GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera)
        {
            CurrentZone.Draw(graphics, gameTime, spriteBatch, camera);
        }

    }
}
