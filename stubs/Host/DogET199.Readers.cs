// Stand-in for the ET199 dongle readers: the half of the partial class DogET199 (Weighing/ET199.cs) that
// is missing from the tree. The readers would open the dongle through ET199_32/64.dll with its PIN and read the
// licence files; neither the PIN nor the file layout is known, and no key is made up, so they always answer
// "no dongle": no context, no attributes, no DogInfo. DogVer then takes its "not authorised" path.
// Compiled into Weighing.dll (Weighing/Weighing.csproj includes stubs/Host/**), since a partial class must be
// completed in its own assembly.
using System;

namespace Weighing
{
    /// <summary>Bitness of the dongle library to use.</summary>
    public enum SystemType
    {
        x32,
        x64
    }

    public partial class DogET199
    {
        /// <summary>Which library (ET199_32.dll or ET199_64.dll) matches this process.</summary>
        public SystemType AdapterSystem { get; set; } = Environment.Is64BitProcess ? SystemType.x64 : SystemType.x32;

        /// <summary>The context list of the dongles found; null: no dongle.</summary>
        private byte[] ReadPET199_32() => null;

        private byte[] ReadPET199_64() => null;

        private string GetDogAtr32(byte[] pET199) => null;

        private string GetDogAtr64(byte[] pET199) => null;

        private string GetDogCustomer32(byte[] pET199) => null;

        private string GetDogCustomer64(byte[] pET199) => null;

        private string GetDogSerialNo32(byte[] pET199) => null;

        private string GetDogSerialNo64(byte[] pET199) => null;

        /// <summary>The licence read from the dongle; null: no dongle, not authorised.</summary>
        private DogInfo GetDogInfo32() => null;

        private DogInfo GetDogInfo64() => null;
    }
}
