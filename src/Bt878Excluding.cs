namespace Bt878
{

    using System;
    using System.Runtime.InteropServices;

    // Includes a set of propertries we need in the the bt878.dl
    // This code was converted from the Bt878 COM files and uses
    // the Directshow.NET libraries from http://directshownet.sourceforge.net/

    // These enums are value-types which define the properties that are supported by
    // our driver. The following code should be compatible with c# in order
    // to set and retrieve the values.


    #region Enumeration to set and retrieve GUIDS

    public enum BT848_CUSTPROP
    {
        // BT848 GPIO settings
        //
        // Set output enable bit (0..23).
        BT848_CUSTPROP_GPIO_SETGPOEBIT = 0x1,

        // Set GPIO output enable register.
        BT848_CUSTPROP_GPIO_SETGPOE = 0x2,

        // Set GPIO data register.
        BT848_CUSTPROP_GPIO_SETGPDATA = 0x3,

        // Set GPIO data register bits (24 bits)
        BT848_CUSTPROP_GPIO_SETGPDATABITS = 0x4,

        // Get output enable bit value (0..23)
        BT848_CUSTPROP_GPIO_GETGPOEBIT = 0x10000001,

        // Get current GPIO output enable register value.
        BT848_CUSTPROP_GPIO_GETGPOE = 0x10000002,

        // Get current GPIO data register vale.
        BT848_CUSTPROP_GPIO_GETGPDATA = 0x10000003,

        // Get current GPIO data register bits (24 bits)
        BT848_CUSTPROP_GPIO_GETGPDATABITS = 0x10000004,

        // I2C bus settings
        //
        // Set I2C bus frequency. Parameter value contains the requested frequency, in percents
        //of the main frequency, which is acquired from VRC. Though it is not supposed to change,
        //so the request can fail, the requested value is going to be stored inside the driver.
        BT848_CUSTPROP_I2C_SETFREQ = 0x11000001,

        // Get current I2C bus frequency vale in percents of the main frequency, which is acquired from VRC.
        BT848_CUSTPROP_I2C_GETFREQ = 0x11000002,

        // Do I2C write/read transaction. Usages: Addtxlength byes from pTxBytes are sent to bus,
        //wait for a REPEATED START, wait for AddR bit of Rx address and read value. In two-byte operations
        //such value is useless, because it does not send subaddress before reading. (0 as txlength and AddRdlength)
        //In one-byte addressing mode AddTxLength = 1, AddRdLength = 0, txlength = 0, rxlength != 0 - read (STOP is sent after Rx address),
        //txlength != 0 , rxlength == 0 - write (STOP sent after last value) Such tricks as reading 10bit
        //addresses are not directly supported, but are not prohibited. There are some other rules:
        //AddTxLength and AddRdLength should not be more than 3 - unusual I2C protocol.
        //rxlength should not be more than 127 - Bt878 restrictions. If you need to read a longer sequences - it can
        //be divided between several transactions.
        BT848_CUSTPROP_I2C_WR = 0x11000003,

        /// <summary>
        /// This falls in the I2C block (0x11......) like the other bus requests.
        /// </summary>
        BT848_CUSTPROP_I2C_GETLASTERROR = 0x11000004,

        BT848_CUSTPROP_I2C_W3 = 0x11000005,
        BT848_CUSTPROP_I2C_R3 = 0x11000006,

        //
        // Other
        
        BT848_CUSTPROP_DECODER_READ = 0x31000001,
        /// <summary>
        /// The decoder operations use their own 0x31...... block, separate from GPIO and I2C.
        /// </summary>
        BT848_CUSTPROP_DECODER_WRITE = 0x31000002
    }

    /// <summary>
    /// These are the property ids within the custom set. The BT848_CUSTPROP values travel as the
    /// operation inside each request.
    /// </summary>
    public enum KSPROPERTY_CUSTOMBT848_PROPS
    {
        KSPROPERTY_CUSTOMBT848_GPIO = 0x1,
        KSPROPERTY_CUSTOMBT848_I2C = 0x2,
        KSPROPERTY_CUSTOMBT848_DECODER = 0x3
    }
    #endregion

    #region Media Propertyset structs needed by Bt878

    /// <summary>
    /// Sequential layout keeps the fields in declared order, matching the kernel streaming property
    /// header: a 16-byte Guid, then two 4-byte values, 24 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct KSPROPERTY
    {
        /// <summary>
        /// This is the property set Guid the driver registered. The Id below picks one of the
        /// KSPROPERTY_CUSTOMBT848_PROPS values inside it.
        /// </summary>
        public Guid Set;
        public int Id;
        /// <summary>
        /// These are kernel streaming request flags, which mark the request as a get or a set.
        /// </summary>
        public int Flags;
    }
   
    /// <summary>
    /// Field order and sizes must match the driver's decoder request, since it is marshaled byte
    /// for byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct KSPROPERTY_CUSTOMBT848_DECODER_S
    {
        /// <summary>
        /// The driver reads the header first, so it must stay the first field. With a 24-byte
        /// header and three 4-byte ints the struct is 36 bytes.
        /// </summary>
        public KSPROPERTY Property;
        /// <summary>
        /// This holds one of the BT848_CUSTPROP_DECODER_* values.
        /// </summary>
        public int dwOperation;		// Operation
        public int dwAddress;			// Slave Address
        public int dwValue;			// Decoder Value
    }
    #endregion
}
