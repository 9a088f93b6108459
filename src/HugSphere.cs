/*
 * Extends the timed sphere so that, while it is active, it records each Enemy or Ball it collides
 * with and flashes that entity red. The record is emptied whenever the sphere is set inactive, so
 * callers read it through ReturnTouchedEntitys during the active window.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace sleep
{
    public class HugSphere : Sphere
    {
        private List<Entity> touchedEntitys = new List<Entity>();
        public HugSphere(ContentManager cm, Vector2 position, Color clr) : base (cm,position,clr)
        {
            renderColor = clr;
            LoadContent(cm);
            Reset(position,Vector2.Zero);
            IsActive = false;
            IsEntityCollidable = true;
        }
        public HugSphere(ContentManager cm, Vector2 position, Vector2 vel) : base (cm,position,vel)
        {
            renderColor = Color.White;
            LoadContent(cm);
            Reset(position, vel);
            IsActive = false;
            IsEntityCollidable = true;
        }
        public override void DecideEntityCollisionResolution(Entity e)
        {

            String etype = Entity.GetType(e);
            if (etype == "Enemy" || etype == "Ball")
            {
                // Contains keeps each entity in the list once, even though the red flash repeats
                // on every colliding update.
                if(!touchedEntitys.Contains(e))
                    touchedEntitys.Add(e);
                e.sprite.SetFlashRenderColor(Color.Red);
            }
        }
        public override void SetActive(bool active)
        {
            base.SetActive(active);
            if (!IsActive )
                touchedEntitys.Clear();
        }

        /// <summary>
        /// Returns the live list, so a caller that holds it sees it emptied on deactivation.
        /// </summary>
        public List<Entity> ReturnTouchedEntitys()
        {
            return touchedEntitys;
        }
    }
}
