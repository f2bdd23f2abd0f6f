/*
 * Drives the player's actions in scene 1: weapon switching, choosing and facing a fire target,
 * thrown blades and the slow motion they can trigger, the blade dance, knock-outs, the sword
 * combo, swimming, blocked areas and carrying a crate. Objects are placed with "move" commands,
 * and a short wait then lets frames run so that triggers and sight lists can update before the
 * checks.
 */
using Invector.CharacterController;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    PlayerScript Player { get { return Game.Get<PlayerScript>("Player"); } }
    vTopDownController Controller { get { return Game.Get<vTopDownController>("Player"); } }
    /// <summary>
    /// The name of the player's current animator state.
    /// </summary>
    string State { get { return Game.Get<Animator>("Player").state; } }

    /// <summary>True when the player faces the named object.</summary>
    static bool Faces(string name)
    {
        Transform player = GameObject.Find("Player").transform;
        Vector3 to = GameObject.Find(name).transform.position - player.position;
        // The offset is normalised by its reciprocal length; a dot above 0.999 means within about
        // 2.6 degrees, and at zero distance the product is NaN, so the result is false.
        return Vector3.Dot(player.forward, to * (1 / to.magnitude)) > 0.999f;
    }

    [Fact]
    public void GunAndNextWeaponSwitchButtonsAndMeshes()
    {
        Game.Load(1);
        // equipunequip toggles the gun: on, it shows the gun mesh and fire button and hides the
        // melee and crouch buttons; off, it reverses that.
        Game.Do("call GameManager equipunequip");
        Assert.True(Player.isGunEquipped);
        Assert.True(Player.GunMesh.activeSelf && Player.FireButton.activeSelf);
        Assert.False(Player.Attack_Button.activeSelf || Player.switchMelee.activeSelf || Player.CrouchButton.activeSelf);
        Game.Do("call GameManager equipunequip");
        Assert.False(Player.GunMesh.activeSelf || Player.FireButton.activeSelf);
        Assert.True(Player.Attack_Button.activeSelf && Player.switchMelee.activeSelf);

        // SelectNextWeapon alternates between the melee weapon with its buttons and the bare-hand
        // attack button.
        Game.Do("call Player SelectNextWeapon");
        Assert.True(Player.MeleeWeaponMesh.activeSelf && Player.MeleeButton1.activeSelf && Player.MeleeButton3.activeSelf);
        Assert.False(Player.Attack_Button.activeSelf);
        Game.Do("call Player SelectNextWeapon");
        Assert.False(Player.MeleeWeaponMesh.activeSelf || Player.MeleeButton1.activeSelf);
        Assert.True(Player.Attack_Button.activeSelf);
    }

    [Fact]
    public void FiringTurnsToTheEnemyInSightAndTheShotDamagesIt()
    {
        Game.Load(1);
        // StartFiring turns the player to Enemy2 in sight, and one WeaponFire takes its health
        // from 100 to 50.
        Game.Do("move Enemy2 3 0 5", "wait 0.04", "call GameManager StartFiring", "wait 0.04");
        Assert.True(Faces("Enemy2"));
        Game.Do("call Player WeaponFire");
        Assert.Equal(50, Game.Get<HealthManager>("Enemy2").health);
        Assert.True(Player.player_weapon.muzzleFlash.activeSelf);
    }

    [Fact]
    public void FiringTargetsTheNearestLivingEnemyAndDropsTheDead()
    {
        Game.Load(1);
        // Enemy1 at (-2, 0, 3) lies about 3.6 from the origin and Enemy2 at (3, 0, 5) about 5.8,
        // so Enemy1 is chosen first.
        Game.Do("move Enemy1 -2 0 3", "move Enemy2 3 0 5", "wait 0.04", "call GameManager StartFiring", "wait 0.04");
        Assert.Equal(GameObject.Find("Enemy1"), Player.currentFireTarget);
        // Once Enemy1 is dead it leaves the sight list and the target moves to Enemy2; after
        // Stopfiring the player no longer turns to follow Enemy1.
        Game.Do("call Enemy1 CallGetHitFromAnimator", "wait 0.04");
        Assert.Equal(GameObject.Find("Enemy2"), Player.currentFireTarget);
        Assert.DoesNotContain(GameObject.Find("Enemy1"), Player.enemiesInSight);
        Game.Do("call GameManager Stopfiring", "move Enemy1 -2 0 4", "wait 0.04");
        Assert.False(Faces("Enemy1"));
    }

    [Fact]
    public void BladeThrowHitsTheEnemyAndAFarWeakTargetTurnsOnSlowMotion()
    {
        Game.Load(1);
        // An enemy with 10 health, 11 away, is weak and far enough to start slow motion: the
        // slow-motion camera takes over and the controller runs at 0.3. The enemy is dead and the
        // blade gone by 1 s, control returns by 2.1 s, and normal speed and the player camera
        // return by 4.1 s.
        Game.Get<HealthManager>("Enemy1").health = 10;
        Game.Do("move Enemy1 0 0 11", "wait 0.04", "call GameManager BladeStart");
        Assert.True(Player.isAttacking);
        Assert.False(Controller.receiveLeftStickInput);
        Game.Do("call Player ThrowBladesFire");
        GameManager gm = Game.Get<GameManager>("GameManager");
        Assert.True(gm.slowmoCamera.GetComponentInChildren<Camera>().enabled);
        Assert.False(gm.player_Cam.activeSelf);
        Assert.Equal(0.3f, Controller.timeScale);

        Game.Do("wait 1");
        Assert.True(Game.Get<EnemyAI>("Enemy1").isDead);
        Assert.Null(GameObject.Find("Blade(Clone)"));
        Game.Do("wait 1.1");
        Assert.False(Player.isAttacking);
        Assert.True(Controller.receiveLeftStickInput);
        Game.Do("wait 2");
        Assert.False(gm.slowmoCamera.GetComponentInChildren<Camera>().enabled);
        Assert.True(gm.player_Cam.activeSelf);
        Assert.Equal(1, Controller.timeScale);
    }

    [Theory]
    [InlineData(8, false, 100, false)]
    [InlineData(11, true, 100, false)]
    [InlineData(11, false, 100, true)]
    public void SlowMotionOnlyForAFarTargetThatIsWeakOrUnaware(float distance, bool detected, int health, bool slowMotion)
    {
        // Rows: at 8 nothing slows; at 11 a detected enemy at full health does not slow; at 11 an
        // unaware one does, so slow motion needs distance and either weakness or an unaware
        // target.
        Game.Load(1);
        Game.Get<EnemyAI>("Enemy2").playerDetected = detected;
        Game.Get<HealthManager>("Enemy2").health = health;
        Game.Do("move Enemy2 0 0 " + distance, "wait 0.04", "call Player ThrowBladesFire");
        Assert.Equal(slowMotion, Player.player_weapon.slowmoa_active);
    }

    [Fact]
    public void BladeDanceThrowsThreeBladesASecondUntilItStops()
    {
        Game.Load(1);
        // The count starts at 5 and gains 90 per blade, three blades a second: 275 after 1.1 s and
        // 545 after 2.1 s, with nothing added after DanceStop.
        Game.Do("call GameManager DanceStart", "wait 1.1");
        Assert.Equal(5 + 3 * 90, Player.player_weapon.count);
        Assert.Equal("Dance", State);
        Game.Do("wait 1");
        Assert.Equal(5 + 6 * 90, Player.player_weapon.count);
        Game.Do("call Player DanceStop", "wait 2");
        Assert.Equal(5 + 6 * 90, Player.player_weapon.count);
        Assert.Equal("Free Movement", State);
        Assert.True(Controller.receiveLeftStickInput);
    }

    [Fact]
    public void KnockOutFromBehindAndTheMovementAfterIt()
    {
        Game.Load(1);
        // An enemy 3 ahead becomes the knock-out target; from behind, SpecialAttack plays the
        // knock-out, removes the enemy's AI control, pulls the player within 0.7 of it and locks
        // input until the animation ends, within 5 s.
        Game.Do("move Enemy1 0 0 3", "wait 0.04");
        Assert.Equal(GameObject.Find("Enemy1"), Player.saz.currentTarget);
        Game.Do("call GameManager SpecialAttack", "wait 0.04");
        Assert.Equal("GetKnockOutAnim1", Game.Get<Animator>("Enemy1").state);
        Assert.Null(Game.Get<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>("Enemy1"));
        Assert.True(Vector3.Distance(GameObject.Find("Player").transform.position, GameObject.Find("Enemy1").transform.position) < 0.7f);
        Assert.False(Controller.receiveLeftStickInput);
        Game.Do("wait 5");
        Assert.True(Controller.receiveLeftStickInput);
        Assert.Equal("Free Movement", State);
        Assert.Null(Player.saz.currentTarget);
    }

    [Fact]
    public void FromTheFrontTheKnockOutIsACounter()
    {
        Game.Load(1);
        // Turning Enemy1 round makes it face the player, so the same attack becomes the counter
        // knock-out, over within 3 s.
        GameObject.Find("Enemy1").transform.localEulerAngles = new Vector3(0, 180, 0);
        Game.Do("move Enemy1 0 0 3", "wait 0.04", "call GameManager SpecialAttack", "wait 0.04");
        Assert.Equal("GetCounterKnockOutAnim1", Game.Get<Animator>("Enemy1").state);
        Assert.Equal("CounterKnockOut", State);
        Game.Do("wait 3");
        Assert.True(Controller.receiveLeftStickInput);
        Assert.Null(Player.saz.currentTarget);
    }

    [Fact]
    public void SwordComboAndItsDamageWhileHitting()
    {
        Game.Load(1);
        Game.Do("call GameManager MelleEquipSword", "wait 0.04");
        Assert.Equal("SwordAttackA", State);
        // Melee1Start moves the combo on from A to B to C, while SpecialMeleeAttack during B
        // leaves it at B; within 4 s the player is back in free movement.
        Game.Do("call Player Melee1Start", "wait 0.04");
        Assert.Equal("SwordAttackB", State);
        Game.Do("call Player SpecialMeleeAttack", "wait 0.04");
        Assert.Equal("SwordAttackB", State);
        Game.Do("call Player Melee1Start", "wait 0.04");
        Assert.Equal("SwordAttackC", State);
        Game.Do("wait 4");
        Assert.Equal("Free Movement", State);
        Assert.False(Player.isAttacking);

        // Standing in reach does no damage until SetMeleeHittingTrue; the enemy is then moved out
        // and back in so that it enters the weapon's reach again and loses 50.
        Game.Do("call Player SelectNextWeapon", "move Enemy2 0.5 0 1.3", "wait 0.04");
        Assert.Equal(100, Game.Get<HealthManager>("Enemy2").health);
        Game.Do("call Player SetMeleeHittingTrue", "move Enemy2 4 0 4", "wait 0.04", "move Enemy2 0.5 0 1.3", "wait 0.04");
        Assert.Equal(50, Game.Get<HealthManager>("Enemy2").health);
    }

    [Fact]
    public void WaterRampsSwimAndABlockedAreaShowsItsName()
    {
        Game.Load(1);
        Animator animator = Game.Get<Animator>("Player");
        // In the water at x = -14 the Swim parameter reaches 1 within 0.3 s and the swim line
        // shows; back on land both reset.
        Game.Do("move Player -14 0 0", "wait 0.3");
        Assert.Equal(1, animator.GetFloat("Swim"));
        Assert.True(Player.swim_lineRenderer.activeSelf);
        Game.Do("move Player 0 0 0", "wait 0.3");
        Assert.Equal(0, animator.GetFloat("Swim"));
        Assert.False(Player.swim_lineRenderer.activeSelf);

        // The blocked area at (14, 0, -10) shows its name; leaving it removes the text object.
        Game.Do("move Player 14 0 -10", "wait 0.04");
        Assert.Equal("MilitaryBase", Game.Text("Text"));
        Game.Do("move Player 0 0 0", "wait 0.04");
        Assert.Null(GameObject.Find("BlockedAreaText"));
    }

    [Fact]
    public void CrateInTheZoneIsPickedUpAndDropped()
    {
        Game.Load(1);
        // In the crate zone the button picks the crate up and forces walking; carried, it sits 1.5
        // above and 0.2 toward +z of the player.
        Game.Do("move Player -6 0 -8", "wait 0.04", "call Player DynamicActionButton", "move Player -6 0 -12", "wait 0.04");
        Transform crate = GameObject.Find("Crate").transform;
        Assert.True(Player.inDynamicAction && Controller.isWalkOnly);
        Assert.Equal(new Vector3(-6, 1.5f, -11.8f), crate.position);
        // Dropping leaves the crate where it was carried with its collider on, and pressing again
        // outside the zone picks nothing up.
        Game.Do("call Player DynamicActionButton", "wait 0.04", "move Player 0 0 0", "wait 0.04");
        Assert.False(Player.inDynamicAction || Controller.isWalkOnly);
        Assert.Equal(new Vector3(-6, 1.5f, -11.8f), crate.position);
        Assert.True(crate.GetComponent<Collider>().enabled);
        Game.Do("call Player DynamicActionButton");
        Assert.False(Player.inDynamicAction);
    }
}
