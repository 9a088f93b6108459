using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using ProjectMercury.Emitters;
using ProjectMercury.Renderers;
namespace sleep
{
    /// <summary>
    /// A set of rooms built from one zone key texture. It tracks which room each zone entity is in.
    /// </summary>
    public class Zone
    {
        public ZoneName zoneName;
        public Room[] rooms;
        public Room InitialRoom;
        public Vector2 InitialPosition;
        /// <summary>
        /// Follows the player's room rather than storing one of its own.
        /// </summary>
        public Room CurrentRoom
        {
            get
            {
                return Player.CurrentRoom;
            }
        }
        private int NumberOfRoomsInZone;
        private bool UseFillColor;
        private ItemManager im;

        //data
        private ContentManager zoneContent;
        public ContentManager ZoneContent
        {
            get
            {
                return zoneContent;
            }
        }

        public bool RenderForeground = true;

        //accessor
        public Player Player
        {
            get { return player; }
        }

        //class object
        private Player player;

        // object to manage Pickup/Doors place on the screen by reference to cinema calls in update.
        // purpose neglisble except for pickup at the moment.
        private Door DoorToNextRoom;

        public Texture2D zoneKey;
        public Color[] zoneKeyData;
        private Color defaultZoneColor = Color.Black;
        private List<Entity> zoneEntitys = new List<Entity>();

       // Renderer that will render particle system on top of the background.
        private Renderer alphaBlendRender;

        #region initialize
        public Zone(ContentManager cm, GraphicsDeviceManager graphics, ZoneInfo zInfo, ZoneName nm, Player avatar, Renderer rend)
        {
            UseFillColor = true;
            player = avatar;
            zoneContent = cm;
            zoneName = nm;
            string root = "World/" + zInfo.ZoneName + "/";
            // The key asset is read from "World/<ZoneName>/zoneKey".
            zoneKey = ZoneContent.Load<Texture2D>(root + "zoneKey");

            // One Color per pixel. DecipherKey reads indexes 0 and 1, so the key needs at least
            // two pixels.
            zoneKeyData = new Color[zoneKey.Height * zoneKey.Width];
            zoneKey.GetData<Color>(zoneKeyData);
            DecipherKey(zoneKeyData);

            //gets the render
            alphaBlendRender = rend;

            //Zone entity add
            zoneEntitys.Add(avatar);
            // The avatar is added first so that zoneEntitys[0] is the player, as Update expects.
            zoneEntitys.AddRange(player.RetrievePlayerEntitys());

            NumberOfRoomsInZone = zInfo.NumberOfRooms;

            // Rooms are created from NumberOfRoomsInZone, so it must be set first. StartRoom must
            // be below that count.
            LoadContent(zInfo.ZoneName);

            InitialRoom = rooms[zInfo.StartRoom];
            InitialPosition = zInfo.StartPosition;
            
            //for item renderer.
            this.im = new ItemManager(ZoneContent);
        }

        //creates our rooms in the zone
        private void LoadContent(String zoneNumber)
        {
            rooms = new Room[NumberOfRoomsInZone];
            for (int i = 0; i < rooms.Length; i++)
            {
                // Room asset names use two digits: index 3 gives "Room03", index 12 gives
                // "Room12".
                if (i < 10)
                    rooms[i] = new Room(this, zoneNumber, "Room0" + i, Player);
                else
                {
                    rooms[i] = new Room(this, zoneNumber, "Room" + i, Player);
                }
            }
        }

