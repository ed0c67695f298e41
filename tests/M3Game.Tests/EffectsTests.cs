/*
 * Tests particle effects and music and sound cues on the one running game that the "game"
 * collection shares. The particle manager's groups, pools and update queue are private, so the
 * tests read them by reflection. The tests update a group of their own by hand and wait for the
 * manager's queue to drain before checking it. The audio test steps frames while recording the
 * audio component's current song, fade and playing cues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Aldanex.Components;
using Xunit;

/// <summary>Particle effects (the ProjectMercury stand-in under MintParticleComponent) and audio.</summary>
[Collection("game")]
public class EffectsTests
{
    readonly GameFixture f;
    public EffectsTests(GameFixture fixture) { f = fixture; }

    /// <summary>
    /// Each test reaches the same manager through the Aldanex.Particles singleton.
    /// </summary>
    MintParticleComponent Particles { get { return (MintParticleComponent)Aldanex.Particles.Instance.Manager; } }

    /// <summary>The effect names of a group's live instances, read under the group's lock.</summary>
    List<particleEffectInstance> Group(string group)
    {
        // A group that was never fired into reads as empty rather than throwing
        // KeyNotFoundException.
        var groups = (Dictionary<string, List<particleEffectInstance>>)GameFixture.Get(Particles, "instances");
        if (!groups.ContainsKey(group))
            return new List<particleEffectInstance>();
        // The copy is taken under the list's own lock, so the caller can enumerate it while the
        // worker thread changes the list.
        lock (groups[group])
            return new List<particleEffectInstance>(groups[group]);
    }

    [Fact]
    public void MatchesMagicIceAndArmourFireTheirEffectsWhichDieAfterTheirLifetime()
    {
        Level l = f.Play(0);
        // After the swap, (5,5), (5,6) and (5,7) form the run, so the paint, double paint, ice and
        // magic piece all sit on cleared cells.
        Board.ColumnRunOneSwapAway(l);
        Board.At(l, 5, 7).magicPiece = true;
        l.levelData[5, 5].painted = true;
        l.levelData[5, 6].doublePaint = true;
        l.levelData[5, 7].frozen = true;
        f.Step(30);
        // Thirty idle frames must fire nothing; otherwise any effect seen later could predate the
        // swap.
        Assert.Empty(Group("m3level"));
        Board.Swap(f, l, 4, 5, Keys.Right);
        f.StepUntil(() => l.currentScore > 0);
        // One more frame lets effects fired in the scoring frame reach their group.
        f.Step();
        string[] fired = Group("m3level").Select(i => i.effectName).Distinct().OrderBy(n => n).ToArray();
        Assert.Equal(new[] { "armourbreak", "explode", "icebreak", "unfreeze" }, fired);
        Assert.Contains(Group("magic"), i => i.effectName == "magicdust");
        // Every fired effect, in both groups, must be gone within five game seconds.
        f.StepUntil(() => Group("m3level").Count == 0 && Group("magic").Count == 0, 5);
    }

    /// <summary>Updates a group the game does not, frame by frame, until the worker thread has run it.</summary>
    void Run(string group, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            // Each call is one 20 ms frame. The short sleep gives the worker thread time to take
            // the update.
            Particles.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(GameFixture.FrameMs)), group);
            Thread.Sleep(2);
        }
        var queue = (System.Collections.ICollection)GameFixture.Get(Particles, "updateQ");
        while (queue.Count > 0)
            Thread.Sleep(5);
        // An empty queue can still mean the last update is running, hence the extra wait.
        Thread.Sleep(50);
    }

    [Fact]
    public void PooledEffectsReturnToTheirPoolWhenTheyDieAndAreReused()
    {
        Particles.initPool("icebreak", 2);
        var pools = (System.Collections.IDictionary)GameFixture.Get(Particles, "pools");
        var pooled = (List<particleEffectInstance>)GameFixture.Get(pools["icebreak"], "instances");
        Assert.Equal(2, pooled.Count);
        List<particleEffectInstance> first = new List<particleEffectInstance>(pooled);

        // Three fires from a pool of two: the pool empties and a third instance is made outside
        // it.
        for (int i = 0; i < 3; i++)
            Particles.fireEffect("icebreak", new Vector2(100, 100), 50, "pooltest");
        Assert.Empty(pooled);
        Run("pooltest", 2);
        Assert.Equal(3, Group("pooltest").Count);
        Assert.True(Group("pooltest").All(i => i.effect.ActiveParticlesCount > 0));
        // Forty frames are 0.8 s of effect time. The pool ends at two, so the extra instance is
        // not kept.
        Run("pooltest", 40);
        Assert.Empty(Group("pooltest"));
        Assert.Equal(2, pooled.Count);

        // Taking from the pool again yields an original instance with no live particles.
        particleEffectInstance again = Particles.createEffect("icebreak", Vector2.Zero, 50);
        Assert.Contains(again, first);
        Assert.Equal(0, again.effect.ActiveParticlesCount);
        Particles.addInstance(again, "pooltest");
        Run("pooltest", 1);
        Assert.Contains(again, Group("pooltest"));
        Particles.Clear("pooltest");
        // With zero frames this only waits for the queued clear to run.
        Run("pooltest", 0);
        Assert.Empty(Group("pooltest"));
        Assert.Throws<InvalidOperationException>(() => Particles.createEffect("nosuch", Vector2.Zero, 1));

        // A pool shrunk while most of it is in use keeps what spares it has.
        Particles.initPool("icebreak", 3);
        for (int i = 0; i < 3; i++)
            Particles.fireEffect("icebreak", Vector2.Zero, 50, "pooltest");
        Particles.initPool("icebreak", 1);
        Run("pooltest", 40);
        Assert.Single(pooled);
    }

    /// <summary>
    /// Both values are private fields; Fade is compared by its name.
    /// </summary>
    string Song { get { return (string)GameFixture.Get(f.Game.audioComponent, "currentSong"); } }
    string Fade { get { return GameFixture.Get(f.Game.audioComponent, "currentFade").ToString(); } }

    [Fact]
    public void EachScreenPlaysItsMusicCrossFadingAndEffectsPlayOnceThroughTheirCues()
    {
        f.ToTitle();
        f.StepUntil(() => Song == "title" && Fade == "none");
        Assert.Equal(MediaState.Playing, MediaPlayer.State);
        f.Game.gameLevels[7].unlocked = true;
        f.Game.gameLevels.currentLevelIndex = 7;
        f.TitlePick("Start");
        f.StepUntil(() => f.Screen is hbMapScreen);
        f.Press(Keys.A);
        // The title song fades out, then the level's song (7 mod 5) fades in.
        List<string> fades = new List<string>();
        List<float> volumes = new List<float>();
        f.StepUntil(() =>
        {
            // Each distinct fade-and-song pair is recorded once, in the order seen.
            if (fades.Count == 0 || fades[fades.Count - 1] != Fade + " " + Song)
                fades.Add(Fade + " " + Song);
            volumes.Add(MediaPlayer.Volume);
            return f.Screen is Match3Game.Match3 && Fade == "none";
        });
        Assert.Equal(new[] { "none title", "changing title", "into level2", "none level2" }, fades);
        // Full volume is 0.4 times the music volume as a percentage; a volume of 50 gives 0.2.
        float full = 0.4f * Aldanex.Audio.Instance.Manager.musicVolume / 100f;
        Assert.True(volumes.Min() < full / 4);
        Assert.Equal(full, volumes[volumes.Count - 1], 3);
        Assert.Equal(MediaState.Playing, MediaPlayer.State);
        f.BeginPlay();
        f.ClearLevel();
        f.StepUntil(() => Song == "levelend");
        // A stop, or a fade out, ends the song list: the music stays stopped until asked again.
        Aldanex.Audio.Instance.Manager.stopMusic();
        Assert.Equal(MediaState.Stopped, MediaPlayer.State);
        Aldanex.Audio.Instance.Manager.playMusic("levelend", 0);
        Assert.Equal(MediaState.Playing, MediaPlayer.State);
        Aldanex.Audio.Instance.Manager.stopMusic(100);
        // Ten 20 ms frames, twice the 100 ms fade.
        f.Step(200 / GameFixture.FrameMs);
        Assert.Equal(MediaState.Stopped, MediaPlayer.State);

        var effects = (List<Microsoft.Xna.Framework.Audio.Cue>)GameFixture.Get(f.Game.audioComponent, "currentEffects");
        Func<int> playing = () => effects.Count(c => c.Name == "hohoho");
        // Any earlier cue of the same name must end first, or the counts below would include it.
        f.StepUntil(() => playing() == 0);
        // A cue plays once per its spacing, and leaves the list when its wave has ended.
        Aldanex.Audio.Instance.Manager.playSound("hohoho", 1000);
        // The repeat inside the 1000 ms spacing adds nothing.
        Aldanex.Audio.Instance.Manager.playSound("hohoho", 1000);
        Assert.Equal(1, playing());
        // The test expects the wave to have ended within these 400 ms, leaving the cue list.
        f.Step(20);
        Assert.Equal(0, playing());
        // Still inside the spacing since the first play, so nothing plays.
        Aldanex.Audio.Instance.Manager.playSound("hohoho", 1000);
        Assert.Equal(0, playing());
        // Fifty frames take the full 1000 ms, so the next call plays.
        f.Step(1000 / GameFixture.FrameMs);
        Aldanex.Audio.Instance.Manager.playSound("hohoho", 1000);
        Assert.Equal(1, playing());
        Assert.Throws<ArgumentException>(() => Aldanex.Audio.Instance.Manager.playSound("nosuchcue"));
    }
}
