using System;
using System.Collections.Generic;
using System.Linq;
using Aldanex.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Aldanex.GUI
{
    /// <summary>
    /// base class for a list of menu options
    /// </summary>
    public class HMenu
    {
        /// <summary>
        /// Items are kept in an OrderedDictionary and addressed by position through ElementAt, so
        /// selectedIndex follows the order items were added, even after a removal.
        /// </summary>
        private OrderedDictionary<string, IMenuItem> items;

        private int selectedIndex;
        private bool activated;  // is a menu item activated
        private bool startActivated;
        private string selectSound;
        private string clickSound;
        public Rectangle menuRect;

        public Vector2 position;

        //
        //  public variables
        //
        public bool centerH { get; set; }
        public int hSpacing { get; set; }
        public int hOffset { get; set; }

        /// <summary>
        /// init sound for derived menus
        /// </summary>
        /// <param name="_selectSound"></param>
        /// <param name="_clickSound"></param>
        private void ctorInit(string _selectSound, string _clickSound)
        {
            items = new OrderedDictionary<string, IMenuItem>();
            selectedIndex = 0;
            selectSound = _selectSound;
            clickSound = _clickSound;
            hSpacing = 10;
            centerH = false;
            hOffset = 30;
        }

        /// <summary>
        /// All constructors go through ctorInit, so the items dictionary always exists before any
        /// item is added.
        /// </summary>
        public HMenu()
        {
            // select & click have no sound
            ctorInit("", "");
        }

        public HMenu(string _selectSound)
        {
            // no click sound
            ctorInit(_selectSound, "");
        }

        public HMenu(string _selectSound, string _clickSound)
        {
            ctorInit(_selectSound, _clickSound);
        }

        public void onShow()
        {
            // Showing the menu always puts the selection back on the first item and clears any
            // activation left over from the last time it was shown.
            selectedIndex = 0;
            activated = false;
            startActivated = false;

            // tell all the items that we have been shown
            foreach (IMenuItem mi in items.Values)
            {
                mi.reset();
            }
        }

        /// <summary>
        /// remove the menu item 
        /// </summary>
        /// <param name="name"></param>
        public void removeMenuItem(string name)
        {
            if (!items.ContainsKey(name))
            {
                return;
            }
            items.Remove(name);
            if (selectedIndex >= items.Count)
            {
                selectedIndex = Math.Max(0, items.Count - 1);
            }
        }

        /// <summary>
        /// add a menu item 
        /// </summary>
        /// <param name="name"></param>
        /// <param name="menuItem"></param>
        public void addMenuItem(string name, IMenuItem menuItem)
        {
            if (menuItem == null)
            {
                throw new InvalidOperationException("New menu item must not be null");
            }

            if (items.ContainsKey(name))
            {
                throw new InvalidOperationException("Cannot add duplicate items to a menu");
            }
            // The item's position comes from the count after the insert, so the first item sits at
            // y 50, the second at y 100, and so on.
            items[name] = menuItem;

            menuItem.position = new Vector2(0, items.Count * 50);
        }

        /// <summary>
        /// set the menu item selected
        /// </summary>
        /// <param name="name"></param>
        public void setActive(string name)
        {
            if (!items.ContainsKey(name))
            {
                return;
            }

            // The key's position in enumeration order is the selectedIndex that ElementAt later
            // resolves back to the same key.
            int index = 0;
            foreach (string s in items.Keys)
            {
                if (s == name)
                {
                    selectedIndex = index;
                    break;
                }
                ++index;
            }
        }

        /// <summary>
        /// what menu item is selected/activated
        /// </summary>
        /// <returns>an empty string if no menu item is active</returns>
        public string getActivated(bool includeStart)
        {
            // When includeStart is false, only A counts. When it is true, either A or Start
            // counts.
            if ((!activated) && (!includeStart))
                return "";

            if ((!startActivated) && (!activated))
            {
                if (includeStart)
                    return "";
            }

            // The click sound plays every time an activation is reported, so each call that
            // returns a name makes a sound.
            playMenuClickSound();
            return items.ElementAt(selectedIndex).Key;
        }

        /// <summary>
        /// get a reference to the menuItem or null
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public IMenuItem getItem(string name)
        {
            if (!items.ContainsKey(name))
            {
                return null;
            }
            return items[name];
        }

        /// <summary>
        /// get a reference to the menuItem or null
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public IMenuItem getActivatedItem(bool includeStart)
        {
            // An empty name is not a key, so getItem returns null whenever nothing was activated.
            return getItem(getActivated(includeStart));
        }

        /// <summary>
        /// play the menu select sound
        /// </summary>
        private void playMenuSelectSound()
        {
            Audio.Instance.Manager.playSound(selectSound, 100);
        }

        /// <summary>
        /// play the menu select sound
        /// </summary>
        private void playMenuClickSound()
        {
            Audio.Instance.Manager.playSound(clickSound, 100);
        }

        /// <summary>
        /// the width of the menu
        /// </summary>
        /// <returns></returns>
        public int width()
        {
            // Each item adds its width plus one spacing and the final spacing is taken off, so
            // with widths 100 and 120 and spacing 10 the result is 230.
            int w = 0;
            foreach (IMenuItem mi in items.Values)
            {
                w += mi.Width + hSpacing;
            }

            return w - hSpacing;
        }

        /// <summary>
        /// center menu
        /// </summary>
        private void hAlignMenu(Rectangle menuRect)
        {
            width();

            // Visible items are laid out from x offset 100 with a fixed 162 plus hSpacing between
            // them, so with spacing 10 they land at 100, 272, 444. Hidden items take no slot.
            int vPos = 100;

            foreach (IMenuItem mi in items.Values)
            {
                if (mi.visible)
                {
                    mi.position = new Vector2((int)position.X + vPos, (int)position.Y);
                    vPos += 162 + hSpacing;
                }
            }
        }

        public int getNext(int index, int direction)
        {
            // default
            direction = direction < 1 ? -1 : 1;

            // search from the index going in <direction>
            int target = index + direction;

            // get the menu items
            IMenuItem[] array = items.Values.ToArray<IMenuItem>();

            // The search stops at either end without wrapping, and if no visible item is found in
            // that direction the index passed in is returned.
            for (; target > -1 && target < items.Values.Count; target += direction)
            {
                if (array[target].visible)
                {
                    return target;
                }
            }

            // return fallback
            return index;
        }

        /// <summary>
        /// update the menu
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="input"></param>
        public void update(GameTime gameTime, InputState input)
        {
            // Activation flags are cleared at the start of every update, so an A or Start press is
            // reported only for the frame in which it was hit.
            activated = false;
            startActivated = false;

            // correct selected index
            if (items.Count > 0 && !(items.Values.ElementAt(selectedIndex).visible))
            {
                // find a good default
                selectedIndex = items.Values.ElementAt(0).visible ? 0 : getNext(0, 1);
            }


            MenuAction menuAction = MenuAction.nothing;

            // work out what the player is trying to do with the menu
            if (input.buttonHit(Microsoft.Xna.Framework.Input.Buttons.DPadLeft) && selectedIndex > 0)
            {
                // getNext skips hidden items, so one press of left or right can move the selection
                // past several entries.
                selectedIndex = getNext(selectedIndex, -1);
                playMenuSelectSound();
            }

            if (input.buttonHit(Microsoft.Xna.Framework.Input.Buttons.DPadRight) && selectedIndex < items.Count - 1)
            {
                selectedIndex = getNext(selectedIndex, 1);
                playMenuSelectSound();
            }

            // Up and down are queried but their results are not used.
            input.buttonHit(Microsoft.Xna.Framework.Input.Buttons.DPadDown);

            input.buttonHit(Microsoft.Xna.Framework.Input.Buttons.DPadUp);

            if (input.buttonHit(Buttons.A))
            {
                activated = true;
            }

            if (input.buttonHit(Buttons.Start))
            {
                startActivated = true;
            }

            // ask each item to update
            int c = 0;
            foreach (IMenuItem mi in items.Values)
            {
                // has the item been selected
                if (c == selectedIndex)
                {
                    // Only the selected item is told it is selected. The action passed to it is
                    // the one worked out above.
                    mi.update(gameTime, true, menuAction);
                }
                else
                {
                    mi.update(gameTime, false, MenuAction.nothing);
                }
                ++c;
            }
        }

        public void draw(SpriteBatch spriteBatch, Rectangle menuRect, bool centered, bool menuCenter)
        {
            // align the menu
            hAlignMenu(menuRect);

            // ask each item to draw and give the item information about whether it is
            // selected or not
            int c = 0;
            foreach (IMenuItem mi in items.Values)
            {
                // A hidden item still advances the counter, so c stays aligned with selectedIndex,
                // which counts every item.
                if (!mi.visible)
                {
                    ++c;
                    continue;
                }

                // has the item been selected
                if (c == selectedIndex)
                {
                    mi.draw(spriteBatch, menuRect, centered, false, Color.Blue);
                }
                else
                {
                    mi.draw(spriteBatch, menuRect, centered, false, Color.White);
                }
                ++c;
            }
        }
    }
}
