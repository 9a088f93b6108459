using System;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Xunit.Abstractions;
using sleep;

namespace Sleep.Tests
{
    public class Scratch
    {
        ITestOutputHelper o;
        public Scratch(ITestOutputHelper o) { this.o = o; }
        void P(TestGame g, string what) { var h = g.Hero; o.WriteLine(what + ": " + Entity.GetType(h.CurrentState) + " pos " + h.Position + " vel " + h.Velocity + " ground " + h.hasTouchedGround + " room " + h.CurrentRoom.roomName + " cat " + Cat(g) + " state " + g.StateName + " emo " + g.Hud.emoText + " cam " + g.camera.GetPosition() + " hp " + h.currentHealth); }
        string Cat(TestGame g) { var c = (Entity)typeof(Player).GetField("cat", System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic).GetValue(g.Hero); return c.IsActive + " " + Entity.GetType(c.CurrentState) + " " + c.Position; }
        void E(TestGame g) { foreach (var e in g.Hero.CurrentRoom.RetrieveRoomEntitys()) if (Entity.GetType(e) == "Enemy") o.WriteLine("  enemy " + Entity.GetType(e.CurrentState) + " " + e.Position + " hp " + e.currentHealth + " active " + e.IsActive + " mv " + e.movement); }
        [Fact]
        public void Play()
        {
            using (TestGame g = new TestGame())
            {
                g.StartPlay(); P(g, "start");
                g.Hold(Keys.Space); g.Step(70); g.Hold(); g.Step(60); P(g, "landed");
                g.Hold(Keys.Space); g.Step(10); P(g, "jump held"); g.Step(20); P(g, "jump held 30"); g.Hold(); g.Step(40); P(g, "after jump");
                g.Hero.Reset(new Microsoft.Xna.Framework.Vector2(104, 441)); g.Step(5); P(g, "at door");
                g.Tap(Keys.I); P(g, "Y at door"); 
                for (int i = 0; i < 12; i++) { g.Step(10); P(g, "after door"); }
                g.Hold(Keys.D); g.Step(60); P(g, "walk right"); g.Step(60); P(g, "walk right"); g.Step(60); P(g, "walk right"); g.Step(60); P(g, "walk right");
                g.Step(60); P(g, "walk right"); g.Step(60); P(g, "walk right");g.Step(60); P(g, "walk right");g.Step(60); P(g, "walk right");
                g.Hold(); g.Step(10); P(g, "stopped");
                g.Hold(Keys.D); for (int i = 0; i < 8; i++) { g.Step(30); P(g, "right"); E(g); }
                g.Hold(); g.Step(10); P(g, "stopped"); E(g);
                g.Step(300); P(g, "wait"); E(g);
                g.Hold(Keys.D); for (int i = 0; i < 10; i++) { g.Step(10); P(g, "to enemy"); E(g); }
                g.Hold(); g.Step(60); P(g, "after"); E(g);
                for (int k = 0; k < 6; k++) { g.Hold(Keys.J); g.Step(5); P(g, "X down"); E(g); g.Hold(); g.Step(3); P(g, "X up"); E(g); g.Step(40); P(g, "later"); E(g); }
            }
        }
    }
}
