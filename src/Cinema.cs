/*
 * Drives scripted scenes through a first-in-first-out queue of CinemaState objects. Each scene
 * method (intro, death, room change, sleep, boss, ability) fills the queue and calls AdvanceScene.
 * AdvanceScene pops the next state and installs it as the game's current state, and states call it
 * again when they finish. Once the queue is empty, the game falls back to its gameplay state.
 * CurrentState remembers the active scene, so pause and menu screens can replace the game's state
 * and later restore it.
 */
#define TUTORIAL
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace sleep
{
	/// <summary>
	/// A wrapper/factory class for CinemaStates.  
	/// </summary>
	public class Cinema
	{
		public bool IsInterruptible;
		public CinemaState CurrentState;

		/// <summary>
		/// This is the owning game; every state change here goes through game.CurrentState.
		/// </summary>
		protected SleepGame game;
		
		public Controller controller {
			get { return game.controller; }
		}
		
		/// <summary>
		/// Pending scenes are held in play order, and only AdvanceScene removes entries.
		/// </summary>
		private Queue<CinemaState> events = new Queue<CinemaState>();
		
		public bool hasController = true;
		
#region Instantiation
		public Cinema (SleepGame sleep)
		{
			game = sleep;
		}
		
		public Cinema (SleepGame sleep, bool control)
		{
			game = sleep;
			// Without a controller, LoadIntro puts a keyboard notice in front of the rest of the
			// intro.
			if(!control) {
				hasController=false;
			}
		}
#endregion
		public void LoadIntro() {
			events.Clear();
			if(!hasController) {
				events.Enqueue(new Monologue(this,0.01f, "This game is designed to be played\n with an xbox 360 controller.\n if you have one to connect,\n  please do so, then restart this demo.\n\nOtherwise, press Enter to play\n with only the keyboard."));
				// Holds the intro on the notice until Start is pressed.
				events.Enqueue(new WaitForAnyInput(this, controller.Start));
				events.Enqueue(new Monologue(this,0.01f,""));
				events.Enqueue(new MenuCinema(this));
			}

			events.Enqueue(new PauseCinema(this));
			events.Enqueue(new FadeIn(this, 3.0f));
			
			events.Enqueue(new NextSong(this, "time"));
	
			events.Enqueue(new WaitForSingleInput(this, controller.A));
			
			events.Enqueue(new EyesClose(this, game));
			events.Enqueue(new QuickFade(this, Color.Green));
			events.Enqueue(new QuickFade(this, Color.Yellow));
			events.Enqueue(new QuickFade(this, Color.Red));
			events.Enqueue(new QuickFade(this, Color.Blue));
			events.Enqueue(new Wait(this,1.0f));

			events.Enqueue(new Monologue(this, 0.05f, "Oh my god, what just happened?"));
			events.Enqueue(new Wait(this,1.0f));
			events.Enqueue(new Monologue(this, 0.04f, "suddenly i feel weightless.                  \n   No.                  \n      I can't feel anything."));
			events.Enqueue(new Wait (this,1f));
			events.Enqueue(new Monologue(this, 0.2f, "fuck.   Am i dead?"));
			events.Enqueue(new Wait (this,2.0f));
			events.Enqueue(new Monologue(this, 0.02f, "I'm scared.                        \n   Something please happen..."));
			events.Enqueue(new WaitForFaceButtonInput(this));
			events.Enqueue(new Monologue(this, 0.01f, "What was that?                 \n  i thought i felt something."));
			events.Enqueue (new DiscoverButtons(this,game.ReturnPlayer()));
			
			
			Player player = game.ReturnPlayer();
			// This runs right away, while the queued scenes only run later, one at a time.
			player.IsActive=false;
			
			AdvanceScene();
		}
		
		public void Gameplay() {
			// Emptying the queue makes AdvanceScene fall through to the gameplay state.
			events.Clear();
			AdvanceScene();
		}
		
		public void RoomChange(Door nextRoom) {
			// Unlike the other scene methods, this does not clear the queue. If scenes are still
			// pending, AdvanceScene starts the oldest of them, and the fade-out plays only after
			// they finish.
			events.Enqueue(new FadeOut(this,0.1f,false));
			events.Enqueue(new Wait(this,0.4f));
			events.Enqueue(new NextRoom(this,nextRoom));
			events.Enqueue(new FadeIn(this,0.1f,true));	
			AdvanceScene();
		}
		

		public void Death(Player p) {
			events.Clear();
			events.Enqueue (new EyesClose(this,game));
			events.Enqueue(new QuickFade(this));
			events.Enqueue(new Wait(this,1f));
			events.Enqueue(new NextZone(this, ZoneName.Home));
			events.Enqueue(new NextRoom(this, 0));
			events.Enqueue(new Wait (this,0.5f));
			events.Enqueue(new SetEntityNextState(this, p, "InBedState"));
			events.Enqueue(new Wait(this, 0.5f));
			events.Enqueue(new EyesOpen(this, game));
			// These two calls run immediately rather than as queued steps, so the room is already
			// white and fully opaque before the first death scene is installed.
			p.CurrentRoom.SetRenderColor(Color.White);
			p.CurrentRoom.SetAlpha(255);
			AdvanceScene();
		}
		
		public void GoToSleep(ZoneName zone) {
			events.Clear();
			events.Enqueue(new Wait(this,5f));
			events.Enqueue(new QuickFade(this));
			events.Enqueue(new NextZone(this, zone));
			events.Enqueue(new Wait(this,1f));
			events.Enqueue(new FadeIn(this, 1f));
			AdvanceScene();
		}
		
		public void GoToSleep(Dream dream) {
			Player player = game.ReturnPlayer();
			events.Clear();
			events.Enqueue(new Wait(this,5f));
			events.Enqueue(new QuickFade(this));
			events.Enqueue(new NextZone(this, dream.zone));
			events.Enqueue(new NextRoom(this, dream.room));
			events.Enqueue(new Wait(this,1f));
			events.Enqueue(new FadeIn(this, 1f));
			// The sequence ends by putting the player in IdleState once the new room has faded in.
			events.Enqueue(new SetEntityNextState(this,player,new IdleState(player)));
			AdvanceScene();
			
			//PLAY DREAM SOUND
			game.dreamFade.Play();
		}
		
		public void CarBoss() {
			Player player = game.ReturnPlayer();
			events.Clear();
			events.Enqueue(new Wait(this,1f));
			events.Enqueue (new NextSong(this,"time"));
			events.Enqueue(new SetEntityNextState(this, player, new IdleState(player)));
			
			events.Enqueue(new CarBossIntro(this,controller.A));
			events.Enqueue(new EyesClose(this,game, new Wait(this,2f)));
			events.Enqueue(new Monologue(this,0.05f,"What's going on?     \n    I know you're still here       \n        Please help me."));
			events.Enqueue(new Wait(this,2f));
			events.Enqueue(new EyesClose(this, game, new Monologue(this,0.05f,"\n\n\n\n\n\n                              End of Demo.           ")));
			events.Enqueue(new Wait(this,3f));
			AdvanceScene();
		}
		
		public void AquireCatAbility() {
			events.Clear();
			events.Enqueue(new NextSong(this,"fond"));
			events.Enqueue(new Wait(this,2f,false));
			events.Enqueue(new Thought(this,"It seems like she trusts me a little more now"));
			events.Enqueue(new Wait (this,3f,false));
			events.Enqueue (new NextSong(this, "theme"));
			AdvanceScene();
		}
		
		public Vector2 GetCameraCurrentPosition() {
			return game.camera.GetPosition();
		}
		
		public Vector2 GetCameraCenterPosition() {
			return game.camera.GetCameraCenter();
		}
		
		public void AddScene(CinemaState state) {
			events.Enqueue(state);
		}
		
		public void AdvanceScene() {
			if (events.Count > 0) {
				// Example: with FadeOut and Wait queued, the first call installs FadeOut and the
				// second installs Wait. A third call, with the queue empty, installs the gameplay
				// state.
				CurrentState = events.Dequeue();
			}
			else {
				CurrentState = game.getGameplayState();
			}
			// The chosen state is mirrored into game.CurrentState so the game updates it next.
			game.CurrentState = CurrentState;
		}
		
		public void PauseGame() {
			// CurrentState is left untouched here, which is what lets UnpauseGame return to the
			// same scene.
			game.CurrentState = game.getPauseState();
			game.PauseSong();
		}
		
		public void UnpauseGame() {
			game.CurrentState = CurrentState;
			game.ResumeSong();
		}
		
		
		public void ShowMenu() {
			// The menu appears after an eyes-closing transition. CurrentState still holds the
			// scene, so HideMenu reopens onto it.
			game.CurrentState = new EyesClose(this, game, game.getMenuState());
			game.PauseSong();
		}
		public void HideMenu() {
			game.CurrentState = new EyesOpen(this, game, CurrentState);
			game.ResumeSong();
		}
	}
}
