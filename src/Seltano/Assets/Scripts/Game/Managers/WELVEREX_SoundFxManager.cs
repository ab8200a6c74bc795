/*
 * Holds the interface sound clips, which Init loads from Resources, and sends interface effects to
 * the audio manager at pitch 1 and position zero. Init must run before PlaySoundFx(GUI_SOUND_FX),
 * or the cached clips it uses are still unassigned.
 */
using UnityEngine;

[AddComponentMenu("WELVEREX/Audio Engine/SoundFxManager")]
public static class WELVEREX_SoundFxManager {

    static AudioClip inventoryAudioClip;
    static AudioClip chooseInvItemAudioClip;
    static AudioClip rejectInventoryItemAudioClip;
    static AudioClip taskPanelAudioClip;

    public static void Init() {
        inventoryAudioClip = Resources.Load("SoundFx/OPEN_INVENTORY") as AudioClip;
        chooseInvItemAudioClip = Resources.Load("SoundFx/CHOOSE_INV_ITEM") as AudioClip;
        rejectInventoryItemAudioClip = Resources.Load("SoundFx/REJECT_INV_ITEM") as AudioClip;
        taskPanelAudioClip = Resources.Load("SoundFx/TASK_PANEL_OPEN") as AudioClip;
    }

    /// <summary>
    /// Open and close share one clip for the inventory and one for the task panel. An enum value
    /// that is not listed here plays nothing.
    /// </summary>
    public static void PlaySoundFx(GUI_SOUND_FX guiSoundFX, float volume = 1) {
        switch (guiSoundFX) {
            case GUI_SOUND_FX.CHOOSE_INV_ITEM:
                PlaySoundFx(chooseInvItemAudioClip, 1, volume);
                break;
            case GUI_SOUND_FX.REJECT_INV_ITEM:
                PlaySoundFx(rejectInventoryItemAudioClip, 1, volume);
                break;
            case GUI_SOUND_FX.OPEN_INVENTORY:
            case GUI_SOUND_FX.CLOSE_INVENTORY:
                PlaySoundFx(inventoryAudioClip, 1, volume);
                break;
            case GUI_SOUND_FX.TASK_PANEL_OPEN:
            case GUI_SOUND_FX.TASK_PANEL_CLOSE:
                PlaySoundFx(taskPanelAudioClip, 1, volume);
                break;
        }
    }

    public static void PlaySoundFx(AudioClip audioClip)
    {
        PlaySoundFx(audioClip, 1, 1);
    }

    public static void PlaySoundFx(AudioClip audioClip, float volume)
    {
        PlaySoundFx(audioClip, 1, volume);
    }

    /// <summary>
    /// Every overload ends here. The audio manager takes volume before pitch, which is the reverse
    /// of this method's parameter order.
    /// </summary>
    public static void PlaySoundFx(AudioClip audioClip, float pitch, float volume) {
        WELVEREX_AudioManager.PlaySoundFX(audioClip, Vector3.zero, volume, pitch);
    }
}
