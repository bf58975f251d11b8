namespace Bt878.Example
{
    using System;
    using System.Globalization;
    using System.Runtime.InteropServices;

    // Fills the decoder request that a caller sends to the driver's custom property set and
    // prints it byte for byte. The driver is a device not present here.
    public static class Program
    {
        public static int Main(string[] args)
        {
            bool write = args.Length > 1 && args[1] == "write";
            if (args.Length < (write ? 4 : 3) || !(write || args[1] == "read"))
            {
                Console.Error.WriteLine("usage: <property-set-guid> read <address> | <property-set-guid> write <address> <value> (hex)");
                return 1;
            }

            var request = new KSPROPERTY_CUSTOMBT848_DECODER_S
            {
                Property = new KSPROPERTY
                {
                    Set = Guid.Parse(args[0]),
                    Id = (int)KSPROPERTY_CUSTOMBT848_PROPS.KSPROPERTY_CUSTOMBT848_DECODER,
                    Flags = write ? 2 : 1
                },
                dwOperation = (int)(write ? BT848_CUSTPROP.BT848_CUSTPROP_DECODER_WRITE : BT848_CUSTPROP.BT848_CUSTPROP_DECODER_READ),
                dwAddress = int.Parse(args[2], NumberStyles.HexNumber),
                dwValue = write ? int.Parse(args[3], NumberStyles.HexNumber) : 0
            };

            var bytes = new byte[Marshal.SizeOf<KSPROPERTY_CUSTOMBT848_DECODER_S>()];
            IntPtr p = Marshal.AllocHGlobal(bytes.Length);
            try
            {
                Marshal.StructureToPtr(request, p, false);
                Marshal.Copy(p, bytes, 0, bytes.Length);
                Console.WriteLine("request ({0} bytes): {1}", bytes.Length, BitConverter.ToString(bytes).Replace("-", " "));

                // A get's answer comes back as bytes like these: read them into a new struct.
                var answer = Marshal.PtrToStructure<KSPROPERTY_CUSTOMBT848_DECODER_S>(p);
                Console.WriteLine("operation {0}, address 0x{1:X2}, value 0x{2:X2}",
                    (BT848_CUSTPROP)answer.dwOperation, answer.dwAddress, answer.dwValue);
            }
            finally { Marshal.FreeHGlobal(p); }
            return 0;
        }
    }
}
