using System.Runtime.InteropServices;

namespace Interop.Legacy.BRASATECUnlockModule
{
    /// <summary>The engine side of the unlock handshake, implemented by each engine.</summary>
    [Guid("6A0B7C21-3D5E-4F8A-9B1C-2E4D6F8A0B13")]
    public interface IUnlockModule
    {
        /// <summary>Replaces the client's challenge with reply A; false when the challenge is unusable.</summary>
        bool UnlockA(ref int[] words);

        /// <summary>Checks key B; true unlocks the engine.</summary>
        bool UnlockB(ref int[] words);
    }
}
