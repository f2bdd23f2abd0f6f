using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Player attack check.
/// </summary>
public class PlayerAttackCheck: MonoBehaviour
{

    /// <summary>
    /// The hitting object.
    /// </summary>
    public HittingObject hittingObject;

    /// <summary>
    /// The ps.
    /// </summary>
    public PlayerScript ps;

    /// <summary>
    /// The target tags.
    /// </summary>
    public List<string> targetTags;

    /// <summary>
    /// The damage.
    /// </summary>
    public int damage = 50;

    /// <summary>
    /// The activate ragdoll.
    /// </summary>
    public bool activateRagdoll;

    /// <summary>
    /// The show blood.
    /// </summary>
    public bool showBlood = true;
    
    /// <summary>
    /// { rightHand, leftHand, rightFoot, leftFoot, specialMelee }
    /// </summary>
    public enum HittingObject {
        rightHand,
        leftHand,
        rightFoot,
        leftFoot,
        specialMelee
    }

    /// <summary>
    /// Apply the damage.
    /// </summary>
    /// <param name="col">Col.</param>
    public void ApplyDamage (Collider col )
    {
        if (col.gameObject.GetComponent<EnemyAI>()) {
            if (col.gameObject.GetComponent<EnemyAI> ().canBeHit) {
                col.gameObject.GetComponent<EnemyAI> ().SetCanBeHit ();
                col.gameObject.GetComponent<EnemyAI> ().GetHit (damage, showBlood);
            }
        }

        else if (col.gameObject.GetComponent<NPCScript> ()) {
            if (col.gameObject.GetComponent<NPCScript> ().canBeHit) {
                col.gameObject.GetComponent<NPCScript> ().SetCanBeHit ();
                col.gameObject.GetComponent<NPCScript> ().GetHit (damage, showBlood);
            }
        }

        else if (col.gameObject.CompareTag ("Tree")) {

        }

        else if (col.gameObject.CompareTag ("Rock")) {

        }

        else if (col.gameObject.CompareTag ("Animal")) {

        }
    }

    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
    /// <param name="col">Col.</param>
    void OnTriggerEnter (Collider col )
    {
        if ( targetTags.Contains( col.gameObject.tag ) ) {
            if (hittingObject == HittingObject.specialMelee) {
                if (ps.meleeHitting == true) {
                    ApplyDamage (col);
                }
            }
        }
    }
    
}
