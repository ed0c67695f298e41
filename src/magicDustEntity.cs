/*
 * Spawns a magic dust particle effect at a point and flies it toward the fixed screen point (170,
 * 605) at 500 pixels per second. Once it is within 10 pixels, the effect is killed, the entity is
 * marked dead and the level panel's gauge gains 10.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public class magicDustEntity: levelEntity
{
    int posX;
    int posY;

    Aldanex.Components.particleEffectInstance particleInstance;

    int speed = 500; //pixels per second to the dest

    public magicDustEntity(int _posX, int _posY)
    {
        posX = _posX;
        posY = _posY;
        particleInstance = Aldanex.Particles.Instance.Manager.createEffect("magicdust", new Vector2(posX, posY), -1);
        Aldanex.Particles.Instance.Manager.addInstance(particleInstance, "magic");
    }

    public override void update(GameTime gameTime, Level _gameLevel)
    {
        Vector2 diff = new Vector2(170, 605) - particleInstance.position;

        if (diff.Length() > 10)
        {
            alive = true;
            diff.Normalize();
            // Example: a 16 ms update moves the effect 0.5 × 16 = 8 pixels along the unit
            // direction.
            particleInstance.position += diff * ((speed / 1000.0f) * gameTime.ElapsedGameTime.Milliseconds);
            return;
        }
        
        this.alive = false;
        particleInstance.kill();
        _gameLevel.thePanel.addToGauge(10);
    }

    public override void draw(SpriteBatch spriteBatch)
    {
        
    }
    
}
