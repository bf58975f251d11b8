/*
 * Tests that the driver's property structs marshal to the byte layout the driver reads, and that
 * the operation codes and property ids keep their numbering. ToBytes turns any struct into its
 * marshalled bytes. The layout tests check those bytes at fixed offsets, and the decoder test also
 * copies them back into unmanaged memory and reads a struct out again.
 */
namespace Bt878.Tests
{
    using System;
    using System.Runtime.InteropServices;
    using Xunit;

    public class PropertyTests
    {
        static readonly Guid Set = new Guid("0a1b2c3d-4e5f-4061-8293-a4b5c6d7e8f9");

        /// <summary>
        /// Marshals the struct into newly allocated unmanaged memory and copies it out, so the
        /// result is the layout a native caller would see; the finally frees the block even when
        /// marshalling throws.
        /// </summary>
        static byte[] ToBytes<T>(T value) where T : struct
        {
            var bytes = new byte[Marshal.SizeOf<T>()];
            IntPtr p = Marshal.AllocHGlobal(bytes.Length);
            try
            {
                Marshal.StructureToPtr(value, p, false);
                Marshal.Copy(p, bytes, 0, bytes.Length);
            }
            finally { Marshal.FreeHGlobal(p); }
            return bytes;
        }

        [Fact]
        public void PropertyHeaderMarshalsToGuidIdAndFlags()
        {
            var header = new KSPROPERTY { Set = Set, Id = (int)KSPROPERTY_CUSTOMBT848_PROPS.KSPROPERTY_CUSTOMBT848_GPIO, Flags = 1 };
            byte[] bytes = ToBytes(header);

            // The header is 24 bytes: 16 GUID bytes, then Id and Flags as 4-byte ints, low byte
            // first on a little-endian host.
            Assert.Equal(24, bytes.Length);
            Assert.Equal(Set.ToByteArray(), bytes[..16]);
            Assert.Equal(new byte[] { 1, 0, 0, 0, 1, 0, 0, 0 }, bytes[16..]);
        }

        [Fact]
        public void DecoderRequestMarshalsAndReadsBack()
        {
            var request = new KSPROPERTY_CUSTOMBT848_DECODER_S
            {
                Property = new KSPROPERTY { Set = Set, Id = (int)KSPROPERTY_CUSTOMBT848_PROPS.KSPROPERTY_CUSTOMBT848_DECODER, Flags = 2 },
                dwOperation = (int)BT848_CUSTPROP.BT848_CUSTPROP_DECODER_WRITE,
                dwAddress = 0x88,
                dwValue = 0x1F
            };
            byte[] bytes = ToBytes(request);

            // After the 24-byte header come operation, address and value at offsets 24, 28 and 32.
            Assert.Equal(36, bytes.Length);
            Assert.Equal(ToBytes(request.Property), bytes[..24]);
            Assert.Equal(0x31000002, BitConverter.ToInt32(bytes, 24));
            Assert.Equal(0x88, BitConverter.ToInt32(bytes, 28));
            Assert.Equal(0x1F, BitConverter.ToInt32(bytes, 32));

            // Reverses ToBytes, the way a get's answer would be read.
            IntPtr p = Marshal.AllocHGlobal(bytes.Length);
            try
            {
                Marshal.Copy(bytes, 0, p, bytes.Length);
                var back = Marshal.PtrToStructure<KSPROPERTY_CUSTOMBT848_DECODER_S>(p);
                Assert.Equal(request.dwOperation, back.dwOperation);
                Assert.Equal(0x88, back.dwAddress);
                Assert.Equal(0x1F, back.dwValue);
            }
            finally { Marshal.FreeHGlobal(p); }
        }

        [Fact]
        public void OperationCodesAndPropertyIdsFollowTheirBlocks()
        {
            foreach (BT848_CUSTPROP op in Enum.GetValues(typeof(BT848_CUSTPROP)))
            {
                string name = op.ToString();
                // The top byte is the block, e.g. 0x31000002 >> 24 = 0x31.
                int block = (int)op >> 24;
                // Each GPIO get code sits 0x10000000 above the set code of the same name;
                // Enum.Parse throws, failing the test, if no matching set member exists.
                if (name.StartsWith("BT848_CUSTPROP_GPIO_GET"))
                    Assert.Equal((int)op - 0x10000000, (int)Enum.Parse(typeof(BT848_CUSTPROP), name.Replace("_GET", "_SET")));
                if (name.StartsWith("BT848_CUSTPROP_I2C_")) Assert.Equal(0x11, block);
                if (name.StartsWith("BT848_CUSTPROP_DECODER_")) Assert.Equal(0x31, block);
            }

            Assert.Equal(1, (int)KSPROPERTY_CUSTOMBT848_PROPS.KSPROPERTY_CUSTOMBT848_GPIO);
            Assert.Equal(2, (int)KSPROPERTY_CUSTOMBT848_PROPS.KSPROPERTY_CUSTOMBT848_I2C);
            Assert.Equal(3, (int)KSPROPERTY_CUSTOMBT848_PROPS.KSPROPERTY_CUSTOMBT848_DECODER);
        }
    }
}
