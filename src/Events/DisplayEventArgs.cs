/*
 * Carries the display text and its options, which are already converted to a string.
 */
using System;

namespace C3AgentIA.Events
{
    public class DisplayEventArgs : EventArgs
    {
        public string PosDisplay { get; set; }

        public string DisplayOptions { get; set; }
    }
}
