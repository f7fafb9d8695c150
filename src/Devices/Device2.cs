namespace Devices
{
    /// <summary>
    /// Reads a serial of the form "V3-…-XXXXXXXX-YYYYYYYY": its version tag and its machine part
    /// (the 8 characters before the last group, the part the activation screens mask).
    /// </summary>
    public class Device2
    {
        private string serial;

        /// <summary>The version tag: "V3" for a current serial, "" for any other text.</summary>
        public string V3;

        public Device2(string serial)
        {
            this.serial = serial ?? "";
            string[] parts = this.serial.Split('-');
            V3 = "";
            if (parts.Length >= 3 && parts[parts.Length - 1].Length == 8 && parts[parts.Length - 2].Length == 8)
            {
                V3 = parts[0].ToUpper();
            }
        }

        public string GetMachinePart()
        {
            if (serial.Length < 20)
            {
                return "";
            }
            return serial.Substring(serial.Length - 17, 8);
        }
    }
}
