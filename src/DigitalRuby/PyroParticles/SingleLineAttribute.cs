/*
 * Defines an inspector attribute that takes a tooltip string in its constructor and exposes it
 * read-only.
 */
using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    public class SingleLineAttribute : PropertyAttribute
    {
        public SingleLineAttribute(string tooltip)
        {
            Tooltip = tooltip;
        }

        public string Tooltip { get; private set; }

    }
}
