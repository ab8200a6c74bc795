/*
 * Plays a chord each time a dream object is chosen, cycling through chordAudioClips in order. It
 * cross-fades two ambient loops: loop A fades out and G fades in on reaching index 3, and the
 * reverse happens on leaving it. Choosing PLANT_7 stops both loops over 3 s.
 */
using UnityEngine;

public class S51MusicLogic : MonoBehaviour {

    public AudioClip[] chordAudioClips;
    public WELVEREX_AudioLayer isoALoop;
    public WELVEREX_AudioLayer isoGLoop;

    private int chordIndex;
    private int prevChordIndex;

    private void Start() {
        isoALoop.Play(0.4f, 0, true, 0).FadeIn(5);
        isoGLoop.Play(0.4f, 0, true, 0);
    }

    public void PlayChord(WELVEREX.MindPalace.DREAM_OBJECT dreamObject) {
        WELVEREX_MusicManager.PlayForegroundMusic(chordAudioClips[chordIndex], 1.0f, 1.0f, 0f, false, true);
        if (dreamObject == WELVEREX.MindPalace.DREAM_OBJECT.PLANT_7) {
            isoALoop.Stop(3);
            isoGLoop.Stop(3);
        } else if (chordIndex == 3) {
            if (prevChordIndex != 3) {
                isoALoop.FadeOut(2);
                isoGLoop.FadeIn(2);
            }
        } else {
            if (prevChordIndex == 3) {
                isoALoop.FadeIn(2);
                isoGLoop.FadeOut(2);
            }
        }
        prevChordIndex = chordIndex;
        // Wraps back to 0 after the last clip.
        chordIndex = (chordIndex + 1) % chordAudioClips.Length;
    }

}
