/*
 * Declares a class whose Start and Update methods have empty bodies.
 */
using UnityEngine;
using UnityEngine.AI;

namespace SporeAI
{
    public class AgentMoveHandler
    {
        void Start()
        {

        }

        void Update()
        {
        }
    }
}
