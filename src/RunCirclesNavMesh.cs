/*
 * Sends the NavMeshAgent round the waypoints in order, moving on to the next one once it is within
 * 0.5 units of the current one.
 */
using UnityEngine;
using UnityEngine.AI;

public class RunCirclesNavMesh : MonoBehaviour
{
    public Transform[] waypoints;
    int current;
    NavMeshAgent agent;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        agent.SetDestination(waypoints[current].position);
    }

    void Update()
    {
        if (!agent.pathPending && agent.remainingDistance < 0.5f)
        {
            // Wraps to the first waypoint: with 3 waypoints, index 2 goes to 0.
            current = (current + 1) % waypoints.Length;
            agent.SetDestination(waypoints[current].position);
        }
    }
}
