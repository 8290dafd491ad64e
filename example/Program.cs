// Example host: a till's part only. It runs the library's jobs from commands typed one a line.
using System;
using System.Globalization;
using Key = C3AgentIA.C3AgentIA.KeyCodesIA;

// Each of the seven events is wired to Print under its own name before the loop reads any command,
// so results raised during a command are printed.
var agent = new C3AgentIA.C3AgentIA();
agent.Display += (s, e) => Print("Display", e);
agent.PaymentResult += (s, e) => Print("PaymentResult", e);
agent.CancelResult += (s, e) => Print("CancelResult", e);
agent.InitResult += (s, e) => Print("InitResult", e);
agent.AutoTestResult += (s, e) => Print("AutoTestResult", e);
agent.SecurityAsked += (s, e) => Print("SecurityAsked", e);
agent.SalesConfirmationAsked += (s, e) => Print("SalesConfirmationAsked", e);

string line;
// ReadLine gives null at the end of input, which ends the loop.
while ((line = Console.ReadLine()) != null)
{
    // Split drops empty entries, so "pay  12" still yields two words; when Run returns false, the
    // usage line is printed.
    if (!Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
        Console.WriteLine("commands: open <tpv> | init | autotest | pay <amount> | cancel <amount> | key <KeyCodesIA name or number>");
}

bool Run(string[] words)
{
    string command = words.Length > 0 ? words[0] : "";
    // There is an argument only when exactly two words were typed, so "pay 1 2" gets null and
    // falls through to the usage line.
    string arg = words.Length == 2 ? words[1] : null;
    double amount = 0;
    Key key = Key.ANN;
    // The invariant culture fixes the decimal separator as a dot: "12.5" parses, while "12,5"
    // fails because NumberStyles.Float allows no thousands separator.
    bool isAmount = arg != null && double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out amount);
    // Enum.TryParse accepts a case-sensitive member name or any integer, so "42" parses even
    // though no member has that value.
    bool isKey = arg != null && Enum.TryParse(arg, out key);

    // Open needs an argument; init and autotest are accepted only with none.
    if (command == "open" && arg != null) agent.Open(arg);
    else if (command == "init" && words.Length == 1) agent.Init();
    else if (command == "autotest" && words.Length == 1) agent.AutoTest();
    else if (command == "pay" && isAmount) agent.Payment(amount);
    else if (command == "cancel" && isAmount) agent.Cancel(amount);
    else if (command == "key" && isKey) agent.SendKey(key);
    else return false;
    return true;
}

static void Print(string name, object args)
{
    Console.WriteLine(name);
    // Reflection lists every public property with its value; null args print only the event name.
    if (args != null)
        foreach (var property in args.GetType().GetProperties())
            Console.WriteLine("  " + property.Name + ": " + property.GetValue(args));
}
