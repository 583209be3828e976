/*
 * Holds a menu item type and an arbitrary data object, which cannot change after construction.
 * Deriving from Java.Lang.Object lets instances be passed where Android APIs expect Java objects.
 */
using System;
using Java.Lang;

namespace Events.Android.Navigation
{
	internal sealed class ConferenceMenuItem : Java.Lang.Object
	{
		private readonly ConferenceMenuItemType _itemType;

		private readonly object _data;

		public ConferenceMenuItem(ConferenceMenuItemType itemType, object data)
		{
			_itemType = itemType;
			_data = data;
		}

		public ConferenceMenuItemType ItemType
		{
			get
			{
				return _itemType;
			}
		}

		public object Data
		{
			get
			{
				return _data;
			}
		}

		public override string ToString()
		{
			return $"[ConferenceMenuItem: of type {_itemType}]";
		}
	}
}
