/*
 * Wraps one C3AgentApi instance: public commands pass straight through to it, and its callbacks
 * come back as .NET events that carry the argument classes from C3AgentIA.Events. The constructor
 * wires all seven callbacks, so results reach these handlers from the first command on, whether
 * that is Open, Init, AutoTest, Payment or Cancel. Enum values from the wrapped API are turned
 * into strings, and keys are translated from the class's own KeyCodesIA enum, so no public member
 * exposes a wrapped type. Each event is raised only when it has subscribers.
 */
using System;

using BFAST.Ingenico;

using C3AgentIA.Events;

namespace C3AgentIA
{
	public class C3AgentIA
	{
		/// <summary>
		/// Created once in the constructor and never replaced. Every public command forwards to it,
		/// and every event starts from one of its callbacks.
		/// </summary>
		C3AgentApi m_refC3api;

		/// <summary>
		/// The handlers are attached right after the instance is created, before any command can be
		/// issued through this wrapper.
		/// </summary>
		public C3AgentIA()
		{
			m_refC3api = new C3AgentApi();

			m_refC3api.Display += new C3AgentApi.DelegateDisplay(m_refC3api_Display);
			m_refC3api.PaymentResult += new C3AgentApi.DelegatePaymentResult(m_refC3api_PaymentResult);
			m_refC3api.InitResult += new C3AgentApi.DelegateInit(m_refC3api_InitResult);
			m_refC3api.AutoTestResult += new C3AgentApi.DelegateAutoTestResult(m_refC3api_AutoTestResult);
			m_refC3api.CancelResult += new C3AgentApi.DelegateCancelResult(m_refC3api_CancelResult);
			m_refC3api.Security += new C3AgentApi.DelegateSecurity(m_refC3api_Security);
			m_refC3api.SalesConfirmation += new C3AgentApi.DelegateSalesConfirmation(m_refC3api_SalesConfirmation);
		}

		/// <summary>
		/// Subscribers run synchronously and finish before the key is returned. The answer is
		/// always VAL, whatever the subscribers do, and the event carries null args.
		/// </summary>
		C3AgentApi.KeyCodes m_refC3api_SalesConfirmation()
		{
			if (SalesConfirmationAsked != null)
				SalesConfirmationAsked(this, null);

			return C3AgentApi.KeyCodes.VAL;
		}

		/// <summary>
		/// Follows the same pattern as the sales confirmation: it notifies with null args, then
		/// always answers VAL.
		/// </summary>
		C3AgentApi.KeyCodes m_refC3api_Security()
		{
			if (SecurityAsked != null)
				SecurityAsked(this, null);

			return C3AgentApi.KeyCodes.VAL;
		}

		/// <summary>
		/// The options enum is passed on as its ToString text, so subscribers compare strings
		/// rather than enum values.
		/// </summary>
		void m_refC3api_Display(string posDisplay, C3AgentApi.DisplayOptions displayOptions)
		{
			if (Display != null)
				Display(this, new DisplayEventArgs() { PosDisplay = posDisplay, DisplayOptions = displayOptions.ToString() });
		}

		/// <summary>
		/// Flattens the status, both ticket strings and the detail fields into one
		/// PaymentResultEventArgs. The status enum becomes its ToString text.
		/// </summary>
		void m_refC3api_PaymentResult(C3AgentApi.PaymentStatus status, PaymentDetails details, string customerTicket, string merchantTicket)
		{
			if (PaymentResult != null)
				PaymentResult(this, new PaymentResultEventArgs() { 
					Status = status.ToString(), 
					CustomerTicket = customerTicket, 
					MerchantTicket = merchantTicket, 
					Amount = details.Amount, 
					C3Error = details.C3Error, 
					CurrencyCode = details.CurrencyCode, 
					DateTrns = details.DateTrns, 
					HeureTrns = details.HeureTrns, 
					ReponseCode = details.ReponseCode, 
					StrError = details.StrError
				});
		}

		/// <summary>
		/// Copies only the amount and the three error and response fields, because
		/// InitResultEventArgs has no status, currency, date or ticket fields.
		/// </summary>
		void m_refC3api_InitResult(InitDetails details)
		{
			if (InitResult != null)
				InitResult(this, new InitResultEventArgs()
				{
					Amount = details.Amount,
					C3Error = details.C3Error,
					ReponseCode = details.ReponseCode,
					StrError = details.StrError
				});
		}

		/// <summary>
		/// Copies the same four fields as the init result, this time into AutoTestResultEventArgs.
		/// </summary>
		void m_refC3api_AutoTestResult(AutoTestDetails details)
		{
			if (AutoTestResult != null)
				AutoTestResult(this, new AutoTestResultEventArgs()
				{
					Amount = details.Amount,
					C3Error = details.C3Error,
					ReponseCode = details.ReponseCode,
					StrError = details.StrError
				});
		}

