/*
 * Carries a payment or cancel outcome flattened from the wrapped result, including both ticket
 * texts.
 */
using System;

namespace C3AgentIA.Events
{
    public class PaymentResultEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the ToString text of the wrapped status enum, not the enum itself.
        /// </summary>
        public string Status { get; set; }
        public string StrError { get; set; }
        public double Amount { get; set; }
        public string CurrencyCode { get; set; }
        public string ReponseCode { get; set; }
        public string C3Error { get; set; }
        public string DateTrns { get; set; }
        public string HeureTrns { get; set; }
        public string CustomerTicket { get; set; }
        public string MerchantTicket { get; set; }
    }
}
