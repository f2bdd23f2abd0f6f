// Replacement for Unity's Standard Assets (not the assets): the AI character
// control that sends its NavMeshAgent after its target, the third-person
// character the game destroys, and the camera's SmoothFollow.
using UnityEngine;
using UnityEngine.AI;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class AICharacterControl : MonoBehaviour
    {
        public Transform target;

        void Update()
        {
            if (target) GetComponent<NavMeshAgent>().SetDestination(target.position);
        }
    }

    public class ThirdPersonCharacter : MonoBehaviour { }
}

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;

        void LateUpdate()
        {
            if (target) transform.position = target.position;
        }
    }
}
