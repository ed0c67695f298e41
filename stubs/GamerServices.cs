// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (sign-in, store and avatar services),
// which MonoGame does not have. It is not a real service: one local profile is signed in on
// PlayerIndex.One, that profile is not signed in to LIVE and may not purchase, the game stays in
// trial (unpaid), the store buys nothing and no avatar is ever drawn. Only the members the game
// calls are here; the internal members are for the tests alone.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;

[assembly: InternalsVisibleTo("M3Game.Tests")]

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        static bool trialMode = true;

        /// <summary>Always true (unpaid); only a test's own call to SetTrialMode changes it.</summary>
        public static bool IsTrialMode { get { return trialMode; } }

        /// <summary>May be set, but unlocks nothing.</summary>
        public static bool SimulateTrialMode { get; set; }

        /// <summary>No guide overlay exists here.</summary>
        public static bool IsVisible { get { return false; } }

        /// <summary>There is no store: nothing is bought.</summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        internal static void SetTrialMode(bool trial)
        {
            trialMode = trial;
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return false; } }
    }

    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers { get { return signedInGamers; } }
    }

    public class SignedInGamerCollection
    {
        readonly Dictionary<PlayerIndex, SignedInGamer> gamers = new Dictionary<PlayerIndex, SignedInGamer>();

        /// <summary>The profile signed in on that index, or null.</summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                SignedInGamer gamer;
                return gamers.TryGetValue(index, out gamer) ? gamer : null;
            }
        }

        internal void SignIn(PlayerIndex index)
        {
            if (!gamers.ContainsKey(index))
                gamers[index] = new SignedInGamer(index);
        }

        internal void SignOut(PlayerIndex index)
        {
            SignedInGamer gamer = this[index];
            if (gamer == null)
                return;
            gamers.Remove(index);
            SignedInGamer.RaiseSignedOut(gamer);
        }
    }

    public class SignedInGamer : Gamer
    {
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        internal SignedInGamer(PlayerIndex index)
        {
            PlayerIndex = index;
            Privileges = new GamerPrivileges();
            Avatar = new AvatarDescription(null);
        }

        public PlayerIndex PlayerIndex { get; private set; }

        /// <summary>A local profile only: never signed in to LIVE.</summary>
        public bool IsSignedInToLive { get { return false; } }

        public GamerPrivileges Privileges { get; private set; }

        public AvatarDescription Avatar { get; private set; }

        internal static void RaiseSignedOut(SignedInGamer gamer)
        {
            if (SignedOut != null)
                SignedOut(null, new SignedOutEventArgs(gamer));
        }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedOutEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }

        public SignedInGamer Gamer { get; private set; }
    }

    /// <summary>Signs the local profile in on PlayerIndex.One when the game initialises it.</summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            Gamer.SignedInGamers.SignIn(PlayerIndex.One);
        }
    }

    // Avatar types: named by AvatarPictureBox, which the game never creates. Nothing is drawn.
    public class AvatarDescription
    {
        public AvatarDescription(byte[] description)
        {
            Description = description;
        }

        public byte[] Description { get; private set; }

        public static AvatarDescription CreateRandom()
        {
            return new AvatarDescription(null);
        }
    }

    public enum AvatarAnimationPreset
    {
        Stand0,
        Cheer1
    }

    public struct AvatarExpression
    {
    }

    public class AvatarAnimation
    {
        readonly List<Matrix> boneTransforms = new List<Matrix>();

        public AvatarAnimation(AvatarAnimationPreset preset)
        {
            for (int i = 0; i < 71; i++)
                boneTransforms.Add(Matrix.Identity);
        }

        public TimeSpan CurrentPosition { get; set; }

        public TimeSpan Length { get { return TimeSpan.Zero; } }

        public IList<Matrix> BoneTransforms { get { return boneTransforms; } }

        public AvatarExpression Expression { get { return new AvatarExpression(); } }

        public void Update(TimeSpan elapsed, bool loop)
        {
        }
    }

    public class AvatarRenderer
    {
        public AvatarRenderer(AvatarDescription description)
        {
        }

        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }

        /// <summary>No avatar model is ever loaded.</summary>
        public bool IsLoaded { get { return false; } }

        public void Draw(IList<Matrix> bones, AvatarExpression expression)
        {
        }

        public void Dispose()
        {
        }
    }
}
