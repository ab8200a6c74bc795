using UnityEngine;
using UnityEngine.Audio;

using Brisatec.Settings;
using Brisatec.Inputs;

using Engine.Settings;
using WELVEREX.FX.WaterFX;

public static class BrisatecExtensions
{
    public static Sprite GetSprite(this UIImageType uiImageType)
    {
        return UISettings.GetSprite(uiImageType);
    }

    public static Sprite GetSprite(this CURSOR_TYPE cursorImageType)
    {
        return CursorSettings.GetSprite(cursorImageType);
    }

    public static Sprite GetSprite(this INVENTORY_ITEM inventoryItemType)
    {
        return InventorySettings.GetSprite(inventoryItemType);
    }

	public static KeyCode GetKeyCode(this HotkeyType hotkeyType)
	{
		return HotkeySettings.GetKeyCode(hotkeyType);
	}

    public static AudioMixerGroup GetAudioGroup(this WELVEREX_AUDIO_CHANNEL channelType)
    {
        return Engine.Settings.AudioSettings.GetAudioGroup(channelType);
    }
}
