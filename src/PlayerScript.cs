/*
 * Drives the player's combat, weapon switching, swimming and crate carrying on top of a
 * vTopDownController, turning UI button calls and animator events into controller and animator
 * changes. Timed actions come in start/end pairs: a start method runs only while the animator is
 * in "Free Movement" or "Free Crouch", locks left-stick input and schedules its end method with
 * Invoke, and the end method restores input and clears state. Takedowns act on saz.currentTarget,
 * remove its AI and physics components and clear the target when they end. isFiring makes
 * FixedUpdate call CheckDistance, which turns the player toward the nearest live enemy in
 * enemiesInSight, while meleeHitting is read by PlayerAttackCheck to decide whether a
 * special-melee trigger deals damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Invector.CharacterController;
using UnityStandardAssets.Utility;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;


/// <summary>
/// Player script.
/// </summary>
public class PlayerScript : MonoBehaviour
{

    /// <summary>
    /// The vtdc.
    /// </summary>
    public vTopDownController vtdc;

	/// <summary>
	/// The player_weapon.
	/// </summary>
    public PlayerWeaponScript player_weapon;

    /// <summary>
    /// The saz.
    /// </summary>
    public SpecialAttackZoneScript saz;

    /// <summary>
    /// Is gun equipped.
    /// </summary>
    public bool isGunEquipped;

    /// <summary>
    /// Is currently firing or not.
    /// </summary>
    public bool isFiring;

    /// <summary>
    /// The melee hitting.
    /// </summary>
    public bool meleeHitting;

	/// <summary>
	/// The is attacking.
	/// </summary>
	public bool isAttacking;

	/// <summary>
	/// The attack button.
	/// </summary>
	public GameObject Attack_Button;
	
	/// <summary>
	/// The special attack button.
	/// </summary>
	public GameObject SpecialAttack_Button;

    /// <summary>
    /// The crouch.
    /// </summary>
    public GameObject CrouchButton;

    /// <summary>
    /// The fire button.
    /// </summary>
    public GameObject FireButton;

    /// <summary>
    /// The melee button1.
    /// </summary>
    public GameObject MeleeButton1;

    /// <summary>
    /// The melee button2.
    /// </summary>
    public GameObject MeleeButton2;

    /// <summary>
    /// The melee button3.
    /// </summary>
    public GameObject MeleeButton3;

    /// <summary>
    /// The switch melee.
    /// </summary>
    public GameObject switchMelee;

    /// <summary>
    /// The gun mesh.
    /// </summary>
    public GameObject GunMesh;

    /// <summary>
    /// The melee weapon mesh.
    /// </summary>
    public GameObject MeleeWeaponMesh;

    /// <summary>
    /// The attack audios.
    /// </summary>
    public AudioClip[] meleeAttackAudios;

	/// <summary>
	/// The enemies in sight.
	/// </summary>
	public List<GameObject> enemiesInSight;

    /// <summary>
    /// The current fire target.
    /// </summary>
	public GameObject currentFireTarget;

    /// <summary>
    /// { None, Melee }
    /// </summary>
    public enum WeaponState
    {
        /// <summary>
        /// SelectNextWeapon cycles by incrementing this enum and wrapping from Melee back to None,
        /// so the order of members sets the cycle order.
        /// </summary>
        None,
        Melee,
    }

    /// <summary>
    /// State of the weapon.
    /// </summary>
    public WeaponState weaponState;

    /// <summary>
    /// The audio source.
    /// </summary>
    private AudioSource audioSource;

    /// <summary>
    /// The animator.
    /// </summary>
    private Animator animator;

    /// <summary>
    /// Indicates whether this <see cref="PlayerScript"/> is in dynamic action.
    /// </summary>
    public bool inDynamicAction;

    /// <summary>
    /// The swim line renderer.
    /// </summary>
    public GameObject swim_lineRenderer;

    /// <summary>
    /// The gm.
    /// </summary>
    public GameManager gm;

    /// <summary>
    /// The uicontroller.
    /// </summary>
    private UIController uicontroller;

	/// <summary>
	/// The swim animator value.
	/// </summary>
	private float swimAnimatorValue;

    /// <summary>
    /// The closest distance.
    /// </summary>
	public float closestDistance = 100f;

    /// <summary>
    /// Start this instance.
    /// </summary>
	void Start ()
	{
        // All three lookups assume the components sit on the same GameObject; later methods use
        // vtdc and animator without null checks.
        vtdc = GetComponent<vTopDownController>();
		audioSource = GetComponent<AudioSource> ();
		animator = GetComponent<Animator> ();

        // GameObject.Find needs scene objects named exactly "UIController" and "GameManager";
        // uicontroller is used by the blocked-area handling in the collision callbacks.
        uicontroller = GameObject.Find("UIController").GetComponent<UIController>();
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

    /// <summary>
    /// Raises the fixed update event.
    /// </summary>
    void FixedUpdate()
    {
        // Runs every physics step: once the player's health is 0 or below and the current takedown
        // target still has health, that target is cross-faded to "Alert" again on each step.
        if (saz.currentTarget && vtdc.currentHealth <= 0 && saz.currentTarget.GetComponent<HealthManager>().health > 0) {
            saz.currentTarget.GetComponent<Animator>().CrossFade("Alert", 0.07f);
        }

        // While the fire button is held, the facing is re-aimed every physics step at whichever
        // enemy is currently nearest.
        if (isFiring) {
            CheckDistance();
        }

    }

    /// <summary>
    /// Selects the next weapon.
    /// </summary>
    public void SelectNextWeapon ()
    {

        // With two states, this steps None to Melee and Melee to None.
        if (weaponState == WeaponState.Melee) {
            weaponState = WeaponState.None;
        } else {
            weaponState++;
        }

        // Each branch sets every button and mesh explicitly, so the visible controls depend only
        // on the new state and not on what was shown before.
        if (weaponState == WeaponState.None) {
            //None
            SpecialAttack_Button.SetActive(true);
            Attack_Button.SetActive(true);
            CrouchButton.SetActive(true);
            MeleeButton1.SetActive(false);
            MeleeButton2.SetActive(false);
            MeleeButton3.SetActive(false);
            MeleeWeaponMesh.SetActive(false);
            FireButton.SetActive(false);
            GunMesh.SetActive(false);

        } else if (weaponState == WeaponState.Melee) {
            //Melee
            SpecialAttack_Button.SetActive(true);
            Attack_Button.SetActive(false);
            CrouchButton.SetActive(true);
            MeleeButton1.SetActive(true);
            MeleeButton2.SetActive(true);
            MeleeButton3.SetActive(true);
            MeleeWeaponMesh.SetActive(true);
            FireButton.SetActive(false);
            GunMesh.SetActive(false);
        }
    }

    /// <summary>
    /// Equip/s the unequip gun.
    /// </summary>
    public void Equip_Unequip_Gun ()
    {
        // Equipping hides all melee and crouch controls and shows the fire button and gun mesh;
        // unequipping restores the attack, crouch and switch buttons but leaves MeleeButton1 to 3
        // and MeleeWeaponMesh hidden whatever weaponState holds.
        if (!isGunEquipped) {

			isGunEquipped = true;

            SpecialAttack_Button.SetActive(false);
            Attack_Button.SetActive(false);
            switchMelee.SetActive(false);
            MeleeButton1.SetActive(false);
            MeleeButton2.SetActive(false);
            MeleeButton3.SetActive(false);
            MeleeWeaponMesh.SetActive(false);
            FireButton.SetActive(true);
            CrouchButton.SetActive(false);
            GunMesh.SetActive(true);

            // Crouch is forced off because the crouch button is hidden while the gun is equipped,
            // which leaves no way to stand up again.
            vtdc.crouch = false;

		} else if (isGunEquipped) {

			isGunEquipped = false;

            SpecialAttack_Button.SetActive(true);
            Attack_Button.SetActive(true);
            CrouchButton.SetActive(true);
            switchMelee.SetActive(true);
            FireButton.SetActive(false);
            GunMesh.SetActive(false);

        }
    }

    /// <summary>
    /// Checks the distance.
    /// </summary>
    public void CheckDistance ()
    {
        // Cleared first so that, if no live enemy is closer than closestDistance, no target is
        // left and the player is not rotated.
        currentFireTarget = null;

        // Iterates over a copy made by ToArray, which lets dead enemies be removed from the list
        // inside the loop without breaking the enumeration.
        foreach (GameObject go in enemiesInSight.ToArray()) {
            if (!go.GetComponent<EnemyAI>().isDead) {
                float distance = Vector3.Distance(go.transform.position, transform.position);
                // Strictly closer replaces the best so far; for example, enemies at 12 and then 7
                // units give 12 first and then 7, so the second becomes the target, and an enemy
                // at 100 or farther never qualifies.
                if (distance < closestDistance) {
                    closestDistance = distance;
                    currentFireTarget = go;
                }
            } else {
                // Dead enemies are dropped from the list so later scans skip them.
                enemiesInSight.RemoveAt(enemiesInSight.IndexOf(go));
            }
        }

		if (currentFireTarget) {
			// The target's height is replaced with the player's own y, so LookAt only yaws the
			// player and never tilts it up or down.
			transform.LookAt (new Vector3 (currentFireTarget.transform.position.x, transform.position.y, currentFireTarget.transform.position.z));
		}
		// Reset to the 100-unit search radius so the next call starts fresh; without it the next
		// scan would only accept enemies closer than the last winner.
		closestDistance = 100f;
    }

    /// <summary>
    /// Firing this instance.
    /// </summary>
	public void Firing ()
	{
		// This flag is what makes FixedUpdate keep calling CheckDistance until StopFiring clears
		// it.
		isFiring = true;

        vtdc.SetFiringStart();
	}

    /// <summary>
    /// Stops the firing.
    /// </summary>
	public void StopFiring ()
	{
		isFiring = false;
		// Clearing the radius and the target here means a later ThrowBladesFire or Melee1Start
		// scan does not inherit the last firing target.
		closestDistance = 100f;
		currentFireTarget = null;

        vtdc.SetFiringStop();
	}

    /// <summary>
    /// Weapons the fire.
    /// </summary>
	public void WeaponFire ()
	{
		player_weapon.Fire ();
	}

    /// <summary>
    /// Throws the blades fire.
    /// </summary>
	public void ThrowBladesFire ()
	{
		// Refreshes currentFireTarget and faces it before the throw.
		CheckDistance ();

		// Slow motion is off by default and switched on only by the check below.
		player_weapon.slowmoa_active = false;

		if (currentFireTarget != null) {
			if (Vector3.Distance(currentFireTarget.transform.position, transform.position) > 10) {
				// Slow motion is chosen only when the target is more than 10 units away and either
				// has 10 health or less or has not detected the player; for example, a target 15
				// units away with 8 health qualifies, while one 8 units away never does.
				if (currentFireTarget.GetComponent<HealthManager>().health <= 10 || !currentFireTarget.GetComponent<EnemyAI>().playerDetected) {
					player_weapon.slowmoa_active = true;
				}
			}
		}
        
		player_weapon.ThrowBladeAttack ();
	}

    /// <summary>
    /// Throws the blades start.
    /// </summary>
	public void ThrowBladesStart ()
	{
		// isAttacking blocks a second throw or a melee attack from starting until ThrowBladesEnd
		// clears it.
		if (!isAttacking) {
			
			if (animator.GetCurrentAnimatorStateInfo (0).IsName ("Free Movement") || animator.GetCurrentAnimatorStateInfo (0).IsName ("Free Crouch")) {
				
				isAttacking = true;

				vtdc.receiveLeftStickInput = false;
			
				vtdc.ThrowBladesAnimationStart ();
			
				// Ends the throw after 2 seconds unless ThrowBladesEnd is called sooner.
				Invoke ("ThrowBladesEnd", 2f);
			
			}
			
		}
	}

    /// <summary>
    /// Throws the blades end.
    /// </summary>
	public void ThrowBladesEnd ()
	{
		// Removes the pending scheduled call, so calling this early does not make it run a second
		// time later.
		CancelInvoke ("ThrowBladesEnd");
		
		isAttacking = false;
		
		vtdc.ThrowBladesAnimationEnd ();
		
		vtdc.receiveLeftStickInput = true;
	}


    /// <summary>
    /// Special attack.
    /// </summary>
    public void SpecialAttack ()
    {
        // Set animator to Knock out 
        if (vtdc.currentHealth > 0) {
            // Nothing happens without a target in the special attack zone or while the player's
            // health is 0 or below.
            if (saz.currentTarget) {

                // The player faces the target first, and the yaw comparison below then tells
                // whether the target faces roughly the same way as the player, meaning the player
                // is behind it.
                gameObject.transform.LookAt (saz.currentTarget.transform);

                // Target yaw within 90 degrees either side of the player's yaw picks the knockout
                // from behind; for example, player yaw 40 with target yaw 100 lies in
                // 40-90..40+90, so KnockOutAttackStart runs, while target yaw 200 picks the
                // counter.
                if (saz.currentTarget.transform.localEulerAngles.y <= transform.localEulerAngles.y + 90) {
                    if (saz.currentTarget.transform.localEulerAngles.y >= transform.localEulerAngles.y - 90) {
                        KnockOutAttackStart ();
                    } else {
                        CounterKnockOutAttack ();
                    }
                } else {
                    CounterKnockOutAttack ();
                }
                
            }
        }

    }

    /// <summary>
    /// Knock out the attack start.
    /// </summary>
    public void KnockOutAttackStart ()
    {
        // Set animator to Knock out 

        if (saz.currentTarget) {
            // A target with no health left cannot be taken down.
            if (saz.currentTarget.GetComponent<HealthManager>().health > 0) {

                if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Movement") || GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Crouch")) {

                    // Input stays locked until KnockOutAttackEnd runs.
                    vtdc.receiveLeftStickInput = false;
                    
                    gameObject.transform.LookAt (saz.currentTarget.transform);
                    // Both characters face each other first, so the target's 180-degree turn below
                    // leaves it facing directly away from the player.
                    saz.currentTarget.transform.LookAt (gameObject.transform);

                    // Turns off the target's child named "EnemyVision", if it has one, during the
                    // takedown.
                    if (saz.currentTarget.transform.FindChild ("EnemyVision")) {
                        saz.currentTarget.transform.FindChild ("EnemyVision").gameObject.SetActive (false);
                    }

                    saz.currentTarget.transform.localEulerAngles = new Vector3 (saz.currentTarget.transform.localEulerAngles.x, saz.currentTarget.transform.localEulerAngles.y - 180, saz.currentTarget.transform.localEulerAngles.z);
                    
                    if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Movement")) {
                        // Moves the player forward so the horizontal distance to the target
                        // becomes 0.6 units; for example, 2.1 units apart moves it 1.5 forward.
                        // Heights are ignored, and standing and crouching use the same offset.
                        transform.Translate (0, 0, Vector3.Distance (new Vector3 (gameObject.transform.localPosition.x, 0, gameObject.transform.localPosition.z), new Vector3 (saz.currentTarget.transform.localPosition.x, 0, saz.currentTarget.transform.localPosition.z)) - 0.6f);
                    } else if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Crouch")) {
                        transform.Translate (0, 0, Vector3.Distance (new Vector3 (gameObject.transform.localPosition.x, 0, gameObject.transform.localPosition.z), new Vector3 (saz.currentTarget.transform.localPosition.x, 0, saz.currentTarget.transform.localPosition.z)) - 0.6f);
                    }
                    
                    // Stops navigation movement, and the following Destroy calls remove the
                    // target's AI control, character movement, collider and rigidbody so it can
                    // neither walk off nor be pushed during the animation; these components are
                    // not restored afterward.
                    saz.currentTarget.GetComponent<NavMeshAgent> ().speed = 0;
                    
                    Destroy (saz.currentTarget.GetComponent<AICharacterControl> ());
                    Destroy (saz.currentTarget.GetComponent<ThirdPersonCharacter> ());
                    Destroy (saz.currentTarget.GetComponent<CapsuleCollider> ());
                    Destroy (saz.currentTarget.GetComponent<Rigidbody> ());
                    
                    // Root motion is turned off so the knockout clip plays in place and does not
                    // move the target away from the player.
                    saz.currentTarget.GetComponent<Animator> ().applyRootMotion = false;
                    saz.currentTarget.GetComponent<Animator> ().Play ("GetKnockOutAnim1");
                    
                    vtdc.SetKnockoutStart ();
                    
                    // The takedown lasts 5 seconds; KnockOutAttackEnd then restores input and
                    // clears saz.currentTarget.
                    Invoke ("KnockOutAttackEnd", 5f);
                    
                }
            }
        }
    }

    /// <summary>
    /// Knock out the attack end.
    /// </summary>
    public void KnockOutAttackEnd ()
    {
        // Set animator to Idle and empty the current target

        vtdc.SetKnockoutEnd ();

		// Clearing saz.currentTarget below stops FixedUpdate and later special attacks from acting
		// on the target that was just taken down.
		vtdc.receiveLeftStickInput = true;

        if (saz.currentTarget) {
            saz.currentTarget = null;
        }
    }

    /// <summary>
    /// Dances the start.
    /// </summary>
    public void Dancestart ()
    {
        // Needs the player alive and in one of the two free states; the dance keeps input locked
        // until DanceStop.
        if (vtdc.currentHealth > 0) {
            if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Movement") || GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Crouch")) {

                vtdc.SetDanceStart ();
                vtdc.receiveLeftStickInput = false;

                // Starts the coroutine on the weapon by name; DanceStop ends it by stopping every
                // coroutine running on player_weapon, not just this one.
                player_weapon.StartCoroutine ("ThorwBladesOnDance");
            }
        }
    }

    /// <summary>
    /// Dances the stop.
    /// </summary>
    public void DanceStop ()
    {
        Debug.Log ("DanceStop");
        vtdc.SetDanceEnd ();
        vtdc.receiveLeftStickInput = true;

        player_weapon.StopAllCoroutines ();
    }

    /// <summary>
    /// Counters the knock out attack.
    /// </summary>
    public void CounterKnockOutAttack ()
    {
        // Currently always uses the first counter variant.
        CounterKnockOutAttack1Start ();
    }

    /// <summary>
    /// Counters the knock out attack1 start.
    /// </summary>
    public void CounterKnockOutAttack1Start ()
    {
        // Set animator to Knock out 
        if (saz.currentTarget) {
            // Same steps as KnockOutAttackStart, except the target turns only 30 degrees from
            // facing the player, the animation is cross-faded over 0.3 seconds and the end comes
            // after 3 seconds.
            if (saz.currentTarget.GetComponent<HealthManager>().health > 0) {

                if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Movement") || GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Crouch")) {

                    vtdc.receiveLeftStickInput = false;
                    
                    gameObject.transform.LookAt (saz.currentTarget.transform);
                    saz.currentTarget.transform.LookAt (gameObject.transform);
                    
                    if (saz.currentTarget.transform.FindChild ("EnemyVision")) {
                        saz.currentTarget.transform.FindChild ("EnemyVision").gameObject.SetActive (false);
                    }

                    // Subtracting 30 from the yaw turns the target partly aside rather than away
                    // from the player.
                    saz.currentTarget.transform.localEulerAngles = new Vector3 (saz.currentTarget.transform.localEulerAngles.x, saz.currentTarget.transform.localEulerAngles.y - 30, saz.currentTarget.transform.localEulerAngles.z);
                    
                    if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Movement")) {
                        // Uses the full 3D distance between local positions, unlike the knockout;
                        // the player stops 0.5932034 units from the target when standing and 0.3
                        // units when crouching. For example, 2 units apart when standing moves it
                        // about 1.41 forward.
                        transform.Translate (0, 0, Vector3.Distance (gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.5932034f);
                    }
                    if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Crouch")) {
                        transform.Translate (0, 0, Vector3.Distance (gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.3f);
                    }
                    
                    
                    // The target's movement components are removed as in the knockout, so it stays
                    // in place for the counter animation.
                    saz.currentTarget.GetComponent<NavMeshAgent> ().speed = 0;
                    
                    Destroy (saz.currentTarget.GetComponent<AICharacterControl> ());
                    Destroy (saz.currentTarget.GetComponent<ThirdPersonCharacter> ());
                    Destroy (saz.currentTarget.GetComponent<CapsuleCollider> ());
                    Destroy (saz.currentTarget.GetComponent<Rigidbody> ());
                    
                    saz.currentTarget.GetComponent<Animator> ().applyRootMotion = false;
                    saz.currentTarget.GetComponent<Animator> ().CrossFade ("GetCounterKnockOutAnim1", 0.3f);
                    
                    vtdc.SetCounterKnockoutStart ();
                    
                    // The counter-knockout ends after 3 seconds, when input is restored and the
                    // target cleared.
                    Invoke ("CounterKnockOutAttack1End", 3f);
                    
                }

            }
        }
    }

    /// <summary>
    /// Counters the knock out attack1 end.
    /// </summary>
    public void CounterKnockOutAttack1End ()
    {
        // Set animator to Idle and empty the current target

        vtdc.SetCounterKnockoutEnd ();

		vtdc.receiveLeftStickInput = true;

        if (saz.currentTarget) {
            saz.currentTarget = null;
        }

    }

    /// <summary>
    /// Counters the knock out attack2 start.
    /// </summary>
    public void CounterKnockOutAttack2Start ()
    {
        // Set animator to Knock out 
        if (saz.currentTarget) {
            // Like the first counter, but the target is not rotated after facing the player, the
            // clip starts with no cross-fade and the end comes after 2 seconds.
            if (saz.currentTarget.GetComponent<HealthManager>().health > 0) {

                if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Movement") || GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Crouch")) {

                    vtdc.receiveLeftStickInput = false;
                    
                    gameObject.transform.LookAt (saz.currentTarget.transform);
                    saz.currentTarget.transform.LookAt (gameObject.transform);
                    
                    if (saz.currentTarget.transform.FindChild ("EnemyVision")) {
                        saz.currentTarget.transform.FindChild ("EnemyVision").gameObject.SetActive (false);
                    }
                    
                    // The stopping gap here is 1 unit standing and 0.8 crouching; for example, 3
                    // units apart when standing moves the player 2 forward.
                    if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Movement")) {
                        transform.Translate (0, 0, Vector3.Distance (gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 1f);
                    }
                    if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Crouch")) {
                        transform.Translate (0, 0, Vector3.Distance (gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.8f);
                    }
                    
                    saz.currentTarget.GetComponent<NavMeshAgent> ().speed = 0;
                    
                    Destroy (saz.currentTarget.GetComponent<AICharacterControl> ());
                    Destroy (saz.currentTarget.GetComponent<ThirdPersonCharacter> ());
                    Destroy (saz.currentTarget.GetComponent<CapsuleCollider> ());
                    Destroy (saz.currentTarget.GetComponent<Rigidbody> ());
                    
                    saz.currentTarget.GetComponent<Animator> ().applyRootMotion = false;
                    saz.currentTarget.GetComponent<Animator> ().CrossFade ("GetCounterKnockOut2Anim1", 0f);
                    
                    vtdc.SetCounterKnockout2Start ();
                    
                    // The second counter lasts 2 seconds before its end method restores input and
                    // clears the target.
                    Invoke ("CounterKnockOutAttack2End", 2f);

                }
            }
        }
    }

    /// <summary>
    /// Counters the knock out attack2 end.
    /// </summary>
    public void CounterKnockOutAttack2End ()
    {
        // Set animator to Idle and empty the current target

        vtdc.SetCounterKnockout2End ();

		// Input is restored before saz.currentTarget is cleared, so the player can move as soon as
		// the takedown ends.
		vtdc.receiveLeftStickInput = true;

        if (saz.currentTarget) {
            saz.currentTarget = null;
        }
    }

    /// <summary>
    /// Specials the melee attack.
    /// </summary>
    public void SpecialMeleeAttack ()
    {
        // Activate animation 
        if (vtdc.currentHealth > 0 && !isAttacking) {
            // Melee1Start checks isAttacking again before starting a new first swing.
            Melee1Start ();
        }
    }

    /// <summary>
    /// Melee1s the start.
    /// </summary>
    public void Melee1Start ()
	{
		// Melee is blocked while the swim blend is above 0, that is, from the moment the water
		// ramp starts until it has fully returned to 0.
		if (swimAnimatorValue == 0) {

			if (!inDynamicAction) {

				// Faces the nearest live enemy before swinging.
				CheckDistance ();

				if (!isAttacking) {

					// The first swing starts only from a free state and ends after 2 seconds
					// through Melee1End.
					if (animator.GetCurrentAnimatorStateInfo (0).IsName ("Free Movement") || animator.GetCurrentAnimatorStateInfo (0).IsName ("Free Crouch")) {

						isAttacking = true;

						vtdc.receiveLeftStickInput = false;
									
						vtdc.SetMelee1Start ();
									
						Invoke ("Melee1End", 2f);
	
					}
	
				}

				// These combo branches do not check isAttacking: calling again while
				// "SwordAttackA" plays starts the second swing (ends after 3 seconds), and while
				// "SwordAttackB" plays starts the third (ends after 4 seconds).
				if (animator.GetCurrentAnimatorStateInfo (0).IsName ("SwordAttackA")) {

					isAttacking = true;

					vtdc.receiveLeftStickInput = false;
					
					vtdc.SetMelee2Start ();
					
					Invoke ("Melee2End", 3f);

				} else if (animator.GetCurrentAnimatorStateInfo (0).IsName ("SwordAttackB")) {

					isAttacking = true;

					vtdc.receiveLeftStickInput = false;
					
					vtdc.SetMelee3Start ();
					
					Invoke ("Melee3End", 4f);

				}

			}
		}
    }

    /// <summary>
    /// Melee1s the end.
    /// </summary>
    public void Melee1End ()
    {
		// Each melee end method removes its own pending Invoke, so calling it early does not make
		// it run a second time later.
		CancelInvoke ("Melee1End");

		isAttacking = false;
		
		vtdc.SetMelee1End ();
		
		vtdc.receiveLeftStickInput = true;
    }

    /// <summary>
    /// Melee2s the end.
    /// </summary>
    public void Melee2End ()
    {
		CancelInvoke ("Melee2End");

		isAttacking = false;
		
		vtdc.SetMelee2End ();
		
		vtdc.receiveLeftStickInput = true;
    }

    /// <summary>
    /// Melee3s the end.
    /// </summary>
    public void Melee3End ()
    {
		CancelInvoke ("Melee3End");

		isAttacking = false;
		
		vtdc.SetMelee3End ();
		
		vtdc.receiveLeftStickInput = true;
    }

    /// <summary>
    /// Sets the melee hitting true.
    /// </summary>
    public void SetMeleeHittingTrue ()
    {
        // Makes PlayerAttackCheck deal damage on special-melee triggers until SetMeleeHittingFalse
        // runs.
        meleeHitting = true;
    }

    /// <summary>
    /// Sets the melee hitting false.
    /// </summary>
    public void SetMeleeHittingFalse ()
    {
        meleeHitting = false;
    }

    /// <summary>
    /// Swords the attack sound.
    /// </summary>
    public void SwordAttackSound ()
    {
        if (meleeAttackAudios.Length > 0) {
            // The integer Random.Range excludes its upper bound, so the index is always 0 to
            // Length-1; the length check above keeps an empty array from being indexed.
            GetComponent<AudioSource>().PlayOneShot(meleeAttackAudios[UnityEngine.Random.Range(0, meleeAttackAudios.Length)]);
        }
        
    }

    /// <summary>
    /// Raises the collision enter event.
    /// </summary>
    /// <param name="col">Col.</param>
    void OnCollisionEnter (Collision col )
    {
        // The blocked-area label shows the colliding object's name, and OnCollisionExit hides it
        // and empties it again.
        if (col.gameObject.CompareTag ("blockedArea")) {
            uicontroller.blockedAreaText.SetActive(true);
            uicontroller.blockedAreaText.transform.FindChild("Text").GetComponent<Text>().text = col.gameObject.name;
        }

        // Entering water stops both swim coroutines before starting the ramp up, so only one ramp
        // changes the "Swim" value at a time; stopping by name works because both were started by
        // name.
        if (col.gameObject.CompareTag ("Water")) {
            vtdc.crouch = false;
            swim_lineRenderer.SetActive(true);
            StopCoroutine("SetSwimTo0");
            StopCoroutine("SetSwimTo1");
            StartCoroutine("SetSwimTo1");
        }
    }

    /// <summary>
    /// Raises the collision exit event.
    /// </summary>
    /// <param name="col">Col.</param>
    void OnCollisionExit (Collision col )
    {
        if (col.gameObject.CompareTag ("blockedArea")) {
            uicontroller.blockedAreaText.SetActive(false);
            uicontroller.blockedAreaText.transform.FindChild("Text").GetComponent<Text>().text = string.Empty;
        }

        if (col.gameObject.CompareTag ("Water")) {
            vtdc.crouch = false;
            swim_lineRenderer.SetActive(false);
            StopCoroutine("SetSwimTo0");
            StopCoroutine("SetSwimTo1");
            StartCoroutine("SetSwimTo0");
        }
    }

    /// <summary>
    /// Sets the swim to1.
    /// </summary>
    /// <returns>The swim to1.</returns>
    IEnumerator SetSwimTo1() {
		// Starts from the animator's current value, so a ramp that was cut off partway continues
		// from where it stopped.
		swimAnimatorValue = animator.GetFloat ("Swim");
		// Rises 0.1 per step after each 0.01-second wait, about ten steps from 0; float steps can
		// overshoot 1, so the value is clamped below.
		while (swimAnimatorValue < 1f) {
			yield return new WaitForSeconds(0.01f);
			swimAnimatorValue += 0.1f;
			animator.SetFloat("Swim", swimAnimatorValue);
			// Set on every step, so entering water also cancels any walk-only limit, including the
			// one set while carrying a crate.
			vtdc.isWalkOnly = false;
		}
		if (swimAnimatorValue > 1f) {
			swimAnimatorValue = 1f;
			animator.SetFloat("Swim", swimAnimatorValue);
		}
	}

    /// <summary>
    /// Sets the swim to0.
    /// </summary>
    /// <returns>The swim to0.</returns>
	IEnumerator SetSwimTo0() {
		// The mirror of SetSwimTo1: it steps down by 0.1 toward 0 and clamps any undershoot, and
		// Melee1Start allows melee again once the value is back at 0.
		swimAnimatorValue = animator.GetFloat ("Swim");
		while (swimAnimatorValue > 0f) {
			yield return new WaitForSeconds(0.01f);
			swimAnimatorValue -= 0.1f;
			animator.SetFloat("Swim", swimAnimatorValue);
		}
		if (swimAnimatorValue < 0f) {
			swimAnimatorValue = 0f;
			animator.SetFloat("Swim", swimAnimatorValue);
		}
	}

    /// <summary>
    /// Dynamics the action button.
    /// </summary>
    public void DynamicActionButton ()
    {
        // Acts only when the zone allows picking up; the same button picks up a crate when nothing
        // is held and drops it while inDynamicAction is set.
        if (!inDynamicAction) {
            
            if (saz.interactionType == SpecialAttackZoneScript.InteractionType.allowPick) {
                CratePickDrop (true);
            }

        } else if (inDynamicAction) {
            
            if (saz.interactionType == SpecialAttackZoneScript.InteractionType.allowPick) {
                CratePickDrop (false);
            }

        }

    }

    /// <summary>
    /// Crates the pick drop.
    /// </summary>
    /// <param name="isPicked">If set to <c>true</c> is picked.</param>
    void CratePickDrop (bool isPicked)
    {
        if (isPicked) {
            
            // The crate becomes kinematic and its collider is disabled so it follows the player as
            // a child without physics pushing either of them.
            saz.currentTarget_Dynamic.GetComponent<Rigidbody>().isKinematic = true;
            saz.currentTarget_Dynamic.GetComponent<Collider>().enabled = false;
            
            saz.currentTarget_Dynamic.transform.parent = transform;
            // The crate is held 1.5 units up and 0.2 units forward in the player's local space,
            // tilted -12 degrees about X.
            saz.currentTarget_Dynamic.transform.localPosition = new Vector3(0, 1.5f, 0.2f);
            saz.currentTarget_Dynamic.transform.localRotation = Quaternion.Euler(-12f, 0, 0);
            
            inDynamicAction = true;
            animator.SetBool("InDynamicAction", true);
            animator.SetFloat("PickCrate", 1f);
            
            // The player is limited to walking while carrying.
            vtdc.isWalkOnly = true;
            
            
        } else {
            
            // Dropping uses saz.currentTarget_Dynamic again, so it must still refer to the carried
            // crate; unparenting leaves the crate at its current world position.
            saz.currentTarget_Dynamic.GetComponent<Rigidbody>().isKinematic = false;
            saz.currentTarget_Dynamic.GetComponent<Collider>().enabled = true;
            
            saz.currentTarget_Dynamic.transform.parent = null;
            
            inDynamicAction = false;
            animator.SetBool("InDynamicAction", false);
            animator.SetFloat("PickCrate", 0f);

            // Lifts the walking-only limit set when the crate was picked up.
            vtdc.isWalkOnly = false;

        }
    }

}