        public void Dispose()
        {
            // Releases every asset loaded through ZoneContent, the zone key included.
            ZoneContent.Unload();
        }
        #endregion
        public void Update(GameTime gameTime)
        {
            //zoneEntitys[0] is ALWAYS player entity
            foreach (Entity e in zoneEntitys)
            {
                String entityType = Entity.GetType(e);

                // Pickups register with their current room again on every frame.
                if (entityType == "PickUp")
                    e.CurrentRoom.registerEntity(e);

                // Only entities not completely inside their current room look for another room.
                if (!e.CurrentRoom.BoundingRectangle.IsObjectCompletelyInside(e.BoundingRect))
                {
                    //check if it's in another later
                    for (int i = 0; i < NumberOfRoomsInZone; i++)
                    {
                        if (rooms[i].BoundingRectangle.IsObjectCompletelyInside(e.BoundingRect) || rooms[i].BoundingRectangle.IsObjectPartiallyInside(e.BoundingRect))
                        {
                            if (rooms[i] != e.CurrentRoom)
                            {
                                Rectangle intersectRegion = Rectangle.Intersect(rooms[i].BoundingRectangle, e.BoundingRect);

                                int areaOfBB = e.BoundingRect.Width * e.BoundingRect.Height;
                                int areaOfIntersectRegion = intersectRegion.Width * intersectRegion.Height;
                                // An entity switches room only when more than 80% of its box lies
                                // in the new room. A 40x50 box (area 2000) needs over 1600
                                // overlapping pixels. Until then it keeps its old room.
                                if (areaOfIntersectRegion > (areaOfBB * 0.8))
                                {
                                    e.SetCurrentRoom(rooms[i]);
                                    // Room OnEnter runs only for the player, not for other
                                    // entities.
                                    if (e == this.Player)
                                    {
                                        rooms[i].OnEnter();
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // hasEnteredRoom is set only once the entity is fully inside. It is never
                    // cleared here.
                    e.hasEnteredRoom = true;       // if room bounds are inside entity boundy ...
                }
            }

            // Rooms update after the entity loop, so entities added during room updates do not
            // change the list while it is enumerated.
            for (int i = 0; i < rooms.Length; i++)
            {
                if (rooms[i].IsActive())
                {
                    rooms[i].Update(gameTime);
                }
            }
            // A door change requested during room updates takes effect only here, after every room
            // has updated.
            LateRoomChange();
        }

        public void Draw(GraphicsDeviceManager graphics, GameTime gameTime, SpriteBatch spriteBatch, Camera2D camera)
        {
            // When UseFillColor is false the device is not cleared here.
            if (UseFillColor)
                graphics.GraphicsDevice.Clear(defaultZoneColor);
            for (int i = 0; i < rooms.Length; i++)
            {
                // Only rooms whose bounds the camera can see are drawn.
                if (camera.IsObjectVisible(rooms[i].BoundingRectangle))
                {
                    rooms[i].Draw(graphics, gameTime, spriteBatch, camera, alphaBlendRender);
                }
            }
        }
        #region old way
        //this is suppose to set a current room... so I haven't analyze 
        public bool MoveToNewRoom(int i)
        {
            Entity e = Player;
            Room rm;
            if (i >= 0 && i < rooms.Length)
            {
                rm = rooms[i];
            }
            else
                return false;
            //if already in chosen room, return
            if (CurrentRoom == rm)
            {
                return false;
            }

            // The room is set before OnEnter so the player already belongs to it.
            e.SetCurrentRoom(rm);
            rm.OnEnter();
            return true;
        }
        #endregion
        /// <summary>
        /// Only one pending door is kept. Several calls in one frame leave the last one.
        /// </summary>
        public void NextRoomCallback(Door nxt)
        {
            DoorToNextRoom = nxt;
        }

        public void LateRoomChange()
        {
            if (DoorToNextRoom == null) { return; }
            else
            {
                // Cleared after the call so each door change happens once.
                Player.cinemaObject.RoomChange(this.DoorToNextRoom);
                //make sure you dont try and go again
                DoorToNextRoom = null;
            }

        }

        //calls the blur effect in a specific zone
        public void SetAllBlur(Vector2 blur)
        {
            for (int i = 0; i < rooms.Length; i++)
            {
                rooms[i].SetBlur(blur);
            }
        }

        // may not even need this function.. so not sure...
        public void OnEnterZone()
        {
            //initial room determined by level file
            player.NewRoom(InitialRoom, this.InitialPosition);
        }

        public void SetFillColor(Color clr)
        {
            this.defaultZoneColor = clr;
        }

        public void ToggleFillColor()
        {
            this.UseFillColor = !this.UseFillColor;
        }
        public void ToggleFillColor(bool b)
        {
            this.UseFillColor = b;
        }

        public void RenderParticles(Camera2D camera)
        {
        }
        //drop the pickup
        public void DropPickUp(Vector2 pos, Room rm)
        {
            // Adding the pickup to zoneEntitys brings it into Update's room tracking and
            // re-registration.
            zoneEntitys.Add(im.SpawnPickUp(pos, rm));
        }

        // may want to move this at some point... maybe into another class
        // the first pixels of the zone key define the zone's settings:
        // pixel 0 = background fill color (black means transparent)
        // pixel 1 = red disables foreground rendering
        private void DecipherKey(Color[] clrs)
        {
            //Bg color defined:
            if (clrs[0] != Color.Black)
            {
                defaultZoneColor = clrs[0];
            }
            else
            {
                defaultZoneColor = Color.Transparent;
            }
            //if foreground is red, we don't render it.
            if (clrs[1] == Color.Red)
            {
                RenderForeground = false;
            }
        }
    }
}