		/// <summary>
		/// Builds the same PaymentResultEventArgs as a payment result. Only the event that is
		/// raised tells a cancel apart from a payment.
		/// </summary>
		void m_refC3api_CancelResult(C3AgentApi.PaymentStatus status, PaymentDetails details, string customerTicket, string merchantTicket)
		{

			if (CancelResult != null)
				CancelResult(this, new PaymentResultEventArgs()
				{
					Status = status.ToString(),
					CustomerTicket = customerTicket,
					MerchantTicket = merchantTicket,
					Amount = details.Amount,
					C3Error = details.C3Error,
					CurrencyCode = details.CurrencyCode,
					DateTrns = details.DateTrns,
					HeureTrns = details.HeureTrns,
					ReponseCode = details.ReponseCode,
					StrError = details.StrError
				});

		}

		/// <summary>
		/// Commands return nothing. Their outcomes arrive only through the events declared below.
		/// </summary>
		public void Open(string tpvNumber)
		{
			m_refC3api.Open(tpvNumber);
		}

		public void AutoTest()
		{
			m_refC3api.AutoTest();
		}

		public void Init()
		{
			m_refC3api.Init();
		}


		public void Payment(double amount)
		{
			m_refC3api.Payment(amount);
		}

		public void Cancel(double amount)
		{
			m_refC3api.Cancel(amount);
		}

		/// <summary>
		/// Maps each KeyCodesIA value one-to-one to the wrapped key code, so digit n maps to NUM_n.
		/// </summary>
		public void SendKey(KeyCodesIA keycode)
		{
			// This default applies only to a value outside the enum, since every declared member
			// has its own case. For example, (KeyCodesIA)99 is sent as ANN.
			C3AgentApi.KeyCodes ingenicoKeycode = C3AgentApi.KeyCodes.ANN;
			switch (keycode)
			{
				case KeyCodesIA.VAL: ingenicoKeycode = C3AgentApi.KeyCodes.VAL; break;
				case KeyCodesIA.ANN: ingenicoKeycode = C3AgentApi.KeyCodes.ANN; break;
				case KeyCodesIA.COR: ingenicoKeycode = C3AgentApi.KeyCodes.COR; break;
				case KeyCodesIA.NUMERIC_0: ingenicoKeycode = C3AgentApi.KeyCodes.NUM_0; break;
				case KeyCodesIA.NUMERIC_1: ingenicoKeycode = C3AgentApi.KeyCodes.NUM_1; break;
				case KeyCodesIA.NUMERIC_2: ingenicoKeycode = C3AgentApi.KeyCodes.NUM_2; break;
				case KeyCodesIA.NUMERIC_3: ingenicoKeycode = C3AgentApi.KeyCodes.NUM_3; break;
				case KeyCodesIA.NUMERIC_4: ingenicoKeycode = C3AgentApi.KeyCodes.NUM_4; break;
				case KeyCodesIA.NUMERIC_5: ingenicoKeycode = C3AgentApi.KeyCodes.NUM_5; break;
				case KeyCodesIA.NUMERIC_6: ingenicoKeycode = C3AgentApi.KeyCodes.NUM_6; break;
				case KeyCodesIA.NUMERIC_7: ingenicoKeycode = C3AgentApi.KeyCodes.NUM_7; break;
				case KeyCodesIA.NUMERIC_8: ingenicoKeycode = C3AgentApi.KeyCodes.NUM_8; break;
				case KeyCodesIA.NUMERIC_9: ingenicoKeycode = C3AgentApi.KeyCodes.NUM_9; break;
			}
			m_refC3api.SendKey(ingenicoKeycode);
		}

		public event DisplayEventHandler Display;


		public delegate void DisplayEventHandler(object sender, DisplayEventArgs args);

		public event PaymentResultEventHandler PaymentResult;
		public delegate void PaymentResultEventHandler(object sender, PaymentResultEventArgs args);

		/// <summary>
		/// Raised for cancel results and reuses the payment delegate and argument type.
		/// </summary>
		public event PaymentResultEventHandler CancelResult;

		public event InitResultEventHandler InitResult;
		public delegate void InitResultEventHandler(object sender, InitResultEventArgs args);

		public event AutoTestResultEventHandler AutoTestResult;
		public delegate void AutoTestResultEventHandler(object sender, AutoTestResultEventArgs args);

		/// <summary>
		/// Has thirteen members, three command keys and ten digits, and SendKey translates each one
		/// before sending.
		/// </summary>
		public enum KeyCodesIA
		{
			VAL,
			ANN,
			COR,
			NUMERIC_0,
			NUMERIC_1,
			NUMERIC_2,
			NUMERIC_3,
			NUMERIC_4,
			NUMERIC_5,
			NUMERIC_6,
			NUMERIC_7,
			NUMERIC_8,
			NUMERIC_9
		}

		/// <summary>
		/// Both events are raised with null event data from callbacks that always answer VAL.
		/// </summary>
		public event EventHandler SecurityAsked;

		public event EventHandler SalesConfirmationAsked;

	}
}
