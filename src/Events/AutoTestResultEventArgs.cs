/*
 * Carries the amount, error and response fields copied from an auto-test result.
 */
using System;

namespace C3AgentIA.Events
{
    public class AutoTestResultEventArgs : EventArgs
    {
        public string StrError { get; set; }

        public double Amount { get; set; }

        public string ReponseCode { get; set; }

        public string C3Error { get; set; }
    }
}
