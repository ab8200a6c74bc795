/*
 * Extension methods that let enum values for UI images, cursors, inventory items, hotkeys and
 * audio channels look up their sprite, key code or mixer group directly. Each one forwards to the
 * matching settings object under Engine.Settings and holds no state, so every result is whatever
 * those settings return at call time.
 */
using UnityEngine;
using UnityEngine.Audio;

using Brisatec.Settings;
using Brisatec.Inputs;

using WELVEREX.FX.WaterFX;

public static class BrisatecExtensions
{
    public static Sprite GetSprite(this UIImageType uiImageType)
    {
        return Engine.Settings.UISettings.GetSprite(uiImageType);
    }

    public static Sprite GetSprite(this CURSOR_TYPE cursorImageType)
    {
        return Engine.Settings.CursorSettings.GetSprite(cursorImageType);
    }

    public static Sprite GetSprite(this INVENTORY_ITEM inventoryItemType)
    {
        return Engine.Settings.InventorySettings.GetSprite(inventoryItemType);
    }

	public static KeyCode GetKeyCode(this HotkeyType hotkeyType)
	{
		return Engine.Settings.HotkeySettings.GetKeyCode(hotkeyType);
	}

    public static AudioMixerGroup GetAudioGroup(this WELVEREX_AUDIO_CHANNEL channelType)
    {
        return Engine.Settings.AudioSettings.GetAudioGroup(channelType);
    }
}
