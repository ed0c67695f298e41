using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// The base for objects that a Level updates and draws. alive can be set only by subclasses, and
/// both hooks do nothing unless they are overridden.
/// </summary>
public class levelEntity
{
    public bool alive
    {
       get;
       protected set;
    }
    public virtual void update(GameTime gameTime, Level gameLevel)
    {
    }
    
    public virtual void draw(SpriteBatch spriteBatch)
    {
    }
}
