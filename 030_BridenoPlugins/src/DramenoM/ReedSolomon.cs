using System;

namespace Brideno
{
    /// <summary>
    /// Reed-Solomon (255, 223) over GF(2^8) (polynomial 0x11D), 32 parity bytes, up to 16 wrong
    /// bytes corrected. Byte i of a block is the coefficient of x^i, so the parity sits in the
    /// first 32 bytes of the block and the payload after it, as the Drameno frames carry them
    /// (Drameno255Frame reads its fields from byte 32 on, Drameno76Asm.RemoveRS cuts 32 bytes off
    /// each block's head).
    /// </summary>
    public static class ReedSolomon
    {
        const int N = 255;
        const int NRoots = 32;

        static readonly byte[] exp = new byte[2 * N];
        static readonly int[] log = new int[N + 1];

        static ReedSolomon()
        {
            int x = 1;
            for (int i = 0; i < N; i++)
            {
                exp[i] = (byte)x;
                log[x] = i;
                x <<= 1;
                if ((x & 0x100) != 0)
                    x ^= 0x11D;
            }
            for (int i = N; i < 2 * N; i++)
                exp[i] = exp[i - N];
        }

        static byte Mul(byte a, byte b)
        {
            return a == 0 || b == 0 ? (byte)0 : exp[log[a] + log[b]];
        }

        static byte Inv(byte a)
        {
            return exp[N - log[a]];
        }

        /// <summary>
        /// Corrects a 255-byte block. Returns the corrected copy (the input is left as is), or null
        /// when the block has more wrong bytes than the code can correct.
        /// </summary>
        public static byte[] Decode(byte[] block)
        {
            if (block == null || block.Length != N)
                return null;
            byte[] res = (byte[])block.Clone();

            // Syndromes S_j = r(alpha^j), j = 0..31 (the generator's roots).
            byte[] s = new byte[NRoots];
            bool clean = true;
            for (int j = 0; j < NRoots; j++)
            {
                byte v = 0;
                for (int i = N - 1; i >= 0; i--)
                    v = (byte)(Mul(v, exp[j]) ^ res[i]);
                s[j] = v;
                if (v != 0)
                    clean = false;
            }
            if (clean)
                return res;

            // Berlekamp-Massey: error locator lambda(x).
            byte[] lambda = new byte[NRoots + 1];
            byte[] b = new byte[NRoots + 1];
            lambda[0] = 1;
            b[0] = 1;
            int l = 0, m = 1;
            byte bd = 1;
            for (int k = 0; k < NRoots; k++)
            {
                byte d = s[k];
                for (int i = 1; i <= l; i++)
                    d ^= Mul(lambda[i], s[k - i]);
                if (d == 0)
                {
                    m++;
                    continue;
                }
                byte coef = Mul(d, Inv(bd));
                byte[] t = (byte[])lambda.Clone();
                for (int i = 0; i + m <= NRoots; i++)
                    lambda[i + m] ^= Mul(coef, b[i]);
                if (2 * l <= k)
                {
                    l = k + 1 - l;
                    b = t;
                    bd = d;
                    m = 1;
                }
                else
                    m++;
            }
            if (l > NRoots / 2)
                return null;

            // Chien search: the error at position i makes lambda(alpha^-i) zero.
            int[] pos = new int[l];
            int found = 0;
            for (int i = 0; i < N; i++)
            {
                byte v = 0;
                byte xinv = exp[(N - i) % N];
                for (int k = l; k >= 0; k--)
                    v = (byte)(Mul(v, xinv) ^ lambda[k]);
                if (v == 0)
                {
                    if (found == l)
                        return null;
                    pos[found++] = i;
                }
            }
            if (found != l)
                return null;

            // Forney: omega(x) = S(x) lambda(x) mod x^32; e_i = X * omega(X^-1) / lambda'(X^-1)
            // for the first root alpha^0.
            byte[] omega = new byte[NRoots];
            for (int i = 0; i < NRoots; i++)
                for (int k = 0; k <= l && k <= i; k++)
                    omega[i] ^= Mul(lambda[k], s[i - k]);
            foreach (int p in pos)
            {
                byte xinv = exp[(N - p) % N];
                byte num = 0;
                for (int i = NRoots - 1; i >= 0; i--)
                    num = (byte)(Mul(num, xinv) ^ omega[i]);
                byte den = 0;
                for (int k = 1; k <= l; k += 2)
                {
                    byte term = lambda[k];
                    for (int q = 0; q < k - 1; q++)
                        term = Mul(term, xinv);
                    den ^= term;
                }
                if (den == 0)
                    return null;
                res[p] ^= Mul(exp[p], Mul(num, Inv(den)));
            }
            return res;
        }
    }
}
