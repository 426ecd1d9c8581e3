using System.Linq;

namespace Interop.Legacy.BRASATECUnlockModule
{
    /// <summary>The engine's half of the unlock handshake; an engine holds one and forwards its <see cref="IUnlockModule"/> calls.</summary>
    public class UnlockModuleServer
    {
        private readonly int[,] _primes;
        private int[] _expectedKeyB;

        /// <param name="primes">The engine's own copy of its 3x4 table.</param>
        public UnlockModuleServer(int[,] primes)
        {
            _primes = (int[,])primes.Clone();
        }

        /// <summary>True once a correct key B has been received.</summary>
        public bool IsUnlocked { get; private set; }

        public bool UnlockA(ref int[] words)
        {
            IsUnlocked = false;
            _expectedKeyB = null;
            if (words == null || words.Length != UnlockKeys.Words)
                return false;
            words = UnlockKeys.ReplyA(_primes, words);
            _expectedKeyB = UnlockKeys.KeyB(_primes, words);
            return true;
        }

        public bool UnlockB(ref int[] words)
        {
            IsUnlocked = _expectedKeyB != null && words != null && words.SequenceEqual(_expectedKeyB);
            _expectedKeyB = null;
            return IsUnlocked;
        }
    }
}
