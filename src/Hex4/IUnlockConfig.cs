/*
 * Unlock entries and their list, both refreshed from JSON; the list holds corner and avatar
 * dictionaries keyed by int, finds an entry by level, and finds an unlock level by entry type.
 */
using Alsanor.Foundation.Json;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IUnlockConfig : IUpdateable
    {
        int id { get; set; }
        int levelNO { get; set; }
		string tutorialName { get; set; }
        string pic { get; set; }
        string desc { get; set; }
        string title { get; set; }
        string eventName { get; set; }
        /// <summary>
        /// Every field here is read-write, including the executed flag, so callers can mark an
        /// entry directly.
        /// </summary>
        bool executed{ get; set; }
	}

	public interface IUnlockConfigList : IUpdateable
	{
        IDictionary<int, IUnlockConfig> unlockCornerDic { get; }
        IDictionary<int, IUnlockConfig> unlockAvatarDic { get; }

        int GetUnlockLevel(UnlockEntryType type);
        IUnlockConfig GetUnlockConfig(int level);
    }
}
