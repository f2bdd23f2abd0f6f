using UnityEngine;

/// <summary>
/// Pooled track.
/// </summary>
public class PooledTrack : MonoBehaviour
{

    /// <summary>
    /// The speed of the track.
    /// </summary>
    public int trackSpeed;
    
    /// <summary>
    /// The move delta.
    /// </summary>
    public float moveDelta;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start ()
    {
        
    }
    
    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update ()
    {
        transform.Translate (0, 0, trackSpeed * Time.deltaTime);
        
        if (transform.localPosition.z >= 100f) {
            moveDelta = transform.localPosition.z - 100;
            gameObject.SetActive(false);
            TrafficPool.SharedInstance.Shoot(moveDelta, transform.localPosition.x);
        }
    }
    
}
