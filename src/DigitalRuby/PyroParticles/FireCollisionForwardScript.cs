using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    /// <summary>
    /// Passes each collision its object receives to the assigned ICollisionHandler, together with
    /// its own game object.
    /// </summary>
    public class FireCollisionForwardScript : MonoBehaviour
    {
        public ICollisionHandler CollisionHandler;

        public void OnCollisionEnter(Collision col)
        {
            CollisionHandler.HandleCollision(gameObject, col);
        }
    }
}
