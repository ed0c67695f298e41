/*
 * Checks MintGame's screen and dialog registry and its dialog stack. Misused names throw
 * InvalidOperationException, and the stack refuses duplicates, regresses to a named dialog and
 * pops to empty. A second test pushes counting layers and shows which dialogs draw, given each
 * one's drawBelow flag.
 */
using System;
using Aldanex.Gamestate;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

[Collection("game")]
public class MintGameTests
{
    readonly GameFixture f;
    public MintGameTests(GameFixture fixture) { f = fixture; }

    [Fact]
    public void ScreensAndDialogsMustBeNamedRealAndUnique()
    {
        f.ToTitle();
        MintGame game = f.Game;
        GameScreen title = game.getScreen("titlescreen");
        // Null or empty names, names already taken by a screen or dialog, unknown names, and
        // regressing to a dialog not on the stack all throw; the title screen stays registered.
        Assert.Throws<InvalidOperationException>(() => game.addScreen(null, "other"));
        Assert.Throws<InvalidOperationException>(() => game.addScreen(new GameScreen(game), ""));
        Assert.Throws<InvalidOperationException>(() => game.addScreen(new GameScreen(game), "titlescreen"));
        Assert.Throws<InvalidOperationException>(() => game.getScreen("nosuch"));
        Assert.Throws<InvalidOperationException>(() => game.changeScreen("nosuch", null));
        Assert.Throws<InvalidOperationException>(() => game.changeScreen((GameScreen)null, null));
        Assert.Throws<InvalidOperationException>(() => game.removeScreen("nosuch"));
        Assert.Throws<InvalidOperationException>(() => game.removeScreen(new GameScreen(game)));
        Assert.Throws<InvalidOperationException>(() => game.registerDialog("other", null));
        Assert.Throws<InvalidOperationException>(() => game.registerDialog("", new GameDialog()));
        Assert.Throws<InvalidOperationException>(() => game.registerDialog("mapscreen", new GameDialog()));
        Assert.Throws<InvalidOperationException>(() => game.pushDialog("nosuch"));
        Assert.Throws<InvalidOperationException>(() => game.regressToDialog("nosuch"));
        Assert.Throws<InvalidOperationException>(() => game.regressToDialog("help"));
        Assert.Same(title, game.getScreen("titlescreen"));

        // Once help is on the stack, regressing to it pops credits; popping an empty stack returns
        // null and currentDialog gives an empty string.
        game.pushDialog("help");
        Assert.Throws<InvalidOperationException>(() => game.pushDialog("help"));
        game.pushDialog("credits");
        Assert.Equal("credits", game.currentDialog());
        game.regressToDialog("help");
        Assert.Equal("help", game.currentDialog());
        game.popDialog();
        Assert.Equal("", game.currentDialog());
        Assert.Null(game.popDialog());
    }

    class Layer : GameDialog
    {
        public int draws;
        /// <summary>
        /// The argument sets drawBelow, which lets the dialog beneath draw too.
        /// </summary>
        public Layer(bool over) { drawBelow = over; }
        public override void Draw(SpriteBatch spriteBatch) { draws++; }
    }

    [Fact]
    public void DialogsDrawFromTheTopOpaqueOneUp()
    {
        f.ToTitle();
        Layer under = new Layer(true), opaque = new Layer(false), over = new Layer(true);
        f.Game.pushDialog(under);
        f.Game.pushDialog(opaque);
        f.Game.pushDialog(over);
        f.Screen.drawDialogs();
        f.Game.clearDialogs();
        // Only the top two draw: drawing starts at the highest dialog that does not draw what lies
        // below it.
        Assert.Equal(new[] { 0, 1, 1 }, new[] { under.draws, opaque.draws, over.draws });
    }
}
