/*
 * Plays a random crow call every 5 to 10 seconds and varies the fly animation speed each time.
 * Update compares Time.time against nextCrowTime, which is set in Start and after each call.
 */
#region Using Directives

using UnityEngine;

#endregion

public class S19CrowBehaviour : MonoBehaviour 
{
	#region Public Variables
	public GameObject crow;
	public AnimationClip crowAnimationClip;
    public AudioSource crowAudio;
    public AudioClip[] crowAudioClip;
    #endregion

    #region Private Variables
    private const float MAX_DURATION = 10;
    private const float MIN_DURATIION = 5;
    private float nextCrowTime;
    #endregion

    #region Unity Functions
    void Start()
    {
        nextCrowTime = Time.time + Random.Range(MIN_DURATIION, MAX_DURATION);
    }
    #endregion

    #region Public Functions
    public void ChangeFlySpeed(float speed)
    {
        crow.GetComponent<Animation>()[crowAnimationClip.name].speed = speed;
    }
    #endregion

    #region Private Functions
    void Update()
    {
        if(Time.time >  nextCrowTime)
        {
            nextCrowTime = Time.time + Random.Range(MIN_DURATIION, MAX_DURATION);
            // The integer Range excludes its upper bound, so the index runs from 0 to Length - 1.
            crowAudio.clip = crowAudioClip[Random.Range(0, crowAudioClip.Length)];
            crowAudio.Play();
            ChangeFlySpeed(Random.Range(0.9f, 1.2f));
        }
    }
    #endregion
}
