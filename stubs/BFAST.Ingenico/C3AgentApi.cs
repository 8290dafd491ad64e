// Stand-in for the payment-terminal agent's client library, not the real one: it plays one
// terminal in memory (keypad, display, tickets and batch) so that C3AgentIA runs without a device.
// Events are raised on the caller's thread before the call returns.
using System;
using System.Globalization;

namespace BFAST.Ingenico
{
    public class C3AgentApi
    {
        const string Ok = "0000", Aborted = "0001", NotOpen = "0002";

        string m_tpv;
        bool m_inTransaction, m_cancel;
        double m_amount, m_batch;
        int m_digits;

        public enum KeyCodes { VAL, ANN, COR, NUM_0, NUM_1, NUM_2, NUM_3, NUM_4, NUM_5, NUM_6, NUM_7, NUM_8, NUM_9 }

        public enum DisplayOptions { NoKeyAwaited, KeysAwaited }

        public enum PaymentStatus { Accepted, Aborted }

        public delegate void DelegateDisplay(string posDisplay, DisplayOptions displayOptions);
        public delegate void DelegatePaymentResult(PaymentStatus status, PaymentDetails details, string customerTicket, string merchantTicket);
        public delegate void DelegateCancelResult(PaymentStatus status, PaymentDetails details, string customerTicket, string merchantTicket);
        public delegate void DelegateInit(InitDetails details);
        public delegate void DelegateAutoTestResult(AutoTestDetails details);
        public delegate KeyCodes DelegateSecurity();
        public delegate KeyCodes DelegateSalesConfirmation();

        public event DelegateDisplay Display;
        public event DelegatePaymentResult PaymentResult;
        public event DelegateCancelResult CancelResult;
        public event DelegateInit InitResult;
        public event DelegateAutoTestResult AutoTestResult;
        public event DelegateSecurity Security;
        public event DelegateSalesConfirmation SalesConfirmation;

        public void Open(string tpvNumber)
        {
            m_tpv = tpvNumber;
        }

        public void Init()
        {
            string code = m_tpv == null ? NotOpen : Ok;
            InitResult?.Invoke(new InitDetails { Amount = code == Ok ? m_batch : 0, C3Error = code, ReponseCode = code, StrError = Error(code) });
            if (code == Ok)
                m_batch = 0;
        }

        public void AutoTest()
        {
            string code = m_tpv == null ? NotOpen : Ok;
            AutoTestResult?.Invoke(new AutoTestDetails { Amount = 0, C3Error = code, ReponseCode = code, StrError = Error(code) });
        }

        public void Payment(double amount)
        {
            Start(amount, false);
        }

        public void Cancel(double amount)
        {
            Start(amount, true);
        }

        public void SendKey(KeyCodes key)
        {
            if (!m_inTransaction)
                return;
            switch (key)
            {
                case KeyCodes.ANN:
                    End(Aborted);
                    break;
                case KeyCodes.VAL:
                    bool confirmed = (Security?.Invoke() ?? KeyCodes.ANN) == KeyCodes.VAL
                        && (SalesConfirmation?.Invoke() ?? KeyCodes.ANN) == KeyCodes.VAL;
                    End(confirmed ? Ok : Aborted);
                    break;
                case KeyCodes.COR:
                    m_digits = Math.Max(0, m_digits - 1);
                    Prompt();
                    break;
                default:
                    m_digits++;
                    Prompt();
                    break;
            }
        }

        void Start(double amount, bool cancel)
        {
            m_inTransaction = true;
            m_cancel = cancel;
            m_amount = amount;
            m_digits = 0;
            if (m_tpv == null)
                End(NotOpen);
            else
                Prompt();
        }

        void Prompt()
        {
            Display?.Invoke(string.Format(CultureInfo.InvariantCulture, "{0:0.00} EUR\nCODE: {1}", m_amount, new string('*', m_digits)), DisplayOptions.KeysAwaited);
        }

        void End(string code)
        {
            m_inTransaction = false;
            PaymentStatus status = code == Ok ? PaymentStatus.Accepted : PaymentStatus.Aborted;
            DateTime now = DateTime.Now;
            var details = new PaymentDetails
            {
                Amount = m_amount,
                C3Error = code,
                ReponseCode = code,
                CurrencyCode = "978",
                DateTrns = now.ToString("ddMMyy", CultureInfo.InvariantCulture),
                HeureTrns = now.ToString("HHmmss", CultureInfo.InvariantCulture),
                StrError = Error(code)
            };
            string customerTicket = "", merchantTicket = "";
            if (code == Ok)
            {
                m_batch += m_cancel ? -m_amount : m_amount;
                customerTicket = Ticket("CUSTOMER", now);
                merchantTicket = Ticket("MERCHANT", now);
            }
            Display?.Invoke(status.ToString(), DisplayOptions.NoKeyAwaited);
            if (m_cancel)
                CancelResult?.Invoke(status, details, customerTicket, merchantTicket);
            else
                PaymentResult?.Invoke(status, details, customerTicket, merchantTicket);
        }

        string Ticket(string copy, DateTime now)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} COPY\nTPV {1}\n{2:dd/MM/yy HH:mm:ss}\n{3} {4:0.00} EUR\n",
                copy, m_tpv, now, m_cancel ? "CREDIT" : "DEBIT", m_amount);
        }

        static string Error(string code)
        {
            return code == Ok ? "" : code == NotOpen ? "No terminal open" : "Transaction cancelled";
        }
    }
}
