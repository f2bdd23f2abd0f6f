using UnityEngine;

/// <summary>
/// The trigger in front of the player: enemies in it are in sight, crates in it can be picked.
/// </summary>
public class SpecialAttackZoneScript : MonoBehaviour
{
    /// <summary>
    /// { none, allowPick }
    /// </summary>
    public enum InteractionType
    {
        none,
        allowPick
    }

    /// <summary>
    /// The ps.
    /// </summary>
    public PlayerScript ps;

    /// <summary>
    /// The enemy for the special attack.
    /// </summary>
    public GameObject currentTarget;

    /// <summary>
    /// The object for the dynamic action.
    /// </summary>
    public GameObject currentTarget_Dynamic;

    /// <summary>
    /// What the dynamic action does.
    /// </summary>
    public InteractionType interactionType;

    void OnTriggerEnter (Collider col)
    {
        // The enemy that entered last becomes the target and replaces any earlier one.
        if (col.CompareTag ("Enemy")) {
            currentTarget = col.gameObject;
            ps.enemiesInSight.Add (col.gameObject);
        } else if (col.CompareTag ("Crate")) {
            currentTarget_Dynamic = col.gameObject;
            interactionType = InteractionType.allowPick;
        }
    }

    void OnTriggerExit (Collider col)
    {
        if (col.CompareTag ("Enemy")) {
            // Only the current target is cleared, so another enemy leaving keeps it. Once the
            // target leaves, it stays null even if other enemies are still inside.
            if (currentTarget == col.gameObject) {
                currentTarget = null;
            }
            ps.enemiesInSight.Remove (col.gameObject);
        } else if (col.CompareTag ("Crate") && currentTarget_Dynamic == col.gameObject) {
            currentTarget_Dynamic = null;
            interactionType = InteractionType.none;
        }
    }
}
