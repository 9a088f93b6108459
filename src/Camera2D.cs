/*
 * Tracks a view rectangle the size of the graphics viewport and keeps its top-left corner in world
 * coordinates. Update centers the view on a focus point, pushes it back inside the room bounds
 * when locked, and then rounds it to whole pixels. The other methods use that top-left position to
 * convert between world and screen coordinates, build translation matrices, and test whether
 * objects overlap the view. GetInput can pan the view and turn free roam on, which makes Update
 * skip centering.
 */
namespace sleep
{
  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Graphics;
  using Microsoft.Xna.Framework.Input;
  using System;
  public class Camera2D
  {
    private float _viewportWidth;
    private float _viewportHeight;
    private float _halfWidth;
    private float _halfHeight;
    /// <summary>
    /// Top-left corner of the view in world space; the constructor starts it at the origin.
    /// </summary>
    private Vector2 _position = Vector2.Zero;
    private bool lockedToRoom = false;
    private bool verticalClamp = false;
    private bool horizontalClamp = true;
    /// <summary>
    /// While true, Update leaves the position unchanged apart from rounding.
    /// </summary>
    public bool freeRoam = false; // let player pan around map
    /// <summary>
    /// Pixels moved on each GetInput call while panning.
    /// </summary>
    private int freeRoamSpeed = 10;
    /// <summary>
    /// Rebuilt from the current position on every read, with coordinates truncated to ints.
    /// </summary>
    public Rectangle BoundingRectangle
    {
      get{return new Rectangle((int)_position.X, (int)_position.Y, (int)_viewportWidth, (int)_viewportHeight); }
    }
    public Camera2D( GraphicsDeviceManager graphics, Vector2 position )
    {
      _viewportWidth = graphics.GraphicsDevice.Viewport.Width;
      _viewportHeight = graphics.GraphicsDevice.Viewport.Height;
      _halfWidth = _viewportWidth / 2;
      _halfHeight = _viewportHeight / 2;
      _position.X = 0;
      _position.Y = 0;
      lockedToRoom = true;
    }
    public void Update( GameTime gameTime, Vector2 focus, Rectangle RoomBounds, int barHgt )
    {
      // If both clamp flags are set, horizontal wins, because it is checked first and clears the
      // vertical flag.
      if( horizontalClamp == true )
      {verticalClamp = false;}
      if( verticalClamp == true )
      {horizontalClamp = false;}
      Vector2 position = focus;
      //centers the camera!
      if( freeRoam == false )
      {
        // Subtracting half the viewport puts the focus at screen center. With an 800x600 viewport,
        // focus (1000, 200) gives (600, -100).
        position.X -= _halfWidth;
        position.Y -= _halfHeight;
        _position = position;
        // Left is checked before right, so a room narrower than the viewport pins the view to the
        // room's left edge. For a room spanning 0..1200, (600, -100) becomes X 400 by the right
        // check and Y 0 by the top check.
        if( lockedToRoom == true )
        {
          // Keep camera within room bounds
          if (BoundingRectangle.Left < RoomBounds.Left )
           _position.X = RoomBounds.Left;
          else if ( BoundingRectangle.Right > RoomBounds.Right )
           _position.X = RoomBounds.Right - _viewportWidth;
          // The bottom limit sits barHgt pixels below RoomBounds.Bottom, so the view may show that
          // strip beyond the room.
          if (BoundingRectangle.Top < RoomBounds.Top )
           _position.Y = RoomBounds.Top;
          else if ( BoundingRectangle.Bottom > RoomBounds.Bottom + barHgt)
           _position.Y = RoomBounds.Bottom + barHgt - _viewportHeight;
        }
      }
      // pixel perfect camera
      _position = new Vector2((float)Math.Round(_position.X), (float)Math.Round(_position.Y));
    }
    public void LockCamera()
    {
      lockedToRoom = true;
    }
    public void UnlockCamera()
    {
      lockedToRoom = false;
    }

