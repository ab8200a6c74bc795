/*
 * Cycles a dust storm on a timer. After a random pause between the minimum and maximum, the
 * emitter, the collider and the wind fade in for windDuration seconds. Then they stop and a new
 * pause is drawn. The wind audio layer starts playing in Start and is only faded in and out after
 * that. Other behaviours can freeze the timer with BlockDustStormActive or end the cycle with
 * StopDustStorm, and the collider is optional, checked for null at each toggle.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/S34-Desert Horn/S34HornBungBehaviour")]
public class S34DustStormBehaviour : InteractiveObjectBehaviour
{
    public float minWindPauseDuration = 20f;
    public float maxWindPauseDuration = 20f;
    public float windDuration = 10f;
    public float windMaxVolume = 1f;
    public ParticleEmitter dustStormEmitter;
    public WELVEREX_AudioLayer windAudioLayer;
    public Collider dustStormCollider;

    private bool isWind;
    private float pauseDuration;
    private float timer;
    /// <summary>
    /// While this is true the timer does not advance, so the current phase, wind or pause, is held
    /// as it is.
    /// </summary>
    private bool blockTimer;

    private void Start()
    {
        isWind = false;
        timer = 0f;
        dustStormEmitter.emit = false;
        pauseDuration = Random.Range(minWindPauseDuration, maxWindPauseDuration);
        if (dustStormCollider != null)
        {
            dustStormCollider.enabled = false;
        }

        windAudioLayer.Play(windMaxVolume, 0f, true, 0f);
    }

    public bool IsDustStormActive()
    {
        return this.isWind;
    }

    public void BlockDustStormActive(bool block)
    {
        this.blockTimer = block;
    }

    public void StopDustStorm()
    {
        blockTimer = true;
        windAudioLayer.FadeOut(3.0f);
        isWind = false;
        dustStormEmitter.emit = false;
        if (dustStormCollider != null)
        {
            dustStormCollider.enabled = false;
        }
        // With the timer blocked and a 1000-second pause, no new storm starts until a caller
        // unblocks the timer and that long pause elapses.
        pauseDuration = 1000.0f;
        timer = 0f;
    }

    private void WaitForNextDustStorm()
    {
        windAudioLayer.FadeOut(3.0f);
        isWind = false;
        dustStormEmitter.emit = false;
        if (dustStormCollider != null)
        {
            dustStormCollider.enabled = false;
        }
        pauseDuration = Random.Range(minWindPauseDuration, maxWindPauseDuration);
        timer = 0f;
    }

    private void StartDustStorm()
    {
        windAudioLayer.FadeIn(1f);
        dustStormEmitter.emit = true;
        isWind = true;
        if (dustStormCollider != null)
        {
            dustStormCollider.enabled = true;
        }
        timer = 0f;
    }

    private void Update()
    {
        if (!blockTimer)
        {
            timer += Time.deltaTime;
        }

        if (isWind)
        {
            // The timer is reset at each phase change, so it measures time within the current
            // phase only. With the defaults this gives 20 s of pause, then 10 s of wind.
            if (timer > windDuration)
            {
                WaitForNextDustStorm();
            }
        }
        else
        {
            if (timer > pauseDuration)
            {
                StartDustStorm();
            }
        }
    }
}
