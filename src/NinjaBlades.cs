using UnityEngine;

/// <summary>
/// A thrown blade.
/// </summary>
public class NinjaBlades : MonoBehaviour
{
    /// <summary>
    /// The damage it does.
    /// </summary>
    public int damageAmnt = 50;

    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
    /// <param name="col">Col.</param>
    void OnTriggerEnter (Collider col)
    {
        if (col.CompareTag ("Enemy")) {
            col.GetComponent<EnemyAI> ().GetHit (damageAmnt, true);
            Destroy (gameObject);
        } else if (col.CompareTag ("NPC")) {
            col.GetComponent<NPCScript> ().GetHit (damageAmnt, true);
            Destroy (gameObject);
        }
    }
}
