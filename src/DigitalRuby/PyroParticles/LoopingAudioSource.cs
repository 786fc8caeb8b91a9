/*
 * Keeps three volume multipliers and a target volume that is readable from outside; Update is
 * empty, so no value changes here.
 */
namespace DigitalRuby.PyroParticles
{
    public class LoopingAudioSource
    {
        private float startMultiplier;
        private float stopMultiplier;
        private float currentMultiplier;

        public float TargetVolume { get; private set; }

        public void Update()
        {
        }
    }
}
