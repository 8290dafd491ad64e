// Stand-in for the payment-terminal agent's client library: the result details that C3AgentIA reads.

namespace BFAST.Ingenico
{
    public class PaymentDetails
    {
        public double Amount { get; set; }
        public string C3Error { get; set; }
        public string CurrencyCode { get; set; }
        public string DateTrns { get; set; }
        public string HeureTrns { get; set; }
        public string ReponseCode { get; set; }
        public string StrError { get; set; }
    }

    public class InitDetails
    {
        public double Amount { get; set; }
        public string C3Error { get; set; }
        public string ReponseCode { get; set; }
        public string StrError { get; set; }
    }

    public class AutoTestDetails
    {
        public double Amount { get; set; }
        public string C3Error { get; set; }
        public string ReponseCode { get; set; }
        public string StrError { get; set; }
    }
}
