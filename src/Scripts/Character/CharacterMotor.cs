/*
 * Drives one character's fades, path walking and animations from Update. Move starts a path, and
 * SetNewData loads each segment from the current position to the next location of a
 * CharacterMotionController. Each segment lasts one walk clip length, with eased interpolation and
 * a matching turn. When a segment ends, Update loads the next one or returns to IDLE.
 * characterState is shared by Update and the coroutines and decides which idle or special
 * animation plays. LateUpdate then snaps the character to a followed transform when parenting is
 * on, overriding that frame's movement.
 */
using UnityEngine;

[AddComponentMenu("Character/Character Motor")]
public class CharacterMotor : MonoBehaviour
{
    /// <summary>
    /// Easing curve applied to the 0..1 segment progress before interpolating the position.
    /// </summary>
    public enum CHARACTER_ACCELERATION_FUNCTION
    {
        CUBIC_STRONG,
        CUBIC_LIGHT,
        CUBIC_LIGHT_INVERSE,
        LINEAR
    }

    private enum CHARACTER_STATE
    {
        NONE,
        IDLE,
        SECONDARY_IDLE,
        WALKING,
        SPECIAL_ANIMATION
    }

    public GameObject characterPivot;
    public AnimationClip baseIdleAnimation;
    public AnimationClip[] secondaryIdleAnimation;
    public AnimationClip walkAnimation;
    public AnimationClip[] specialAnimationClip;
    public SkinnedMeshRenderer characterSkinnedMeshRenderer;
    public MeshRenderer eyesMeshRenderer;
    public Material characterDiffuseMaterial;
    public Material characterTransparentMaterial;
    public Material eyesDiffuseMaterial;
    public Material eyesTransparentMaterial;
    public Projector blobShadowProjector;
    public AudioSource walkAudioSource;
    public float minSecondaryIdleAnimationFrequency = 1.0f;
    public float maxSecondaryIdleAnimationFrequency = 1.0f;
    public float walkPitchMin = 1f;
    public float walkPitchMax = 1f;
    private CHARACTER_STATE characterState = CHARACTER_STATE.IDLE;

    public bool idleEnabled;

    private Transform parentingTransform;
    private bool parentingEnabled = false;

    private CharacterMotionController characterMotionController;
    private bool characterMotionEnabled = false;
    private float walkAnimationDuration;
    /// <summary>
    /// Index of the next location SetNewData will load; reaching characterLocation.Length ends the
    /// path.
    /// </summary>
    private int characterLocationIteration = 0;
    private float characterMotionStartTime;
    private Vector3 sourceCharacterPosition;
    private Vector3 targetCharacterPosition;
    private float rotationYDifference;
    /// <summary>
    /// Signed degrees per second applied each frame, so one segment turns by rotationYDifference.
    /// </summary>
    private float rotationVelocity;
    private float pathEstimatedDuration = 0.0f;

    /// <summary>
    /// Absolute Time.time after which a secondary idle may start.
    /// </summary>
    private float secondartIdleNextPlayTime = 0.0f;
    private int secondaryIdleAnimationClipIndex = 0;

    private Animation m_animation;
    private float _x;

    public CHARACTER_ACCELERATION_FUNCTION characterAccelerationFunction;

    private bool teleportationEnabled = false;
    private float teleportationTimer = 0;
    private const float teleportationDuration = 0.4f;
    private float teleportationAlpha = 0;
    private TELEPORTATION_TYPE teleportationType;

    private void Awake()
    {
        // Needs an Animation on characterPivot plus non-null baseIdleAnimation and
        // secondaryIdleAnimation.
        m_animation = characterPivot.GetComponent<Animation>();

        if (walkAnimation != null)
        {
            // Without a walk clip this stays 0, and Update skips all path movement.
            walkAnimationDuration = m_animation[walkAnimation.name].length;
        }

        m_animation[baseIdleAnimation.name].wrapMode = WrapMode.Loop;

        if (secondaryIdleAnimation.Length > 0)
        {
            secondaryIdleAnimationClipIndex = Random.Range(0, secondaryIdleAnimation.Length);
            secondartIdleNextPlayTime = Time.time + Random.Range(minSecondaryIdleAnimationFrequency, maxSecondaryIdleAnimationFrequency);
        }
    }

    public void StopMoving()
    {
        characterMotionEnabled = false;
    }

    private bool parentingBoth = false;

