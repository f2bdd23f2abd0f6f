using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Traffic pool.
/// </summary>
public class TrafficPool : MonoBehaviour
{
    /// <summary>
    /// The shared instance.
    /// </summary>
    public static TrafficPool SharedInstance;

    /// <summary>
    /// The pooled tracks.
    /// </summary>
    public List<GameObject> pooledTracks;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake ()
    {
        SharedInstance = this;
    }

    /// <summary>
    /// Puts an inactive track back at the start of the road, moveDelta further on.
    /// </summary>
    public void Shoot (float moveDelta, float x)
    {
        foreach (GameObject track in pooledTracks) {
            if (!track.activeSelf) {
                track.transform.localPosition = new Vector3 (x, track.transform.localPosition.y, moveDelta);
                track.SetActive (true);
                return;
            }
        }
    }
}
