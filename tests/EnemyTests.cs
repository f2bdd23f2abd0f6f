/*
 * Drives scene 1 with the host's move, wait and call command strings. The tests check chasing,
 * punching, gunfire, damage, death, rewards, a civilian's death and the road track pool through
 * health, animator parameters, positions and spawned objects.
 */
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Both properties are expressions, so each access looks the component up again.
    /// </summary>
    vTopDownController Player { get { return Game.Get<vTopDownController>("Player"); } }
    EnemyAI Gunner { get { return Game.Get<EnemyAI>("Enemy2"); } }

    static float Distance(string a, string b)
    {
        return Vector3.Distance(GameObject.Find(a).transform.position, GameObject.Find(b).transform.position);
    }

    [Fact]
    public void EnemiesChasePunchAndFireABurstOnceAlerted()
    {
        Game.Load(1);
        Game.Do("move Enemy1 -3 0 0", "move Enemy2 0 0 -12", "call Enemy1 AlertPartners");
        Assert.True(Gunner.playerDetected);
        // After 75 frames the melee enemy must be within 1.1 of the player and the gunner within
        // 8.1.
        Game.Do("wait 1.5");
        Assert.True(Distance("Enemy1", "Player") <= 1.1f);
        Assert.Equal(true, Game.Get<Animator>("Enemy1").parameters["FightStance"]);
        Assert.True(Distance("Enemy2", "Player") <= 8.1f);
        Assert.Equal(70, Player.currentHealth);

        // Each wait 0.04 is two frames, which gives the physics step time to see the contact start
        // and stop after each move. Health must fall by a further 10.
        Game.Do("call Enemy1 SetHittingTrue", "move Player 0 0 3", "wait 0.04", "move Player -1 0 0", "wait 0.04");
        Assert.Equal(60, Player.currentHealth);
    }

    [Fact]
    public void MeleeEnemyPunchesOnlyWhileThePlayerIsInReachAndItLives()
    {
        Game.Load(1);
        Animator animator = Game.Get<Animator>("Enemy1");
        // After 160 frames next to the player, Punch must be set.
        Game.Do("move Enemy1 -1 0 0", "wait 3.2");
        Assert.Equal(true, animator.parameters["Punch"]);

        animator.parameters.Clear();
        // With the player 20 units away there is no HitStick for 5 s, and Punch is set again
        // within 4 s more.
        Game.Do("move Player 0 0 20", "wait 5");
        Assert.False(animator.parameters.ContainsKey("HitStick"));
        Game.Do("wait 4");
        Assert.Equal(true, animator.parameters["Punch"]);

        animator.parameters.Clear();
        // After GetHit 100, neither Punch nor HitStick may be set for 4.9 s.
        Game.Do("call Enemy1 GetHit 100", "wait 4.9");
        Assert.False(animator.parameters.ContainsKey("Punch") || animator.parameters.ContainsKey("HitStick"));
    }

    [Fact]
    public void GunnerPatrolsFromItsFirstWaypoint()
    {
        Game.Load(1, "move Enemy2 6 0 16");
        // After 49 frames, Enemy2 must stand within 0.01 of (6, 0, 19.5).
        Game.Do("wait 0.98");
        Assert.True(Vector3.Distance(new Vector3(6, 0, 19.5f), GameObject.Find("Enemy2").transform.position) < 0.01f);
    }

    [Fact]
    public void GunnerFiresItsNextBurstOfThreeOnlyFiveSecondsAfterOne()
    {
        Game.Load(1);
        Game.Do("move Enemy2 0 0 -7", "call Enemy1 AlertPartners", "wait 0.2");
        Assert.Equal(70, Player.currentHealth);
        // Health must hold at 70 through 4.9 s and reach 40 by 5.3 s, so the second burst comes
        // only after the five-second gap.
        Game.Do("wait 4.7");
        Assert.Equal(70, Player.currentHealth);
        Game.Do("wait 0.4");
        Assert.Equal(40, Player.currentHealth);
    }

    [Fact]
    public void HitAndDeathOfAnEnemy()
    {
        Game.Load(1);
        Game.Do("call Enemy1 GetHit 50");
        // The first 50-point hit leaves 50 health and also alerts the gunner, whose target becomes
        // the player.
        Assert.Equal(50, Game.Get<HealthManager>("Enemy1").health);
        Assert.NotNull(GameObject.Find("Blood(Clone)"));
        Assert.True(Game.Get<AudioSource>("Enemy1").isPlaying);
        Assert.True(Gunner.playerDetected);
        Assert.Equal(GameObject.Find("Player").transform, Game.Get<AICharacterControl>("Enemy2").target);

        // The second hit kills. The enemy is untagged, counted in PeopleText as 1 / 2 and drops a
        // Reward, and its colliders and navigation are turned off.
        Game.Do("call Enemy1 GetHit 50");
        GameObject enemy = GameObject.Find("Enemy1");
        Assert.True(enemy.GetComponent<EnemyAI>().isDead);
        Assert.Equal("Untagged", enemy.tag);
        Assert.Equal("1 / 2", Game.Text("PeopleText"));
        Assert.NotNull(GameObject.Find("Reward(Clone)"));
        Assert.False(enemy.GetComponent<EnemyAI>().forearm.GetComponent<BoxCollider>().enabled);
        Assert.False(enemy.GetComponent<NavMeshAgent>().enabled || enemy.GetComponent<AICharacterControl>().enabled || enemy.GetComponent<CapsuleCollider>().enabled);
        Assert.True(enemy.GetComponent<Rigidbody>().isKinematic);
        Assert.False(enemy.transform.FindChild("radarSprite").gameObject.activeSelf);
        // The body must remain through 4.9 s and be gone by 5.1 s.
        Game.Do("wait 4.9");
        Assert.NotNull(GameObject.Find("Enemy1"));
        Game.Do("wait 0.2");
        Assert.Null(GameObject.Find("Enemy1"));
    }

    /// <summary>
    /// Only the row that kills the gunner first finds both the exit object and the barrier object
    /// active. Killing Enemy1 alone leaves both inactive.
    /// </summary>
    [Theory]
    [InlineData(false, false, false)]
    [InlineData(true, true, true)]
    public void KillsSpawnEnableAndDisableByTheirRules(bool gunnerFirst, bool exitEnabled, bool barrierActive)
    {
        Game.Load(1);
        EnemyAI melee = Game.Get<EnemyAI>("Enemy1");
        if (gunnerFirst) Game.Do("call Enemy2 CallGetHitFromAnimator");
        Game.Do("call Enemy1 CallGetHitFromAnimator");
        Assert.NotNull(GameObject.Find("Reward(Clone)"));
        Assert.Equal(exitEnabled, melee.enableObject[0].activeSelf);
        Assert.Equal(barrierActive, melee.disableobject[0].activeSelf);
    }

    [Fact]
    public void PartnersAreAlertedOnlyOnce()
    {
        Game.Load(1);
        Game.Do("call Enemy1 GetHit 10");
        Assert.True(Gunner.playerDetected);
        // Clearing the flag shows whether a second hit alerts the gunner again, which it must not.
        Gunner.playerDetected = false;
        Game.Do("call Enemy1 GetHit 10");
        Assert.False(Gunner.playerDetected);
    }

    [Fact]
    public void PlayerCarKillsAnEnemyAndClickingTurnsThePlayerToIt()
    {
        Game.Load(1);
        Game.Do("call Enemy2 OnMouseDown");
        Transform player = GameObject.Find("Player").transform;
        Vector3 to = GameObject.Find("Enemy2").transform.position - player.position;
        // The dot product of unit vectors above 0.999 puts the player's forward within about 2.6
        // degrees of the enemy.
        Assert.True(Vector3.Dot(player.forward, to * (1 / to.magnitude)) > 0.999f);

        // Enemy2 is placed half a unit from PlayerCar, and two frames let the overlap be detected.
        Game.Do("move PlayerCar 20 0 20", "move Enemy2 20 0 20.5", "wait 0.04");
        Assert.True(Gunner.isDead);
    }

    [Fact]
    public void CivilianHitByThePlayerLosesHealthAndDies()
    {
        Game.Load(1);
        NPCScript npc = Game.Get<NPCScript>("NPC");
        // Each WeaponFire from this spot costs the civilian 50 health. The second one kills it and
        // sets Dead.
        Game.Do("move Player 3 0 -6", "call Player WeaponFire");
        Assert.Equal(50, npc.GetComponent<HealthManager>().health);
        Assert.False(npc.isDead);
        Game.Do("call Player WeaponFire");
        Assert.True(npc.isDead);
        Assert.Equal(true, npc.animator.parameters["Dead"]);
    }

    [Fact]
    public void RoadTracksComeBackRoundThroughThePool()
    {
        Game.Load(1);
        Transform first = GameObject.Find("Track1").transform, last = GameObject.Find("Track3").transform;
        // After 3.3 s Track3 is past z 95. After another 0.2 s it is active again near the start,
        // while Track1 is past 33.
        Game.Do("wait 3.3");
        Assert.True(last.localPosition.z > 95);
        Game.Do("wait 0.2");
        Assert.True(last.gameObject.activeSelf);
        Assert.True(last.localPosition.z < 5);
        Assert.True(first.localPosition.z > 33);
    }
}
