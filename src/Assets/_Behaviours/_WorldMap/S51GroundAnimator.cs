/*
 * Makes the object pulse by ping-ponging its Y scale while keeping the X and Z it had at Start.
 * PingPong maps timer*cycle1 into 0..1, and SmoothStep eases that value between minScale and
 * maxScale.
 */
using UnityEngine;

public class S51GroundAnimator : MonoBehaviour
{
    private float timer;
    private float localScaleY;
    private Vector3 localScale;
    
    public float minScale = -0.4f;
    public float maxScale = 0.4f;
    public float cycle1 = 1f;
    public float cycle2 = 0.1f;
     
     
    // Use this for initialization
    private void Start()
    {
        localScale = transform.localScale;
        timer = 0;
    }
    
 
    // Update is called once per frame
    private void Update()
    {
        timer += Time.deltaTime;
        localScaleY =  Mathf.PingPong(timer*cycle1,1);
        // With the defaults and timer 1.5, PingPong gives 0.5 and Y becomes 0. One full swing
        // takes 2/cycle1 seconds.
        localScaleY = Mathf.SmoothStep(minScale,maxScale,localScaleY);
        transform.localScale = new Vector3(localScale.x, localScaleY, localScale.z);
 
    }
   
}