    /// <summary>
    /// Puts transparent materials at alpha 0 and hides the shadow, so an APPEAR fade starts from
    /// invisible.
    /// </summary>
    public void TeloportationPrepare()
    {
        characterSkinnedMeshRenderer.material = characterTransparentMaterial;
        eyesMeshRenderer.material = eyesTransparentMaterial;
        characterSkinnedMeshRenderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0);
        eyesMeshRenderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0);
        blobShadowProjector.enabled = false;
    }

    public void TeleportationBegin(TELEPORTATION_TYPE teleportationType)
    {
        this.teleportationType = teleportationType;

        // DISAPPEAR starts fully opaque on the transparent materials; APPEAR leaves the current
        // materials in place for the fade to write into.
        if (teleportationType == TELEPORTATION_TYPE.DISAPPEAR)
        {
            characterSkinnedMeshRenderer.material = characterTransparentMaterial;
            eyesMeshRenderer.material = eyesTransparentMaterial;
            characterSkinnedMeshRenderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1);
            eyesMeshRenderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1);
            blobShadowProjector.enabled = false;
        }

        teleportationAlpha = 0;
        teleportationTimer = 0;
        teleportationEnabled = true;
    }

    private void Update()
    {
        // Teleportation
        if (teleportationEnabled)
        {
            teleportationTimer += Time.deltaTime;
            // SmoothStep eases the fade, for example timer 0.1 gives t 0.25 and alpha 0.156, and
            // timer 0.2 gives alpha 0.5.
            teleportationAlpha = Mathf.SmoothStep(0, 1, teleportationTimer / teleportationDuration);          

            // On the final frame no alpha is written; APPEAR restores the diffuse materials and
            // shadow, while DISAPPEAR keeps the last alpha it wrote.
            if (teleportationTimer > teleportationDuration)
            {
                teleportationEnabled = false;

                if (teleportationType == TELEPORTATION_TYPE.APPEAR)
                {
                    characterSkinnedMeshRenderer.material = characterDiffuseMaterial;
                    eyesMeshRenderer.material = eyesDiffuseMaterial;
                    blobShadowProjector.enabled = true;
                }
            }
            else
            {
                if (teleportationType == TELEPORTATION_TYPE.DISAPPEAR)
                {
                    // Reversing the curve makes DISAPPEAR fade from 1 to 0.
                    teleportationAlpha = 1 - teleportationAlpha;
                }

                characterSkinnedMeshRenderer.material.color = new Color(1.0f, 1.0f, 1.0f, teleportationAlpha);
                eyesMeshRenderer.material.color = new Color(1.0f, 1.0f, 1.0f, teleportationAlpha);
            }
        }

        // Path movement
        if (characterMotionEnabled)
        {
            if (walkAnimation != null)
            {
                // Progress runs from 0 at segment start to 1 after one walk clip length.
                _x = (Time.time - characterMotionStartTime) / walkAnimationDuration;

                switch (characterAccelerationFunction)
                {
                    case CHARACTER_ACCELERATION_FUNCTION.CUBIC_STRONG:
                        // 3x²−2x³ eases both ends, for example x 0.25 gives 0.156 and x 0.5 gives
                        // 0.5.
                        _x = Mathf.Pow(_x, 2) * 3 - Mathf.Pow(_x, 3) * 2;
                        break;

                    case CHARACTER_ACCELERATION_FUNCTION.CUBIC_LIGHT:
                        // 2x²−x³ starts slowly and ends still moving at full slope, for example x
                        // 0.5 gives 0.375.
                        _x = Mathf.Pow(_x, 2) * 2 - Mathf.Pow(_x, 3);
                        break;

                    case CHARACTER_ACCELERATION_FUNCTION.CUBIC_LIGHT_INVERSE:
                        // Mirror of CUBIC_LIGHT: it starts at full slope and settles at the end,
                        // for example x 0.5 gives 0.625.
                        _x = 1 - Mathf.Pow(1 - _x, 2) * 2 + Mathf.Pow(1 - _x, 3);
                        break;

                    case CHARACTER_ACCELERATION_FUNCTION.LINEAR:
                        // don't change original calculation
                        break;
                }

                transform.position = Vector3.Lerp(sourceCharacterPosition, targetCharacterPosition, _x);
                transform.Rotate(transform.up, Time.deltaTime * rotationVelocity);

                // A segment ends by restarting the footstep sound with a random pitch.
                if (Time.time - characterMotionStartTime >= walkAnimationDuration)
                {
                    if (walkAudioSource != null)
                    {
                        walkAudioSource.pitch = Random.Range(walkPitchMin, walkPitchMax);
                        walkAudioSource.Stop();
                        walkAudioSource.Play();
                    }

                    // SetNewData already advanced the index, so this tests whether an unloaded
                    // location remains.
                    if (characterLocationIteration < characterMotionController.characterLocation.Length)
                    {
                        SetNewData();
                    }
                    else
                    {
                        characterMotionEnabled = false;
                        characterState = CHARACTER_STATE.IDLE;
                    }
                }
            }
        }

        // Animations
        if (idleEnabled)
        {
            // Secondary idles only interrupt plain IDLE, never walking or special animations.
            if (secondaryIdleAnimation.Length > 0 && Time.time > secondartIdleNextPlayTime &&
                characterState == CHARACTER_STATE.IDLE)
            {
                characterState = CHARACTER_STATE.SECONDARY_IDLE;
                m_animation.CrossFade(secondaryIdleAnimation[secondaryIdleAnimationClipIndex].name);
                // Restarting the timer keeps only one pending return to IDLE.
                StopCoroutine("WaitForCharacterIdle");
                StartCoroutine("WaitForCharacterIdle", m_animation[secondaryIdleAnimation[secondaryIdleAnimationClipIndex].name].length);

                // The next clip is chosen now, and its length is added to the random gap. With a 3
                // to 5 gap that rolls 4 and a 2 s clip, the next one may start 6 s from now.
                secondaryIdleAnimationClipIndex = Random.Range(0, secondaryIdleAnimation.Length);
                secondartIdleNextPlayTime = Time.time + Random.Range(minSecondaryIdleAnimationFrequency,
                    maxSecondaryIdleAnimationFrequency) + m_animation[secondaryIdleAnimation[secondaryIdleAnimationClipIndex].name].length;
            }

            if (characterState == CHARACTER_STATE.IDLE)
            {
                // While IDLE the base loop is cross-faded every frame, which also returns to it
                // after a secondary or special clip.
                m_animation.CrossFade(baseIdleAnimation.name);
            }
        }
        else
        {
            // With idle off, only the NONE state stops all animation; other states keep their
            // current clip.
            if (characterState == CHARACTER_STATE.NONE)
            {
                m_animation.Stop();
            }
        }
    }

    /// <summary>
    /// Started by name so StopCoroutine(string) can cancel it. The state check stops a walk or
    /// special animation begun meanwhile from being overwritten.
    /// </summary>
    private System.Collections.IEnumerator WaitForCharacterIdle(float _duration)
    {
        yield return new WaitForSeconds(_duration);

        if (characterState == CHARACTER_STATE.SECONDARY_IDLE)
        {
            characterState = CHARACTER_STATE.IDLE;
        }
    }

    /// <summary>
    /// Runs after Update, so following a transform takes precedence over path movement.
    /// </summary>
    private void LateUpdate()
    {
        if (parentingEnabled)
        {
            transform.position = parentingTransform.position;

            if (parentingBoth)
            {
                transform.rotation = parentingTransform.rotation;
            }
        }
    }

    public void IdleEnable()
    {
        idleEnabled = true;
    }

    public void IdleDisable()
    {
        idleEnabled = false;
    }

    public void ParentingEnable(Transform _parent)
    {
        parentingTransform = _parent;
        parentingBoth = false;
        parentingEnabled = true;
    }


    public void ParentingEnable(Transform _parent, bool both)
    {
        parentingTransform = _parent;
        parentingBoth = both;
        parentingEnabled = true;
    }

    public void ParentingDisable()
    {
        parentingEnabled = false;
    }

    public void StopSpecialAnimation()
    {
        // Cancelling the coroutine stops its ending from resetting state later.
        StopCoroutine("SpecialAnimateEnumerator");
        characterState = CHARACTER_STATE.IDLE;
        idleEnabled = true;
    }

    /// <summary>
    /// The -1 sentinel makes the coroutine wait the clip length. Clips are indexed by the enum
    /// value, so specialAnimationClip must follow the PLAYER_ANIMATION order.
    /// </summary>
    public float SpecialAnimate(PLAYER_ANIMATION playerAnimation)
    {
        StopCoroutine("SpecialAnimateEnumerator");
        specialAnimationWaitDuration = -1.0f;
        StartCoroutine("SpecialAnimateEnumerator", playerAnimation);
        return specialAnimationClip[((int)playerAnimation)].length;
    }

    public float SpecialAnimate(PLAYER_ANIMATION playerAnimation, float waitDuration)
    {
        StopCoroutine("SpecialAnimateEnumerator");
        specialAnimationWaitDuration = waitDuration;
        StartCoroutine("SpecialAnimateEnumerator", playerAnimation);
        return waitDuration;
    }

    /// <summary>
    /// Written before StartCoroutine, because the coroutine reads it right away.
    /// </summary>
    private float specialAnimationWaitDuration;

    private System.Collections.IEnumerator SpecialAnimateEnumerator(PLAYER_ANIMATION playerAnimation)
    {
        Debug.Log(gameObject.name + " play special anim " + specialAnimationClip[(int)playerAnimation].name + " duration " + specialAnimationClip[(int)playerAnimation].length);
        characterState = CHARACTER_STATE.SPECIAL_ANIMATION;
        idleEnabled = false;
        AnimationManager.PlayAnimation(characterPivot, specialAnimationClip[((int)playerAnimation)].name);

        // A negative value means no wait was given, so the clip length is used.
        if (specialAnimationWaitDuration < 0)
        {
            specialAnimationWaitDuration = specialAnimationClip[((int)playerAnimation)].length;
        }

        yield return new WaitForSeconds(specialAnimationWaitDuration);

        idleEnabled = true;
        characterState = CHARACTER_STATE.IDLE;
    }

    public void Locate(Transform location)
    {
        transform.position = location.position;
        transform.rotation = location.rotation;
    }

    /// <summary>
    /// Motion is stopped first; otherwise the next Update would interpolate away from the snapped
    /// location.
    /// </summary>
    public void LocateAtLastLocation(CharacterMotionController cmc)
    {
        StopMoving();
        Locate(cmc.LastLocation);
    }

    /// <summary>
    /// Returns the path estimate, GetLocationsDuration() times the walk clip length; for example 3
    /// and 1.2 s give 3.6 s.
    /// </summary>
    public float Move(CharacterMotionController _characterMotionController)
    {
        StopCoroutine("WaitForCharacterIdle");
        characterMotionEnabled = false;
        characterMotionController = _characterMotionController;
        characterLocationIteration = 0;

        // The character snaps to location 0 and walks first toward location 1.
        if (_characterMotionController.startFromFirstLocation)
        {
            Locate(characterMotionController.characterLocation[characterLocationIteration].transform);
            characterLocationIteration = 1;
        }

        // Source, target and turn rate are loaded before motion is enabled, so Update never reads
        // stale segment data.
        SetNewData();

        characterMotionEnabled = true;
        characterState = CHARACTER_STATE.WALKING;

        pathEstimatedDuration = (characterMotionController.GetLocationsDuration() * walkAnimationDuration);

        return pathEstimatedDuration;
    }

    private void SetNewData()
    {
        // Each segment starts from wherever the character currently is, not from the previous
        // target.
        sourceCharacterPosition = transform.position;
        targetCharacterPosition = characterMotionController.characterLocation[characterLocationIteration].position;
        CalculateRotationVelocity(transform, characterMotionController.characterLocation[characterLocationIteration]);

        AnimationManager.PlayAnimation(characterPivot, walkAnimation.name);
        characterMotionStartTime = Time.time;
        ++characterLocationIteration;
    }

    /// <summary>
    /// Computes a turn rate that completes the yaw change between A and B within one walk clip
    /// length.
    /// </summary>
    private void CalculateRotationVelocity(Transform A, Transform B)
    {
        rotationYDifference = Mathf.Abs(B.rotation.eulerAngles.y - A.rotation.eulerAngles.y);

        // Wraps the yaw gap into the shortest angle; for example 350 and 10 give 340, then −20,
        // then 20.
        while (rotationYDifference > 180.0f)
        {
            rotationYDifference -= 360.0f;
        }

        rotationYDifference = Mathf.Abs(rotationYDifference);

        // The sign of A's right axis dotted with B's forward sets the turn direction. Zero,
        // meaning B faces along or against A, gives no turn.
        isRight = Vector3.Dot(A.right, B.forward);

        if (isRight < 0)
        {
            rotationVelocity = (rotationYDifference / walkAnimationDuration) * -1;
        }
        else if (isRight > 0)
        {
            rotationVelocity = (rotationYDifference / walkAnimationDuration);
        }
        else
        {
            rotationVelocity = 0;
        }
    }

    /// <summary>
    /// Holds the direction test result between steps of CalculateRotationVelocity.
    /// </summary>
    private float isRight;
}
