using System;
using Hashing;

namespace Registration
{
    /// <summary>
    /// This computer's machine code (8 characters), as shown to the user and as carried in a
    /// serial that is bound to one computer.
    /// </summary>
    public class Request
    {
        public string GetMachineCode()
        {
            string text = Environment.MachineName + "|" + Environment.ProcessorCount + "|" + Environment.OSVersion.Platform;
            return new HashHelper().ComputeHostHash(text, 0).Substring(0, 8).ToUpper();
        }

        /// <summary>The code as shown to the user, e.g. "1A2B-3C4D".</summary>
        public string FormatMachineCode(string code)
        {
            return code.Length == 8 ? code.Substring(0, 4) + "-" + code.Substring(4) : code;
        }

        /// <summary>The machine code carried in a serial's machine part.</summary>
        public string DecodeMachineCode(string part)
        {
            return part.ToUpper();
        }

        public bool IsSameMachine(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
