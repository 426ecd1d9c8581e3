namespace Interop.Legacy.BRASATECUnlockModule
{
    /// <summary>
    /// The handshake's arithmetic over a 3x4 table held by both sides: row 0 gives each word's modulus,
    /// rows 1 and 2 its multipliers and offsets. A plain check that both sides hold the same table, not a cipher.
    /// </summary>
    internal static class UnlockKeys
    {
        public const int Words = 4;

        /// <summary>Reply A to challenge c: (c[j] * P[1,j] + P[2,j]) mod P[0,j].</summary>
        public static int[] ReplyA(int[,] primes, int[] challenge)
        {
            var reply = new int[Words];
            for (int j = 0; j < Words; j++)
                reply[j] = (int)(((long)challenge[j] * primes[1, j] + primes[2, j]) % primes[0, j]);
            return reply;
        }

        /// <summary>Key B from reply A: (a[j] * P[2,j] + a[j+1] + P[1,j+1]) mod P[0,j], indices wrapping.</summary>
        public static int[] KeyB(int[,] primes, int[] replyA)
        {
            var key = new int[Words];
            for (int j = 0; j < Words; j++)
            {
                int next = (j + 1) % Words;
                key[j] = (int)(((long)replyA[j] * primes[2, j] + replyA[next] + primes[1, next]) % primes[0, j]);
            }
            return key;
        }
    }
}
