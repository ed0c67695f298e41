/*
 * Keeps named menu items in insertion order, with one selected position that the D-pad moves over
 * visible items only. Each update first clears the one-frame A and Start flags and moves a
 * selection left on a hidden item. It then moves the selection and hands a left/right action to
 * the selected item alone. getActivated or getActivatedItem must be read after that update and
 * before the next one to see a press. draw re-stacks the visible items on every call, drawing the
 * selected one blue and the rest white, and onShow resets selection and items for a fresh showing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Aldanex.GUI
{
    public class Menu
    {

        /// <summary>
        /// Insertion order matters: selectedIndex is a position in this order, not a key, so adding
        /// or removing items changes which item it points at.
        /// </summary>
        OrderedDictionary<string, IMenuItem> items;
        int selectedIndex;
        /// <summary>
        /// activated and startActivated each hold an A or Start press for one frame; update clears
        /// both before reading input.
        /// </summary>
        bool activated;
        bool startActivated;

        string selectSound;
        string clickSound;

        public int vSpacing { get; set; }
        public int vOffset { get; set; }

        public Rectangle menuRect;

        public bool centerV { get; set; }





        /// <summary>
        /// Shared setup for the three constructors; a sound that isn't given is passed as an empty
        /// string. Items stack with 10 pixels between them, starting 30 pixels down unless centerV
        /// is set.
        /// </summary>
        private void ctorInit(string _selectSound, string _clickSound)
        {
            items = new OrderedDictionary<string, IMenuItem>();
            selectedIndex = 0;
            selectSound = _selectSound;
            clickSound = _clickSound;

            vSpacing = 10;
            centerV = false;
            vOffset = 30;
        }

        public Menu()
        {
            ctorInit("", "");
        }

        public Menu(string _selectSound)
        {
            ctorInit(_selectSound, "");
        }

        public Menu(string _selectSound, string _clickSound)
        {
            ctorInit(_selectSound, _clickSound);
        }

        /// <summary>
        /// Puts the selection back on the first item and drops any press left from a previous
        /// showing, so getActivated reports nothing until an update sees a new press.
        /// </summary>
        public void onShow()
        {
            selectedIndex = 0;
            activated = false;
            startActivated = false;
            foreach (var v in items.Values)
            {
                v.reset();
            }
        }


        public void removeMenuItem(string name)
        {
            if (!items.ContainsKey(name))
            {
                return;
            }

            items.Remove(name);
            // After a removal the index may point past the end; it is clamped to the last item, or
            // to 0 when the menu is empty. Example: removing the third of three items while it is
            // selected moves the selection from 2 to 1.
            if (selectedIndex >= items.Count)
            {
                selectedIndex = Math.Max(0, items.Count - 1);
            }
        }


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

            // The starting position is (0, 50 × count after insertion), so the first item gets y
            // 50; draw later replaces Y for visible items through vAlignMenu and keeps X.
            items[name] = menuItem;
            menuItem.position = new Vector2(0, items.Count * 50);
        }

        public void setActive(string name)
        {
            // An unknown name leaves the selection where it is.
            if (!items.ContainsKey(name))
            {
                return;
            }

            // Counts keys in insertion order until the name matches, which gives the position
            // selectedIndex uses.
            int index = 0;
            foreach (string key in items.Keys)
            {
                if (key == name)
                {
                    selectedIndex = index;
                    break;
                }

                index++;
            }
        }

        /// <summary>
        /// Without includeStart only an A press this frame counts; with it, A or Start does. Each
        /// successful call plays the click sound and returns the selected item's key; otherwise the
        /// result is an empty string.
        /// </summary>
        public string getActivated(bool includeStart)
        {
            if (!activated && !includeStart)
                return "";

            if (!startActivated && !activated)
                if (includeStart)
                    return "";


            playMenuClickSound();
            return items.ElementAt(selectedIndex).Key;
        }

        public IMenuItem getItem(string name)
        {
            if (!items.ContainsKey(name))
            {
                return null;
            }

            return items[name];
        }

        /// <summary>
        /// Passes the name from getActivated to getItem, which returns null for a name that isn't
        /// in the menu.
        /// </summary>
        public IMenuItem getActivatedItem(bool includeStart)
        {
            return getItem(getActivated(includeStart));
        }

        private void playMenuSelectSound()
        {
            Aldanex.Audio.Instance.Manager.playSound(selectSound, 100);
        }

        private void playMenuClickSound()
        {
            Aldanex.Audio.Instance.Manager.playSound(clickSound, 100);
        }


        /// <summary>
        /// Sums the visible items, as they are stacked, with spacing only between them: three items
        /// of height 20 and spacing 10 give 80. An empty menu returns -vSpacing.
        /// </summary>
        public int height()
        {
            int trueHeight = 0;

            foreach (var v in items.Values)
            {
                if (v.visible)
                    trueHeight += v.Height + vSpacing;
            }

            return trueHeight - vSpacing;
        }

        /// <summary>
        /// Sets Y for each visible item in order, keeping X, starting either at vOffset or where
        /// the stack's middle meets the middle of menuRect's height, measured from 0 rather than
        /// menuRect.Y. Example: height 400 and a menu height of 80 start at 160, and items of
        /// height 20 with spacing 10 land at 160, 190 and 220. Hidden items keep their old position
        /// and take no space.
        /// </summary>
        private void vAlignMenu(Rectangle menuRect)
        {
            int trueHeight = height();

            int rectCenterY = (menuRect.Height / 2) - (trueHeight / 2);

            int yPos = centerV ? rectCenterY : vOffset;

            foreach (var v in items.Values)
            {
                if (v.visible)
                {
                    v.position = new Vector2(v.position.X, yPos);

                    yPos = yPos + v.Height + vSpacing;
                }
            }
        }

        /// <summary>
        /// Returns the nearest visible index past index in the given direction, treating any
        /// direction below 1 as -1, or index itself when none is found. Example: visibility [yes,
        /// no, yes] makes getNext(0, 1) skip 1 and return 2, while getNext(2, 1) returns 2.
        /// </summary>
        public int getNext(int index, int direction)
        {
            direction = direction < 1 ? -1 : 1;
            int idx = index + direction;

            // A new array of the values is built on each call so that entries can be reached by
            // position.
            var it = items.Values.ToArray();

            for (; idx > -1 && idx < items.Values.Count; idx += direction)
            {
                if (it[idx].visible)
                {
                    return idx;
                }
            }

            return index;
        }

        public void update(GameTime gameTime, Aldanex.Input.InputState input)
        {
            activated = false;
            startActivated = false;

            // If the selected item was hidden, the selection jumps to the first visible item.
            if (items.Count > 0 && !items.Values.ElementAt(selectedIndex).visible)
            {
                // When no item is visible, getNext(0, 1) finds nothing and the selection stays at
                // 0.
                selectedIndex = items.Values.ElementAt(0).visible ? 0 : getNext(0, 1);
            }
            
            // Left and right don't move the menu selection; they become an action for the selected
            // item only, and right wins if both are hit in the same frame.
            MenuAction action = MenuAction.nothing;

            if (input.buttonHit(Buttons.DPadLeft))
                action = MenuAction.left;
            if (input.buttonHit(Buttons.DPadRight))
                action = MenuAction.right;

            if (input.buttonHit(Buttons.DPadDown))
                if (selectedIndex < items.Count - 1)
                {
                    selectedIndex = getNext(selectedIndex, 1);
                    playMenuSelectSound();
                }

            if (input.buttonHit(Buttons.DPadUp))
                if (selectedIndex > 0)
                {
                    selectedIndex = getNext(selectedIndex, -1);
                    playMenuSelectSound();
                }

            if (input.buttonHit(Buttons.A))
            {
                activated = true;
            }

            if (input.buttonHit(Buttons.Start))
            {
                startActivated = true;
            }


            // Every item is updated each frame, so unselected items keep animating; index also
            // counts hidden items, so it stays in step with selectedIndex.
            int index = 0;
            foreach (KeyValuePair<string, IMenuItem> pair in items)
            {
                if (index == selectedIndex)
                {
                    pair.Value.update(gameTime, true, action);
                }

                else
                {
                    pair.Value.update(gameTime, false, MenuAction.nothing);
                }

                index++;
            }
        }

        public void draw(SpriteBatch spriteBatch, Rectangle menuRect, bool centered, bool menuCenter)
        {
            // Layout is recomputed on every draw, so any change in visibility since the last frame
            // takes effect without another call.
            vAlignMenu(menuRect);

            int index = 0;

            foreach (KeyValuePair<string, IMenuItem> pair in items)
            {
                if (!pair.Value.visible)
                {
                    // The index still advances past hidden items so that it keeps matching
                    // positions in items.
                    index++;
                    continue;
                }

                if (index == selectedIndex)
                {
                    pair.Value.draw(spriteBatch, menuRect, centered, menuCenter, Color.Blue);
                }

                else
                {
                    pair.Value.draw(spriteBatch, menuRect, centered, menuCenter, Color.White);
                }

                index++;
            }
        }
    }
}