    /// <summary>
    /// Each axis takes one direction per call, left over right and up over down. Any pan sets
    /// freeRoam, Y or R clears it, and C flips the room lock on every call while the key is held.
    /// </summary>
    private void GetInput()
    {
      GamePadState currentPadState = GamePad.GetState( PlayerIndex.One );
      KeyboardState ks = Keyboard.GetState();
      if (currentPadState.IsButtonDown(Buttons.DPadLeft) || ks.IsKeyDown(Keys.Left) )
      {
        freeRoam = true;
        _position.X -= freeRoamSpeed;
      }
      else if (currentPadState.IsButtonDown(Buttons.DPadRight) || ks.IsKeyDown(Keys.Right) )
      {
        freeRoam = true;
        _position.X += freeRoamSpeed;
      }
      if (currentPadState.IsButtonDown(Buttons.DPadUp) || ks.IsKeyDown(Keys.Up) )
      {
        freeRoam = true;
        _position.Y -= freeRoamSpeed;
      }
      else if (currentPadState.IsButtonDown(Buttons.DPadDown) || ks.IsKeyDown(Keys.Down) )
      {
        freeRoam = true;
        _position.Y += freeRoamSpeed;
      }
      if (currentPadState.IsButtonDown(Buttons.Y) || ks.IsKeyDown(Keys.R))
      {
        freeRoam = false;
      }
      if( ks.IsKeyDown( Keys.C ) )
      {
        if( lockedToRoom )
        {
          UnlockCamera();
        }
        else
        {
          LockCamera();
        }
      }
    }
    public Vector2 GetPosition()
    {
      return _position; // topleft corner position, NOT the follow position!
    }
    public Vector2 GetCameraCenter()
    {
      return new Vector2(_position.X + _halfWidth, _position.Y + _halfHeight);
    }

    // converts world coords to camera space (practically subtraction) used for sprite drawing
    public Vector2 Transform(Vector2 point)
    {
      return new Vector2(point.X - _position.X, point.Y - _position.Y);
    }
    // converts from camera to world space
    public Vector2 TransformBack(Vector2 point)
    {
      return new Vector2 (point.X + _position.X, point.Y + _position.Y);
    }

    /// <summary>
    /// Matrix form of Transform: it shifts a world point into camera space.
    /// </summary>
    public Matrix GetTranslation( Vector2 pos )
    {
      return Matrix.CreateTranslation(new Vector3((pos.X - _position.X), (pos.Y - _position.Y), 0));
    }
    public Matrix GetTranslation( Rectangle bounds )
    {
      // Uses BoundingRectangle's integer left and top, so the offset is measured from the
      // truncated position.
      return Matrix.CreateTranslation(new Vector3((bounds.Left - BoundingRectangle.Left), (bounds.Top - BoundingRectangle.Top), 0));
    }
    /// <summary>
    /// Edges are inclusive: an object whose right edge lies exactly on the view's left edge still
    /// counts as visible.
    /// </summary>
    public bool IsObjectVisible( Vector2 position, Texture2D obj )
    {
      // If the object is not within the horizontal bounds of the screen
      if( (position.X > _position.X + _viewportWidth) || (position.X + obj.Width < _position.X) )
        return false;
      // If the object is not vertically within the bounds of the screen
      if( (position.Y > _position.Y + _viewportHeight) || (position.Y + obj.Height < _position.Y) )
        return false;
      // In View
      return true;
    }
    /// <summary>
    /// Same inclusive overlap test as the texture overload, using the rectangle's own edges.
    /// </summary>
    public bool IsObjectVisible( Rectangle bounds )
    {
      if(bounds.Left > _position.X + _viewportWidth || bounds.Right < _position.X)
      {return false;}
      if(bounds.Top > _position.Y + _viewportHeight || bounds.Bottom < _position.Y)
      {return false;}
      return true;
    }
    public void HorizontalClamp()
    {
      horizontalClamp = true;
    }
    public void HorizontalUnclamp()
    {
      horizontalClamp = false;
    }
    public void VerticalClamp()
    {
      verticalClamp = true;
    }
    public void VerticalUnclamp()
    {
      verticalClamp = false;
    }
  }
}
