using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;
using Aldanex.Input;
using Aldanex.Gamestate;

namespace Aldanex.GUI
{
    /// <summary>
    /// creates a picture box that we use to show the gamer avatar
    /// on the screen
    /// </summary>
    class AvatarPictureBox : IPrerender
    {
        // adapted from http://create.msdn.com/en-US/education/catalog/sample/avatar_rendering
        AvatarDescription avatarDescription = null;
        AvatarRenderer avatarRenderer = null;

        // Avatar and animation info
        AvatarAnimation idleAnimation;
        AvatarAnimation winAnimation;

        bool celebrating;

        /// <summary>
        /// Records whether the current description was generated at random rather than taken from
        /// the signed-in player, so a sign-in or sign-out can be noticed.
        /// </summary>
        bool random = false;

        Matrix world;
        Matrix view;
        Matrix projection;

        // the size of our panel
        float aspect;
        Vector2 _size;

        // device reference
        GraphicsDevice device;

        // render target
        RenderTarget2D renderTarget;

        public Texture2D renderOutput { get; protected set; }

        public Vector2 size
        {
            get
            {
                return _size;
            }

            set
            { 
                // Changing the size rebuilds the aspect ratio and the render target, and once
                // loaded, the projection.
                _size = value;
                calculatePerspective();
                generateRenderTarget();
                if (device != null)
                    projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, aspect, 0.01f, 200.0f);
            }
        }

        private void generateRenderTarget()
        {
            if (device == null)
                return;

            // A size under one pixel leaves no target, and render then does nothing.
            if (_size.X < 1 || _size.Y < 1)
            {
                renderTarget = null;
                return;
            }

            // The target is twice the panel size on each axis, so 100 by 50 renders at 200 by 100.
            renderTarget = new RenderTarget2D(device, (int)_size.X * 2, (int)_size.Y * 2, false, SurfaceFormat.Color, DepthFormat.Depth24);
        }

        private void calculatePerspective()
        {
            // A zero dimension gives an aspect of 0 instead of dividing by zero.
            if (_size.X == 0 || _size.Y == 0)
            {
                aspect = 0;
                return;
            }
            aspect = _size.X / _size.Y;
        }

        // The final bone transform matrices.
        private List<Matrix> finalBoneTransforms = new List<Matrix>(71);

        // angle we should rotate the avatar
        int angle = 0;

        #region mainMethods
        /// <summary>
        /// ctor for Gamerplate
        /// </summary>
        public AvatarPictureBox(Vector2 _size)
        {
            size = _size;
        }

        private void updateAvatarModel()
        {
            // always use player one to create avatar description
            PlayerIndex index = LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One);

            // no need to change if signed in or not
            if (avatarDescription != null && Gamer.SignedInGamers[index] != null && !random)
                return;

            // no need to randomize if not signed in, or signed in without an avatar
            if (avatarDescription != null && (Gamer.SignedInGamers[index] == null || Gamer.SignedInGamers[index].Avatar.Description == null) && random )
                return;

            if (Gamer.SignedInGamers[index] != null && Gamer.SignedInGamers[index].Avatar.Description != null)
            {
                random = false;
                avatarDescription = new AvatarDescription(Gamer.SignedInGamers[index].Avatar.Description);
            }
            else
            {
                random = true;
                avatarDescription = AvatarDescription.CreateRandom();
            }

            if (avatarRenderer != null)
                avatarRenderer.Dispose();
            avatarRenderer = new AvatarRenderer(avatarDescription);
        }

        /// <summary>
        /// explicitly do the loadCOntent
        /// </summary>
        /// <param name="_device"></param>
        public void loadContent(GraphicsDevice _device)
        {
            if (_device == null)
            {
                throw new InvalidOperationException("cannot pass null graphicsDevice");
            }

            // Loading only happens the first time. Later calls with another device do nothing.
            if (device != null)
            {
                return;
            }

            device = _device;
            generateRenderTarget();


            // Choose an avatar.
            updateAvatarModel();

            // Set up the avatar animations.
            idleAnimation = new AvatarAnimation(AvatarAnimationPreset.Stand0);
            winAnimation = new AvatarAnimation(AvatarAnimationPreset.Cheer1);

            // The avatar uses quite a lot of bones, so there is no way to get away without
            // using the old fashioned Matrix array to store the transforms for those bones.
            for (int i = 0; i < 71; i++)
            {
                finalBoneTransforms.Add(Matrix.Identity);
            }

            // Set up the world matrix.
            world = Matrix.CreateRotationY(MathHelper.Pi);

            // Set up the projection matrix.
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, aspect, 0.01f, 200.0f);
        }

        public void playWin()
        {
            winAnimation.CurrentPosition = TimeSpan.Zero;

            celebrating = true;
        }

        #endregion

        private void updateAnim(GameTime gameTime)
        {
            if (celebrating)
            {
                // The win animation does not loop. The idle animation below does.
                winAnimation.Update(gameTime.ElapsedGameTime, false);

                for (int i = 0; i < finalBoneTransforms.Count; i++)
                {
                    finalBoneTransforms[i] = winAnimation.BoneTransforms[i];
                }

                // stop celebrating once the animation has finished
                if (winAnimation.CurrentPosition >= winAnimation.Length)
                    celebrating = false;
            }
            else
            {
                idleAnimation.Update(gameTime.ElapsedGameTime, true);

                for (int i = 0; i < finalBoneTransforms.Count; i++)
                {
                    finalBoneTransforms[i] = idleAnimation.BoneTransforms[i];
                }
            }
        }


        /// <summary>
        /// update the proper avatar model
        /// </summary>
        /// <param name="gameTime"></param>
        public void update(GameTime gameTime)
        {
            updateAvatarModel();

            // use the perspective here
            view = Matrix.CreateLookAt(new Vector3(0, 0.8f, 2), new Vector3(0, 1, 0), Vector3.Up);

            // just do animation stuff
            avatarRenderer.World = world;
            avatarRenderer.View = view;
            avatarRenderer.Projection = projection;

            // Bone transforms are left as they are until the renderer has finished loading.
            if (avatarRenderer.IsLoaded)
            {
                updateAnim(gameTime);
            }
        }


        public void render()
        {
            if (renderTarget == null)
                return;

            device.SetRenderTarget(renderTarget);
            device.Clear(ClearOptions.Target, Color.Transparent, 1.0f, 0);

            // The expression is always taken from the idle animation, even while the win animation
            // is playing.
            avatarRenderer.Draw(finalBoneTransforms, idleAnimation.Expression);
            
            // unset the render target
            device.SetRenderTarget(null);
            // The texture is read only after the target has been unset.
            renderOutput = renderTarget;
        }
    }
}
