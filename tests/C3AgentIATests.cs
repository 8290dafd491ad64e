/*
 * xUnit tests drive the agent against terminal "1234" through payments, cancels, key presses, init
 * and autotest. They record every Display event in order and keep the latest PaymentResult and
 * CancelResult. xUnit builds a new instance for each test, so the constructor's handlers and its
 * Open call run before every test and no state carries over.
 */
using System.Collections.Generic;
using C3AgentIA.Events;
using Xunit;
using Agent = C3AgentIA.C3AgentIA;
using Key = C3AgentIA.C3AgentIA.KeyCodesIA;

namespace C3AgentIATests
{
    public class C3AgentIATests
    {
        readonly Agent agent = new Agent();
        readonly List<DisplayEventArgs> displays = new List<DisplayEventArgs>();
        /// <summary>
        /// Both stay null until their event fires, which lets a test assert that the other result
        /// event never came.
        /// </summary>
        PaymentResultEventArgs payment, cancel;

        public C3AgentIATests()
        {
            agent.Display += (s, e) => displays.Add(e);
            agent.PaymentResult += (s, e) => payment = e;
            agent.CancelResult += (s, e) => cancel = e;
            agent.Open("1234");
        }

        /// <summary>
        /// Starts the payment, then sends each key in the given order.
        /// </summary>
        void Pay(double amount, params Key[] keys)
        {
            agent.Payment(amount);
            foreach (Key key in keys)
                agent.SendKey(key);
        }

        [Fact]
        public void PaymentAcceptedAfterCodeAndVal()
        {
            var asked = new List<string>();
            agent.SecurityAsked += (s, e) => asked.Add("security");
            agent.SalesConfirmationAsked += (s, e) => asked.Add("confirmation");

            Pay(12.5, Key.NUMERIC_1, Key.NUMERIC_2, Key.VAL);

            // Expected sequence: index 0 is the prompt with no digits, 1 and 2 follow each digit
            // ("**" after two), and 3 is the outcome.
            Assert.Equal("KeysAwaited", displays[0].DisplayOptions);
            Assert.Equal("12.50 EUR\nCODE: **", displays[2].PosDisplay);
            Assert.Equal("NoKeyAwaited", displays[3].DisplayOptions);
            // The security question is expected before the sales confirmation, each asked once.
            Assert.Equal(new[] { "security", "confirmation" }, asked);
            Assert.Equal("Accepted", payment.Status);
            Assert.Equal(12.5, payment.Amount);
            Assert.Equal("0000", payment.C3Error);
            Assert.Equal("0000", payment.ReponseCode);
            Assert.Equal("978", payment.CurrencyCode);
            Assert.Matches(@"^\d{6}$", payment.DateTrns);
            Assert.Matches(@"^\d{6}$", payment.HeureTrns);
            Assert.StartsWith("CUSTOMER COPY\nTPV 1234", payment.CustomerTicket);
            Assert.StartsWith("MERCHANT COPY\nTPV 1234", payment.MerchantTicket);
            Assert.Contains("DEBIT 12.50 EUR", payment.CustomerTicket);
            Assert.Null(cancel);
        }

        [Fact]
        public void CancelReachesCancelResultOnly()
        {
            agent.Cancel(2);
            agent.SendKey(Key.VAL);

            Assert.Null(payment);
            Assert.Equal("Accepted", cancel.Status);
            Assert.Contains("CREDIT 2.00 EUR", cancel.MerchantTicket);
        }

        [Fact]
        public void InitSendsTheBatchThenStartsAgain()
        {
            var amounts = new List<double>();
            // The code is checked inside the handler, so a failing Init fails the test at the
            // event itself.
            agent.InitResult += (s, e) => { Assert.Equal("0000", e.C3Error); amounts.Add(e.Amount); };
            Pay(10, Key.VAL);
            agent.Cancel(4);
            agent.SendKey(Key.VAL);

            agent.Init();
            agent.Init();

            // 10 paid minus 4 cancelled gives 6 on the first Init; the second reports 0 because
            // the batch starts again after the first.
            Assert.Equal(new[] { 6.0, 0.0 }, amounts);
        }

        [Fact]
        public void AutoTest()
        {
            AutoTestResultEventArgs result = null;
            agent.AutoTestResult += (s, e) => result = e;

            agent.AutoTest();

            Assert.Equal("0000", result.C3Error);
            // AutoTest is expected to report an amount of 0.
            Assert.Equal(0, result.Amount);
        }

        [Fact]
        public void SendKeys()
        {
            // 5 and 9 add two stars and COR removes one, so the fourth display shows a single
            // star.
            Pay(1, Key.NUMERIC_5, Key.NUMERIC_9, Key.COR);
            Assert.Equal("1.00 EUR\nCODE: *", displays[3].PosDisplay);

            agent.SendKey(Key.ANN);
            Assert.Equal("Aborted", payment.Status);
            Assert.Equal(1, payment.Amount);
            // An aborted sale is expected to carry empty tickets, keeping its amount of 1.
            Assert.Equal("", payment.CustomerTicket);

            // Reset so the next assertion reads only the new sale's result.
            payment = null;
            // 42 names no member of the key enum; the sale is expected to end Aborted without VAL
            // or ANN being sent.
            Pay(3, (Key)42);
            Assert.Equal("Aborted", payment.Status);
        }

        [Fact]
        public void SaleConfirmedWithNoHandlerOnTheQuestions()
        {
            // No SecurityAsked or SalesConfirmationAsked handler is attached here, yet VAL alone
            // is expected to accept the sale.
            Pay(5, Key.VAL);

            Assert.Equal("Accepted", payment.Status);
        }
    }
}
