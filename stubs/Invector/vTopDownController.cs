// Replacement for the Invector character-controller asset (not the asset): the
// character's health, the motor's timeScale and the top-down controller's flags
// and animation calls that the game makes. It moves no one: the host's `move` does.
using UnityEngine;

namespace Invector
{
    public class vCharacter : MonoBehaviour
    {
        public float currentHealth = 100;
        public float maxHealth = 100;
    }

    public class vThirdPersonMotor : vCharacter
    {
        public float timeScale = 1;
    }
}

namespace Invector.CharacterController
{
    /// <summary>Each ...Start plays its animator state, each ...End goes back to "Free Movement".</summary>
    public class vTopDownController : vThirdPersonMotor
    {
        public bool lockMovement, crouch, isWalkOnly, isSprinting;
        public bool receiveLeftStickInput = true;

        void Play(string state) { GetComponent<Animator>().Play(state); }

        public void WalkRun() { isSprinting = !isSprinting; }
        public void PauseGame(int timeScale) { Time.timeScale = timeScale; }
        public void SetFiringStart() { }
        public void SetFiringStop() { }
        public void ThrowBladesAnimationStart() { Play("ThrowBlades"); }
        public void ThrowBladesAnimationEnd() { Play("Free Movement"); }
        public void SetDanceStart() { Play("Dance"); }
        public void SetDanceEnd() { Play("Free Movement"); }
        public void SetKnockoutStart() { Play("KnockOut"); }
        public void SetKnockoutEnd() { Play("Free Movement"); }
        public void SetCounterKnockoutStart() { Play("CounterKnockOut"); }
        public void SetCounterKnockoutEnd() { Play("Free Movement"); }
        public void SetCounterKnockout2Start() { Play("CounterKnockOut2"); }
        public void SetCounterKnockout2End() { Play("Free Movement"); }
        public void SetMelee1Start() { Play("SwordAttackA"); }
        public void SetMelee1End() { Play("Free Movement"); }
        public void SetMelee2Start() { Play("SwordAttackB"); }
        public void SetMelee2End() { Play("Free Movement"); }
        public void SetMelee3Start() { Play("SwordAttackC"); }
        public void SetMelee3End() { Play("Free Movement"); }
    }
}
