/*
 * An empty MonoBehaviour, so attaching it adds no behaviour at all.
 */
using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    public class FireProjectileScript : MonoBehaviour
    {
    }
}
