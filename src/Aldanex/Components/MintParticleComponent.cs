/*
 * Runs pooled particle effects in named groups and simulates them on a background thread.
 * LoadContent fills a table of named effect templates. createEffect hands out a pooled instance or
 * a fresh copy, and addInstance or fireEffect puts it into a group list. Update and Clear only
 * queue commands; the worker thread started by Initialize drains that queue and, for each group,
 * triggers, advances and retires instances, returning dead ones to their pool. Draw renders a
 * group on the calling thread under that group's lock. LoadContent must run before any effect is
 * fired or pooled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Aldanex.Particles;
using ProjectMercury.Renderers;
using ProjectMercury;

namespace Aldanex.Components
{
    /// <summary>
    /// One live or pooled effect. lifeLeft is in milliseconds: above zero the effect emits and
    /// counts down, at zero it stops emitting and waits for its particles to fade, and below zero
    /// it emits on every update with no end.
    /// </summary>
    public class particleEffectInstance
    {
        public string effectName;
        public ParticleEffect effect;
        public int lifeLeft;
        public Vector2 position;
        /// <summary>
        /// Set by the worker once lifeLeft is zero and no particles remain; createEffect clears it
        /// when the instance is reused.
        /// </summary>
        public bool dead;

        /// <summary>
        /// Setting 1 rather than 0 lets one more update trigger the effect before the subtraction
        /// clamps lifeLeft to 0; after that it only fades out. A negative-life effect is stopped
        /// the same way.
        /// </summary>
        public void kill()
        {
            lifeLeft = 1;
        }
    }

    public class MintParticleComponent : DrawableGameComponent, IMintParticles
    {
        /// <summary>
        /// Commands queued by Update and Clear for the worker thread, added and swapped out under
        /// lock(updateQ).
        /// </summary>
        private List<command> updateQ;
        private Thread updateThread;
        /// <summary>
        /// Set true by Initialize just before the thread starts; the worker loop runs only while it
        /// stays true.
        /// </summary>
        private bool threadRunning;

        /// <summary>
        /// Spare instances for one effect name. poolSize is the cap: createEffect takes from the
        /// list, and the worker returns dead instances only while the list is shorter than the cap.
        /// </summary>
        private class particlePool
        {
            public List<particleEffectInstance> instances;
            public int poolSize;

            public particlePool(int _poolsize)
            {
                instances = new List<particleEffectInstance>();
                poolSize = _poolsize;
            }
        }

        private Dictionary<string, ParticleEffect> templates;
        private Renderer pRenderer;
        /// <summary>
        /// Group name to live instances. The dictionary is the lock for adding or looking up
        /// groups, and each list is the lock for its own contents.
        /// </summary>
        private Dictionary<string, List<particleEffectInstance>> instances;
        private Dictionary<string, particlePool> pools;

        public MintParticleComponent(Game game) : base(game)
        {
            game.Services.AddService(typeof(IMintParticles), this);

            // Only one instance may exist: the first one stores itself in Instance.Manager, and
            // any later construction throws.
            if (Instance.Manager != null)
            {
                throw new InvalidOperationException("Cannot create audiomanager twice!");
            }
            Instance.Manager = this;

            templates = new Dictionary<string, ParticleEffect>();
            instances = new Dictionary<string, List<particleEffectInstance>>();
            pools = new Dictionary<string, particlePool>();
            updateQ = new List<command>();
            updateThread = new Thread(tUpdate);
            // As a background thread it does not keep the process alive when the game exits.
            updateThread.IsBackground = true;
        }

        public override void Initialize()
        {
            base.Initialize();
            threadRunning = true;
            // The worker starts here, not in the constructor, so commands queued before Initialize
            // stay in the queue until it runs.
            updateThread.Start();
        }

        protected override void LoadContent()
        {
            base.LoadContent();
            // Renderer & ParticleEffect Initialisation
            pRenderer = new SpriteBatchRenderer()
            {
                GraphicsDeviceService = (IGraphicsDeviceService)Game.Services.GetService(typeof(IGraphicsDeviceService)),
            };
            // The renderer takes the graphics device from the game's services, so that service
            // must be registered before LoadContent.
            pRenderer.LoadContent(Game.Content);

            // Each template is loaded, given its content and initialised once, and every instance
            // is a deep copy of one. The keys callers use differ from the asset names; for
            // example, the explode effect comes from the snowGravity asset.
            ParticleEffect temp = Game.Content.Load<ParticleEffect>("shared\\particles\\snowGravity");
            temp.LoadContent(Game.Content);
            temp.Initialise();
            templates["explode"] = temp;

            temp = Game.Content.Load<ParticleEffect>("shared\\particles\\magicDust");
            temp.LoadContent(Game.Content);
            temp.Initialise();
            templates["magicdust"] = temp;

            temp = Game.Content.Load<ParticleEffect>("shared\\particles\\iceBreak");
            temp.LoadContent(Game.Content);
            temp.Initialise();
            templates["icebreak"] = temp;

            temp = Game.Content.Load<ParticleEffect>("shared\\particles\\armourBreak");
            temp.LoadContent(Game.Content);
            temp.Initialise();
            templates["armourbreak"] = temp;

            temp = Game.Content.Load<ParticleEffect>("shared\\particles\\unfreeze");
            temp.LoadContent(Game.Content);
            temp.Initialise();
            templates["unfreeze"] = temp;
        }

        /// <summary>
        /// Creates a pool of poolSize spare instances for a template or resizes an existing one.
        /// Unknown names and sizes of zero or less are ignored. Example: a pool at 5 asked for 8
        /// gets 3 new spares; asked for 2, it loses up to 3 spares from the front, fewer if the
        /// list holds fewer.
        /// </summary>
        public void initPool(string effect, int poolSize)
        {
            if (!templates.ContainsKey(effect))
            {
                return;
            }

            if (poolSize <= 0)
            {
                return;
            }

            if (pools.ContainsKey(effect))
            {
                if (pools[effect].poolSize == poolSize)
                {
                    return;
                }
                else if (pools[effect].poolSize < poolSize)
                {
                    //increase
                    for (int i = 0; i < (poolSize - pools[effect].poolSize); i++)
                    {
                        particleEffectInstance newPart = new particleEffectInstance()
                        {
                            effect = templates[effect].DeepCopy(),
                            lifeLeft = 0,
                            effectName = effect,
                            position = Vector2.Zero
                        };
                        // Initialised here, and initialised again by createEffect when the
                        // instance is handed out.
                        newPart.effect.Initialise();

                        pools[effect].instances.Add(newPart);
                    }
                }
                else
                {
                    //decrease; instances in use are not in the list, so it may run out first
                    for (int i = 0; i < pools[effect].poolSize - poolSize && pools[effect].instances.Count > 0; i++)
                    {
                        pools[effect].instances.Remove(pools[effect].instances[0]);
                    }
                }
                // The cap changes even when shrinking could not remove enough spares, and
                // instances the worker returns later obey the new value.
                pools[effect].poolSize = poolSize;
            }
            else
            {
                //create pool
                pools[effect] = new particlePool(poolSize);
                // A new pool starts full. Its instances are initialised only when createEffect
                // takes them.
                for (int i = 0; i < poolSize; i++)
                {
                    particleEffectInstance newPart = new particleEffectInstance()
                    {
                        effect = templates[effect].DeepCopy(),
                        lifeLeft = 0,
                        effectName = effect,
                        position = Vector2.Zero
                    };

                    pools[effect].instances.Add(newPart);
                }
            }
        }

        /// <summary>
        /// Fires into the group named global.
        /// </summary>
        public void fireEffect(string effect, Vector2 _position, int life)
        {
            fireEffect(effect, _position, life, "global");
        }

        /// <summary>
        /// Adds to the named group through addInstance, which creates the group on first use under
        /// the lock of the group table, the lock the worker thread holds while it looks groups up.
        /// </summary>
        public void fireEffect(string effect, Vector2 _position, int life, string group)
        {
            addInstance(createEffect(effect, _position, life), group);
        }

        /// <summary>
        /// Null input is ignored. The group is created under the table lock, which is released
        /// before the list lock is taken, so this thread holds only one of the two locks at a time.
        /// </summary>
        public void addInstance(particleEffectInstance nInst, string group)
        {
            if (nInst == null)
            {
                return;
            }

            //lock this group
            lock (instances)
            {
                if (!instances.ContainsKey(group))
                {
                    instances[group] = new List<particleEffectInstance>();
                }
            }

            lock (instances[group])
            {
                instances[group].Add(nInst);
            }
        }

        /// <summary>
        /// Throws InvalidOperationException for a name with no template. A pooled spare is reused
        /// when one exists; otherwise a fresh deep copy of the template is made. In both cases the
        /// effect is initialised before it is returned.
        /// </summary>
        public particleEffectInstance createEffect(string effect, Vector2 _position, int life)
        {
            if (!templates.ContainsKey(effect))
            {
                throw new System.InvalidOperationException("There is no particle effect name: " + effect);
            }

            particleEffectInstance nInst = null;

            if (pools.ContainsKey(effect) && pools[effect].instances.Count > 0)
            {
                //pools with more than 0 instances, take one from the pool
                // An instance taken from the pool is removed from it, so one instance is never
                // shared by two live effects. The worker thread returns dead instances under the
                // same lock; only this thread takes them, so the count checked above stands.
                lock (pools)
                {
                    nInst = pools[effect].instances[0];
                    pools[effect].instances.RemoveAt(0);
                }

                // A reused instance keeps its effectName, which already matches because it came
                // from this effect's pool.
                nInst.lifeLeft = life;
                nInst.position = _position;
                nInst.dead = false;
            }
            else
            {
                // A fresh instance is not counted against any pool cap, but when it dies it may
                // join this effect's pool if that pool exists and has room.
                nInst = new particleEffectInstance()
                {
                    effect = templates[effect].DeepCopy(),
                    lifeLeft = life,
                    effectName = effect,
                    position = _position
                };
            }

            //reset the effect
            nInst.effect.Initialise();
            return nInst;
        }

        /// <summary>
        /// Clears every effect in a group instantly
        /// </summary>
        /// <param name="group"></param>
        public void Clear(string group)
        {
            // Unknown groups are ignored. The clear runs later on the worker, so instances can
            // still be drawn until then, and cleared instances are dropped rather than returned to
            // their pool.
            if (!instances.ContainsKey(group))
            {
                return;
            }

            addCommand(new command(group, qCommand.clear, null));
            if (!threadRunning)
            {
                tUpdate();
            }
        }

        /// <summary>
        /// Updates a particle group
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="group"></param>
        public void Update(GameTime gameTime, string group)
        {
            // This only queues the update. The GameTime object is kept by reference and read when
            // the worker processes the command.
            if (!instances.ContainsKey(group))
            {
                return;
            }

            addCommand(new command(group, qCommand.update, gameTime));
            if (!threadRunning)
            {
                tUpdate();
            }
        }

        private void addCommand(command nCommand)
        {
            lock (updateQ)
            {
                updateQ.Add(nCommand);
            }
        }

        /// <summary>
        /// Worker loop. It sleeps 10 ms while nothing is queued; otherwise it swaps the whole queue
        /// out under the lock, so the game thread can keep adding commands while the batch runs.
        /// Commands run in the order they were queued, so an update queued before a clear runs
        /// first.
        /// </summary>
        private void tUpdate()
        {
            while (threadRunning)
            {
                //acquire lock, copy Q
                List<command> cmdQ;
                if (updateQ.Count == 0)
                {
                    Thread.Sleep(10);
                    continue;
                }
                lock (updateQ)
                {
                    cmdQ = new List<command>(updateQ);
                    updateQ.Clear();
                }

                //update all instances if any are finished remove them from current instances add them to pool
                foreach (command com in cmdQ)
                {
                    switch (com.cmd)
                    {
                        case qCommand.update:
                            updateGroup(com.group, com.gameTime);
                            break;
                        case qCommand.clear:
                            clearGroup(com.group);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the worker and takes the locks in the same order as updateGroup: the table
        /// first, then the group.
        /// </summary>
        protected void clearGroup(string group)
        {
            lock (instances)
            lock (instances[group])
            {
                instances[group].Clear();
            }
        }

        protected void updateGroup(string group, GameTime gameTime)
        {
            // The group table is held too, so the game thread cannot add a group during the lookups.
            lock (instances)
            lock (instances[group])
            {
                // Dead instances are collected and removed after the loop, because removing from a
                // List during foreach throws InvalidOperationException.
                List<particleEffectInstance> cleanups = new List<particleEffectInstance>();
                float deltaT = (float)gameTime.ElapsedGameTime.TotalSeconds;

                foreach (particleEffectInstance thisOne in instances[group])
                {
                    // Example: lifeLeft 500 with 16 ms frames triggers on 32 updates; the last one
                    // takes it from 4 to -12, which is clamped to 0.
                    if (thisOne.lifeLeft > 0)
                    {
                        thisOne.effect.Trigger(thisOne.position);

                        // Elapsed milliseconds are truncated to an int, so a 16.7 ms frame takes
                        // off 16.
                        thisOne.lifeLeft -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                        if (thisOne.lifeLeft < 0)
                        {
                            thisOne.lifeLeft = 0;
                        }
                    }
                    else if (thisOne.lifeLeft == 0)
                    {
                        // An instance is retired only after all its particles have faded, so a
                        // burst is never cut off partway.
                        if (thisOne.effect.ActiveParticlesCount == 0)
                        {
                            thisOne.dead = true;
                        }
                    }
                    else
                    {
                        thisOne.effect.Trigger(thisOne.position);
                    }
                    // Every instance is advanced, whether or not it emitted, so its existing
                    // particles keep moving and can expire.
                    thisOne.effect.Update(deltaT);
                    
                    // An instance marked dead on this pass is collected for removal on the same
                    // pass.
                    if (thisOne.dead)
                    {
                        cleanups.Add(thisOne);
                    }
                }

                //put finished instances
                foreach (particleEffectInstance dead in cleanups)
                {
                    instances[group].Remove(dead);
                    lock (pools)
                    {
                        // Dead instances go back only into a pool that exists and is below its
                        // cap. Any others are dropped. The dead flag stays set until createEffect
                        // takes the instance out again.
                        if (pools.ContainsKey(dead.effectName) && pools[dead.effectName].poolSize > pools[dead.effectName].instances.Count)
                        {
                            pools[dead.effectName].instances.Add(dead);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unknown groups draw nothing. Holding the group lock while rendering stops the worker
        /// from changing the list during the draw.
        /// </summary>
        public void Draw(string group)
        {
            if (!instances.ContainsKey(group))
            {
                return;
            }

            lock (instances[group])
            {
                foreach (particleEffectInstance effInst in instances[group])
                {
                    pRenderer.RenderEffect(effInst.effect);
                }
            }
        }

        /// <summary>
        /// One queued request: the group, the action and, for updates, the frame time; clear
        /// commands carry null.
        /// </summary>
        private class command
        {
            public qCommand cmd;
            public string group;
            public GameTime gameTime;

            public command(string _group, qCommand _cmd, GameTime _gameTime)
            {
                group = _group;
                gameTime = _gameTime;
                cmd = _cmd;
            }
        }

        private enum qCommand
        {
            update,
            clear,
            remove
        }
    }
}
