// Stand-in for the ProjectMercury particle renderer (not served), with only the members the game
// calls. An effect is loaded from content; each Trigger releases ReleaseQuantity particles at a
// point, moving outwards at ReleaseSpeed pixels a second, and each particle dies once it is
// Lifetime seconds old. SpriteBatchRenderer draws the live particles with its texture.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectMercury
{
    public class ParticleEffect
    {
        internal struct Particle
        {
            public Vector2 Position;
            public Vector2 Velocity;
            public float Age;
        }

        internal readonly List<Particle> particles = new List<Particle>();
        internal Texture2D texture;
        readonly Random random = new Random();

        /// <summary>Content name of the particle texture.</summary>
        public string TextureName;

        /// <summary>Seconds a particle lives.</summary>
        public float Lifetime;

        /// <summary>Particles released by each Trigger.</summary>
        public int ReleaseQuantity;

        /// <summary>Pixels a second a particle moves away from its release point.</summary>
        public float ReleaseSpeed;

        public int ActiveParticlesCount { get { return particles.Count; } }

        public void LoadContent(ContentManager content)
        {
            texture = content.Load<Texture2D>(TextureName);
        }

        /// <summary>Starts the effect over with no live particles.</summary>
        public void Initialise()
        {
            particles.Clear();
        }

        public ParticleEffect DeepCopy()
        {
            ParticleEffect copy = new ParticleEffect();
            copy.TextureName = TextureName;
            copy.Lifetime = Lifetime;
            copy.ReleaseQuantity = ReleaseQuantity;
            copy.ReleaseSpeed = ReleaseSpeed;
            copy.texture = texture;
            copy.particles.AddRange(particles);
            return copy;
        }

        public void Trigger(Vector2 position)
        {
            for (int i = 0; i < ReleaseQuantity; i++)
            {
                double angle = random.NextDouble() * MathHelper.TwoPi;
                Particle particle = new Particle();
                particle.Position = position;
                particle.Velocity = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * ReleaseSpeed;
                particles.Add(particle);
            }
        }

        public void Update(float seconds)
        {
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                Particle particle = particles[i];
                particle.Age += seconds;
                if (particle.Age >= Lifetime)
                {
                    particles.RemoveAt(i);
                    continue;
                }
                particle.Position += particle.Velocity * seconds;
                particles[i] = particle;
            }
        }
    }
}

namespace ProjectMercury.Renderers
{
    public abstract class Renderer
    {
        public IGraphicsDeviceService GraphicsDeviceService { get; set; }

        public virtual void LoadContent(ContentManager content)
        {
        }

        public abstract void RenderEffect(ParticleEffect effect);
    }

    public class SpriteBatchRenderer : Renderer
    {
        SpriteBatch spriteBatch;

        public override void LoadContent(ContentManager content)
        {
            spriteBatch = new SpriteBatch(GraphicsDeviceService.GraphicsDevice);
        }

        /// <summary>Draws each live particle centred on its position, fading out with age.</summary>
        public override void RenderEffect(ParticleEffect effect)
        {
            if (effect.texture == null || effect.particles.Count == 0)
                return;

            Vector2 origin = new Vector2(effect.texture.Width / 2f, effect.texture.Height / 2f);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            foreach (ParticleEffect.Particle particle in effect.particles)
            {
                float fade = 1f - particle.Age / effect.Lifetime;
                spriteBatch.Draw(effect.texture, particle.Position, null, Color.White * fade, 0f, origin, 0.25f, SpriteEffects.None, 0f);
            }
            spriteBatch.End();
        }
    }
}
