/*
 * Describes which borders a menu item draws. Border is a set of flags, so Top | Bottom, value 3,
 * makes both HasTopBorder and HasBottomBorder true.
 */
using System;


namespace Events.ViewModels
{
    public class MenuItemAppearance
    {
        public MenuItemAppearance ()
        {
        }

        [Flags]
        public enum BorderType
        {
            None   = 0,
            Top    = 1, 
            Bottom = 2, 
        }

        /// <summary>
        /// Only code in this assembly can set it; None, value 0, means no borders.
        /// </summary>
        public BorderType Border { get; internal set; }

        public bool HasTopBorder { get { return (Border & BorderType.Top) != 0; } }
		public bool HasBottomBorder { get { return (Border & BorderType.Bottom) != 0; } }
    }
}
