// Stand-in for the pathfinding plug-in's AIDestinationSetter together with its agent: with no obstacles to
// route around, the agent moves straight toward its target each frame.
using UnityEngine;

namespace Pathfinding
{
    public class AIDestinationSetter : MonoBehaviour
    {
        public Transform target;
        /// <summary>The agent's speed in world units per second.</summary>
        public float maxSpeed = 1.5f;

        private void Update()
        {
            if (target) transform.position = Vector3.MoveTowards(transform.position, target.position, maxSpeed * Time.deltaTime);
        }
    }
}
