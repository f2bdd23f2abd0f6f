using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player weapon script.
/// </summary>
public class PlayerWeaponScript : MonoBehaviour
{
    /// <summary>
    /// The enemy tags.
    /// </summary>
	public List<string> enemyTags;

	/// <summary>
	/// The damage.
	/// </summary>
	public int damage;

	/// <summary>
	/// The fire sound.
	/// </summary>
	public AudioClip fireSound;

	/// <summary>
	/// The muzzle flash.
	/// </summary>
	public GameObject muzzleFlash;
	
	/// <summary>
	/// The hit mark.
	/// </summary>
	public GameObject hitMark;

    /// <summary>
    /// The blade mesh.
    /// </summary>
    public GameObject bladeMesh;

    /// <summary>
    /// The fire raycast origin.
    /// </summary>
    public Transform fireRaycastOrigin;

	/// <summary>
	/// The randum throw.
	/// </summary>
	public bool RandumThrow;

    /// <summary>
    /// The gm.
    /// </summary>
	private GameManager gm;

    /// <summary>
    /// The slowmoa_active.
    /// </summary>
	[HideInInspector]
	public bool slowmoa_active;

    /// <summary>
    /// The count.
    /// </summary>
    public int count = 5;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start ()
	{
		// Throws if no object named "GameManager" exists when Start runs.
		gm = GameObject.Find ("GameManager").GetComponent<GameManager> ();
	}

    /// <summary>
    /// Fire this instance.
    /// </summary>
    public void Fire ()
    {
        GetComponent<AudioSource>().PlayOneShot(fireSound);
        muzzleFlash.SetActive(true);

        RaycastHit hit;
        if (Physics.Raycast(fireRaycastOrigin.position, fireRaycastOrigin.forward, out hit))
        {
			if (enemyTags.Contains( hit.collider.tag ) ) {

                if (hit.collider.CompareTag("Enemy"))
                {                    
                    hit.collider.gameObject.GetComponent<EnemyAI>().GetHit (damage, true);

                } else if (hit.collider.CompareTag("Pedestrian")) {

                } else if (hit.collider.CompareTag("NPC")) {
                    hit.collider.gameObject.GetComponent<NPCScript>().GetHit(damage, true);
                }

            } else if (!hit.collider.isTrigger) {
                
            }
        }
    }

    /// <summary>
    /// Throws the blade attack.
    /// </summary>
    public void ThrowBladeAttack ()
    {
        
		GameObject go = Instantiate (bladeMesh, fireRaycastOrigin.transform.position, fireRaycastOrigin.transform.rotation);
		go.GetComponent<Rigidbody> ().velocity = go.transform.forward * 20;
        

		if (slowmoa_active) {
			gm.slowmoCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow> ().target = go.gameObject.transform;
            gm.SlowMoActive ();
			// Started on the GameManager, so the slow motion still ends even if this object is
			// disabled.
			gm.StartCoroutine ("Slowmofalse", 4);
		}

    }

    /// <summary>
    /// Thorws the blades on dance.
    /// </summary>
    /// <returns>The blades on dance.</returns>
	public IEnumerator ThorwBladesOnDance ()
	{
		yield return new WaitForSeconds (1f);

		for (int i = 0; i < 3; i++) {
			Debug.Log (count);
			// Position takes x and z from this object and height from the fire origin.
			GameObject go = Instantiate(bladeMesh, new Vector3(transform.position.x, fireRaycastOrigin.transform.position.y, transform.position.z), Quaternion.Euler (new Vector3 (0, count, 0)));
			go.GetComponent<NinjaBlades> ().damageAmnt = 1000;
			if (RandumThrow) {
				// The int overload of Random.Range excludes the upper bound, so the step is 70 to
				// 109 degrees.
				count = count + 90 + UnityEngine.Random.Range (-20, 20);
			} else {
				// Count persists between calls, so the yaw keeps rotating. Starting at 5, the
				// three blades face 5, 95 and 185, and the next pass starts at 275.
				count = count + 90;
			}

			go.GetComponent<Rigidbody> ().velocity = go.transform.forward * 20;
		}

		// This coroutine restarts itself, so once started it fires three blades every second until
		// it is stopped or this object is disabled.
		StartCoroutine(ThorwBladesOnDance());
	}

}
