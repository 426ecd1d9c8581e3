using System;
using System.Linq;
using Interop.Legacy.BRASATECUnlockModule;

namespace BRASATEC.Desktop.Legacy.Licensing
{
    /// <summary>
    /// The program's half of the engine unlock handshake: challenge, check of the engine's reply A,
    /// then key B. Init, SetPrimes and the three steps must run in that order.
    /// </summary>
    public class UnlockModule
    {
        private Random _random;
        private int[,] _primes;
        private int[] _challenge;

        /// <summary>Starts a new handshake.</summary>
        public void Init()
        {
            _random = new Random(Guid.NewGuid().GetHashCode());
            _challenge = null;
        }

        /// <summary>Sets the 3x4 table the engine must hold as well.</summary>
        public void SetPrimes(int[,] primes)
        {
            _primes = (int[,])primes.Clone();
        }

        /// <summary>Puts a random challenge into <paramref name="words"/>.</summary>
        public void GenerateClientUnlockAKey(ref int[] words)
        {
            _challenge = new int[UnlockKeys.Words];
            for (int j = 0; j < UnlockKeys.Words; j++)
                _challenge[j] = _random.Next(1, Math.Max(2, _primes[0, j]));
            words = (int[])_challenge.Clone();
        }

        /// <summary>True when the engine's reply matches the challenge under this side's table.</summary>
        public bool VerifyServerUnlockAKey(int[] words)
        {
            return words != null && words.SequenceEqual(UnlockKeys.ReplyA(_primes, _challenge));
        }

        /// <summary>Replaces the engine's reply A in <paramref name="words"/> with key B.</summary>
        public void GenerateClientUnlockBKey(ref int[] words)
        {
            words = UnlockKeys.KeyB(_primes, words);
        }
    }
}
