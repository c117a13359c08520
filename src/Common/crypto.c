// The WebAssembly module that NativeCrypto loads: Argon2 (RFC 9106) and PBKDF2 (RFC 8018) with
// Blake2b (RFC 7693), SHA-1, SHA-256, SHA-512 (FIPS 180-4) and HMAC (RFC 2104) beneath them.
// Built for wasm32 with no libc and no imports; pointers and lengths are int, and 0 is success.

typedef unsigned char u8;
typedef unsigned int u32;
typedef unsigned long long u64;

#define EXPORT(name) __attribute__((export_name(name)))

// The compiler may turn copies and fills into calls to these two.
void *memcpy(void *to, const void *from, unsigned long n)
{
    u8 *d = to;
    const u8 *s = from;
    while (n--)
        *d++ = *s++;
    return to;
}

void *memset(void *to, int value, unsigned long n)
{
    u8 *d = to;
    while (n--)
        *d++ = (u8)value;
    return to;
}

// Bump allocator over the linear memory, which grows as needed; nothing is freed.
extern u8 __heap_base;
static u64 heap_top;

static u8 *allocate(u64 size)
{
    if (heap_top == 0)
        heap_top = (u64)(unsigned long)&__heap_base;
    u64 start = (heap_top + 15) & ~15ull;
    u64 end = start + size;
    u64 have = (u64)__builtin_wasm_memory_size(0) << 16;
    if (end > 0x100000000ull)
        return 0;
    if (end > have && __builtin_wasm_memory_grow(0, (unsigned long)((end - have + 0xffff) >> 16)) == (unsigned long)-1)
        return 0;
    heap_top = end;
    return (u8 *)(unsigned long)start;
}

EXPORT("pma_alloc") int pma_alloc(int size)
{
    u8 *p = allocate((u32)size);
    if (!p)
        __builtin_trap();
    return (int)(unsigned long)p;
}

static u64 rotr64(u64 x, int n) { return (x >> n) | (x << (64 - n)); }
static u32 rotr32(u32 x, int n) { return (x >> n) | (x << (32 - n)); }
static u32 rotl32(u32 x, int n) { return (x << n) | (x >> (32 - n)); }

static u64 load64le(const u8 *p)
{
    u64 x = 0;
    for (int i = 7; i >= 0; i--)
        x = (x << 8) | p[i];
    return x;
}

static void store64le(u8 *p, u64 x)
{
    for (int i = 0; i < 8; i++, x >>= 8)
        p[i] = (u8)x;
}

static void store32le(u8 *p, u32 x)
{
    for (int i = 0; i < 4; i++, x >>= 8)
        p[i] = (u8)x;
}

//
// Blake2b
//

static const u64 sha512_iv[8] = {
    0x6a09e667f3bcc908, 0xbb67ae8584caa73b, 0x3c6ef372fe94f82b, 0xa54ff53a5f1d36f1,
    0x510e527fade682d1, 0x9b05688c2b3e6c1f, 0x1f83d9abfb41bd6b, 0x5be0cd19137e2179,
};

static const u8 blake2b_sigma[12][16] = {
    {0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15},
    {14, 10, 4, 8, 9, 15, 13, 6, 1, 12, 0, 2, 11, 7, 5, 3},
    {11, 8, 12, 0, 5, 2, 15, 13, 10, 14, 3, 6, 7, 1, 9, 4},
    {7, 9, 3, 1, 13, 12, 11, 14, 2, 6, 5, 10, 4, 0, 15, 8},
    {9, 0, 5, 7, 2, 4, 10, 15, 14, 1, 11, 12, 6, 8, 3, 13},
    {2, 12, 6, 10, 0, 11, 8, 3, 4, 13, 7, 5, 15, 14, 1, 9},
    {12, 5, 1, 15, 14, 13, 4, 10, 0, 7, 6, 3, 9, 2, 8, 11},
    {13, 11, 7, 14, 12, 1, 3, 9, 5, 0, 15, 4, 8, 6, 2, 10},
    {6, 15, 14, 9, 11, 3, 0, 8, 12, 2, 13, 7, 1, 4, 10, 5},
    {10, 2, 8, 4, 7, 6, 1, 5, 15, 11, 9, 14, 3, 12, 13, 0},
    {0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15},
    {14, 10, 4, 8, 9, 15, 13, 6, 1, 12, 0, 2, 11, 7, 5, 3},
};

typedef struct
{
    u64 h[8];
    u64 t;
    u8 buf[128];
    u32 used;
    u32 outlen;
} blake2b_ctx;

#define B2B_G(a, b, c, d, x, y)          \
    v[a] = v[a] + v[b] + (x);            \
    v[d] = rotr64(v[d] ^ v[a], 32);      \
    v[c] = v[c] + v[d];                  \
    v[b] = rotr64(v[b] ^ v[c], 24);      \
    v[a] = v[a] + v[b] + (y);            \
    v[d] = rotr64(v[d] ^ v[a], 16);      \
    v[c] = v[c] + v[d];                  \
    v[b] = rotr64(v[b] ^ v[c], 63);

static void blake2b_compress(blake2b_ctx *ctx, int last)
{
    u64 v[16], m[16];
    for (int i = 0; i < 8; i++)
    {
        v[i] = ctx->h[i];
        v[i + 8] = sha512_iv[i];
    }
    v[12] ^= ctx->t;
    if (last)
        v[14] = ~v[14];
    for (int i = 0; i < 16; i++)
        m[i] = load64le(ctx->buf + 8 * i);
    for (int r = 0; r < 12; r++)
    {
        const u8 *s = blake2b_sigma[r];
        B2B_G(0, 4, 8, 12, m[s[0]], m[s[1]]);
        B2B_G(1, 5, 9, 13, m[s[2]], m[s[3]]);
        B2B_G(2, 6, 10, 14, m[s[4]], m[s[5]]);
        B2B_G(3, 7, 11, 15, m[s[6]], m[s[7]]);
        B2B_G(0, 5, 10, 15, m[s[8]], m[s[9]]);
        B2B_G(1, 6, 11, 12, m[s[10]], m[s[11]]);
        B2B_G(2, 7, 8, 13, m[s[12]], m[s[13]]);
        B2B_G(3, 4, 9, 14, m[s[14]], m[s[15]]);
    }
    for (int i = 0; i < 8; i++)
        ctx->h[i] ^= v[i] ^ v[i + 8];
}

// Unkeyed, with an output of 1 to 64 bytes.
static void blake2b_init(blake2b_ctx *ctx, u32 outlen)
{
    memset(ctx, 0, sizeof *ctx);
    memcpy(ctx->h, sha512_iv, sizeof ctx->h);
    ctx->h[0] ^= 0x01010000 ^ outlen;
    ctx->outlen = outlen;
}

static void blake2b_update(blake2b_ctx *ctx, const u8 *data, u64 n)
{
    while (n > 0)
    {
        // The last block waits for blake2b_final, which flags it.
        if (ctx->used == 128)
        {
            ctx->t += 128;
            blake2b_compress(ctx, 0);
            ctx->used = 0;
        }
        u32 take = 128 - ctx->used;
        if (take > n)
            take = (u32)n;
        memcpy(ctx->buf + ctx->used, data, take);
        ctx->used += take;
        data += take;
        n -= take;
    }
}

static void blake2b_update32(blake2b_ctx *ctx, u32 x)
{
    u8 le[4];
    store32le(le, x);
    blake2b_update(ctx, le, 4);
}

static void blake2b_final(blake2b_ctx *ctx, u8 *out)
{
    u8 full[64];
    ctx->t += ctx->used;
    memset(ctx->buf + ctx->used, 0, 128 - ctx->used);
    blake2b_compress(ctx, 1);
    for (int i = 0; i < 8; i++)
        store64le(full + 8 * i, ctx->h[i]);
    memcpy(out, full, ctx->outlen);
}

static void blake2b(u8 *out, u32 outlen, const u8 *data, u64 n)
{
    blake2b_ctx ctx;
    blake2b_init(&ctx, outlen);
    blake2b_update(&ctx, data, n);
    blake2b_final(&ctx, out);
}

//
// Argon2
//

#define BLOCK_WORDS 128
#define BLOCK_BYTES 1024
#define SLICES 4

typedef struct
{
    u64 v[BLOCK_WORDS];
} block;

// H', the variable-length hash of RFC 9106 section 3.3.
static void hash_long(u8 *out, u32 outlen, const u8 *in, u32 inlen)
{
    blake2b_ctx ctx;
    blake2b_init(&ctx, outlen <= 64 ? outlen : 64);
    blake2b_update32(&ctx, outlen);
    blake2b_update(&ctx, in, inlen);
    if (outlen <= 64)
    {
        blake2b_final(&ctx, out);
        return;
    }
    u8 v[64];
    blake2b_final(&ctx, v);
    u32 r = (outlen + 31) / 32 - 2;
    memcpy(out, v, 32);
    for (u32 i = 2; i <= r; i++)
    {
        blake2b(v, 64, v, 64);
        memcpy(out + 32 * (i - 1), v, 32);
    }
    blake2b(out + 32 * r, outlen - 32 * r, v, 64);
}

static u64 fblamka(u64 x, u64 y) { return x + y + 2 * (u64)(u32)x * (u32)y; }

#define GB(a, b, c, d)                  \
    a = fblamka(a, b);                  \
    d = rotr64(d ^ a, 32);              \
    c = fblamka(c, d);                  \
    b = rotr64(b ^ c, 24);              \
    a = fblamka(a, b);                  \
    d = rotr64(d ^ a, 16);              \
    c = fblamka(c, d);                  \
    b = rotr64(b ^ c, 63);

// The permutation P over sixteen words, given by their indexes into the block.
static void permute(u64 *w, const int *i)
{
    GB(w[i[0]], w[i[4]], w[i[8]], w[i[12]]);
    GB(w[i[1]], w[i[5]], w[i[9]], w[i[13]]);
    GB(w[i[2]], w[i[6]], w[i[10]], w[i[14]]);
    GB(w[i[3]], w[i[7]], w[i[11]], w[i[15]]);
    GB(w[i[0]], w[i[5]], w[i[10]], w[i[15]]);
    GB(w[i[1]], w[i[6]], w[i[11]], w[i[12]]);
    GB(w[i[2]], w[i[7]], w[i[8]], w[i[13]]);
    GB(w[i[3]], w[i[4]], w[i[9]], w[i[14]]);
}

// The compression function G: out = P(x ^ y) ^ x ^ y, or, with xor_out, that value xored into out.
static void compress(block *out, const block *x, const block *y, int xor_out)
{
    block r, z;
    for (int k = 0; k < BLOCK_WORDS; k++)
        r.v[k] = z.v[k] = x->v[k] ^ y->v[k];
    int idx[16];
    // Rows: eight runs of sixteen words.
    for (int row = 0; row < 8; row++)
    {
        for (int k = 0; k < 16; k++)
            idx[k] = 16 * row + k;
        permute(z.v, idx);
    }
    // Columns: column c takes the words 2c and 2c + 1 of every row.
    for (int col = 0; col < 8; col++)
    {
        for (int k = 0; k < 8; k++)
        {
            idx[2 * k] = 16 * k + 2 * col;
            idx[2 * k + 1] = 16 * k + 2 * col + 1;
        }
        permute(z.v, idx);
    }
    for (int k = 0; k < BLOCK_WORDS; k++)
        out->v[k] = (xor_out ? out->v[k] : 0) ^ z.v[k] ^ r.v[k];
}

static void load_block(block *b, const u8 *bytes)
{
    for (int k = 0; k < BLOCK_WORDS; k++)
        b->v[k] = load64le(bytes + 8 * k);
}

EXPORT("pma_argon2") int pma_argon2(int type,
                                    const u8 *password, int passwordLength,
                                    const u8 *salt, int saltLength,
                                    int iterations, int memorySize, int parallelism,
                                    u8 *output, int byteCount)
{
    u32 t = (u32)iterations, m = (u32)memorySize, p = (u32)parallelism, tag = (u32)byteCount;
    if (type < 0 || type > 2 || p < 1 || p > 0xffffff || tag < 4 || t < 1 || m < 8 * p)
        return 1;

    // H0 over the parameters and inputs; the secret and the associated data are empty.
    u8 h0[72];
    blake2b_ctx ctx;
    blake2b_init(&ctx, 64);
    u32 params[6] = {p, tag, m, t, 0x13, (u32)type};
    for (int i = 0; i < 6; i++)
        blake2b_update32(&ctx, params[i]);
    blake2b_update32(&ctx, (u32)passwordLength);
    blake2b_update(&ctx, password, (u32)passwordLength);
    blake2b_update32(&ctx, (u32)saltLength);
    blake2b_update(&ctx, salt, (u32)saltLength);
    blake2b_update32(&ctx, 0);
    blake2b_update32(&ctx, 0);
    blake2b_final(&ctx, h0);

    u32 segment = m / (SLICES * p);
    u32 lane_length = segment * SLICES;
    u64 blocks = (u64)lane_length * p;
    block *memory = (block *)allocate(blocks * BLOCK_BYTES);
    if (!memory)
        return 2;

    u8 bytes[BLOCK_BYTES];
    for (u32 l = 0; l < p; l++)
        for (u32 j = 0; j < 2; j++)
        {
            store32le(h0 + 64, j);
            store32le(h0 + 68, l);
            hash_long(bytes, BLOCK_BYTES, h0, 72);
            load_block(&memory[l * lane_length + j], bytes);
        }

    block zero = {{0}}, input, address;
    for (u32 pass = 0; pass < t; pass++)
        for (u32 slice = 0; slice < SLICES; slice++)
            for (u32 l = 0; l < p; l++)
            {
                int independent = type == 1 || (type == 2 && pass == 0 && slice < 2);
                if (independent)
                {
                    input = zero;
                    u64 words[6] = {pass, l, slice, blocks, t, (u64)type};
                    for (int k = 0; k < 6; k++)
                        input.v[k] = words[k];
                }
                u32 first = pass == 0 && slice == 0 ? 2 : 0;
                for (u32 i = first; i < segment; i++)
                {
                    u32 j = slice * segment + i;
                    block *cur = &memory[l * lane_length + j];
                    block *prev = &memory[l * lane_length + (j == 0 ? lane_length - 1 : j - 1)];
                    u64 rand;
                    if (independent)
                    {
                        if (i == first || i % BLOCK_WORDS == 0)
                        {
                            input.v[6]++;
                            compress(&address, &zero, &input, 0);
                            compress(&address, &zero, &address, 0);
                        }
                        rand = address.v[i % BLOCK_WORDS];
                    }
                    else
                        rand = prev->v[0];

                    u32 ref_lane = pass == 0 && slice == 0 ? l : (u32)(rand >> 32) % p;
                    int same = ref_lane == l;
                    // The blocks that may be referenced: finished segments, and this segment up to
                    // the previous block in the same lane.
                    u32 area;
                    if (pass == 0)
                        area = slice * segment;
                    else
                        area = lane_length - segment;
                    if (same)
                        area += i - 1;
                    else if (i == 0)
                        area -= 1;
                    u64 x = (u32)rand;
                    x = (x * x) >> 32;
                    u32 relative = area - 1 - (u32)(((u64)area * x) >> 32);
                    u32 start = pass != 0 && slice != SLICES - 1 ? (slice + 1) * segment : 0;
                    block *ref = &memory[ref_lane * lane_length + (start + relative) % lane_length];

                    compress(cur, prev, ref, pass != 0);
                }
            }

    block final = memory[lane_length - 1];
    for (u32 l = 1; l < p; l++)
        for (int k = 0; k < BLOCK_WORDS; k++)
            final.v[k] ^= memory[l * lane_length + lane_length - 1].v[k];
    for (int k = 0; k < BLOCK_WORDS; k++)
        store64le(bytes + 8 * k, final.v[k]);
    hash_long(output, tag, bytes, BLOCK_BYTES);
    return 0;
}

//
// SHA-1, SHA-256, SHA-512
//

static const u32 sha256_k[64] = {
    0x428a2f98, 0x71374491, 0xb5c0fbcf, 0xe9b5dba5, 0x3956c25b, 0x59f111f1, 0x923f82a4, 0xab1c5ed5,
    0xd807aa98, 0x12835b01, 0x243185be, 0x550c7dc3, 0x72be5d74, 0x80deb1fe, 0x9bdc06a7, 0xc19bf174,
    0xe49b69c1, 0xefbe4786, 0x0fc19dc6, 0x240ca1cc, 0x2de92c6f, 0x4a7484aa, 0x5cb0a9dc, 0x76f988da,
    0x983e5152, 0xa831c66d, 0xb00327c8, 0xbf597fc7, 0xc6e00bf3, 0xd5a79147, 0x06ca6351, 0x14292967,
    0x27b70a85, 0x2e1b2138, 0x4d2c6dfc, 0x53380d13, 0x650a7354, 0x766a0abb, 0x81c2c92e, 0x92722c85,
    0xa2bfe8a1, 0xa81a664b, 0xc24b8b70, 0xc76c51a3, 0xd192e819, 0xd6990624, 0xf40e3585, 0x106aa070,
    0x19a4c116, 0x1e376c08, 0x2748774c, 0x34b0bcb5, 0x391c0cb3, 0x4ed8aa4a, 0x5b9cca4f, 0x682e6ff3,
    0x748f82ee, 0x78a5636f, 0x84c87814, 0x8cc70208, 0x90befffa, 0xa4506ceb, 0xbef9a3f7, 0xc67178f2,
};

static const u64 sha512_k[80] = {
    0x428a2f98d728ae22, 0x7137449123ef65cd, 0xb5c0fbcfec4d3b2f, 0xe9b5dba58189dbbc,
    0x3956c25bf348b538, 0x59f111f1b605d019, 0x923f82a4af194f9b, 0xab1c5ed5da6d8118,
    0xd807aa98a3030242, 0x12835b0145706fbe, 0x243185be4ee4b28c, 0x550c7dc3d5ffb4e2,
    0x72be5d74f27b896f, 0x80deb1fe3b1696b1, 0x9bdc06a725c71235, 0xc19bf174cf692694,
    0xe49b69c19ef14ad2, 0xefbe4786384f25e3, 0x0fc19dc68b8cd5b5, 0x240ca1cc77ac9c65,
    0x2de92c6f592b0275, 0x4a7484aa6ea6e483, 0x5cb0a9dcbd41fbd4, 0x76f988da831153b5,
    0x983e5152ee66dfab, 0xa831c66d2db43210, 0xb00327c898fb213f, 0xbf597fc7beef0ee4,
    0xc6e00bf33da88fc2, 0xd5a79147930aa725, 0x06ca6351e003826f, 0x142929670a0e6e70,
    0x27b70a8546d22ffc, 0x2e1b21385c26c926, 0x4d2c6dfc5ac42aed, 0x53380d139d95b3df,
    0x650a73548baf63de, 0x766a0abb3c77b2a8, 0x81c2c92e47edaee6, 0x92722c851482353b,
    0xa2bfe8a14cf10364, 0xa81a664bbc423001, 0xc24b8b70d0f89791, 0xc76c51a30654be30,
    0xd192e819d6ef5218, 0xd69906245565a910, 0xf40e35855771202a, 0x106aa07032bbd1b8,
    0x19a4c116b8d2d0c8, 0x1e376c085141ab53, 0x2748774cdf8eeb99, 0x34b0bcb5e19b48a8,
    0x391c0cb3c5c95a63, 0x4ed8aa4ae3418acb, 0x5b9cca4f7763e373, 0x682e6ff3d6b2b8a3,
    0x748f82ee5defb2fc, 0x78a5636f43172f60, 0x84c87814a1f0ab72, 0x8cc702081a6439ec,
    0x90befffa23631e28, 0xa4506cebde82bde9, 0xbef9a3f7b2c67915, 0xc67178f2e372532b,
    0xca273eceea26619c, 0xd186b8c721c0c207, 0xeada7dd6cde0eb1e, 0xf57d4f7fee6ed178,
    0x06f067aa72176fba, 0x0a637dc5a2c898a6, 0x113f9804bef90dae, 0x1b710b35131c471b,
    0x28db77f523047d84, 0x32caab7b40c72493, 0x3c9ebe0a15c9bebc, 0x431d67c49c100d4c,
    0x4cc5d4becb3e42b6, 0x597f299cfc657e2a, 0x5fcb6fab3ad6faec, 0x6c44198c4a475817,
};

typedef struct
{
    int hash;           // 1, 256 or 512
    u32 block_size;     // 64 or 128 bytes
    u32 digest_size;    // 20, 32 or 64 bytes
    u32 h32[8];
    u64 h64[8];
    u8 buf[128];
    u32 used;
    u64 length;
} sha_ctx;

static u32 load32be(const u8 *p) { return (u32)p[0] << 24 | (u32)p[1] << 16 | (u32)p[2] << 8 | p[3]; }

static u64 load64be(const u8 *p) { return (u64)load32be(p) << 32 | load32be(p + 4); }

static void store_be(u8 *p, u64 x, int n)
{
    for (int i = n - 1; i >= 0; i--, x >>= 8)
        p[i] = (u8)x;
}

static void sha1_block(u32 *h, const u8 *data)
{
    u32 w[80];
    for (int i = 0; i < 16; i++)
        w[i] = load32be(data + 4 * i);
    for (int i = 16; i < 80; i++)
        w[i] = rotl32(w[i - 3] ^ w[i - 8] ^ w[i - 14] ^ w[i - 16], 1);
    u32 a = h[0], b = h[1], c = h[2], d = h[3], e = h[4];
    for (int i = 0; i < 80; i++)
    {
        u32 f, k;
        if (i < 20)
            f = (b & c) | (~b & d), k = 0x5a827999;
        else if (i < 40)
            f = b ^ c ^ d, k = 0x6ed9eba1;
        else if (i < 60)
            f = (b & c) | (b & d) | (c & d), k = 0x8f1bbcdc;
        else
            f = b ^ c ^ d, k = 0xca62c1d6;
        u32 temp = rotl32(a, 5) + f + e + k + w[i];
        e = d, d = c, c = rotl32(b, 30), b = a, a = temp;
    }
    h[0] += a, h[1] += b, h[2] += c, h[3] += d, h[4] += e;
}

static void sha256_block(u32 *h, const u8 *data)
{
    u32 w[64], s[8];
    for (int i = 0; i < 16; i++)
        w[i] = load32be(data + 4 * i);
    for (int i = 16; i < 64; i++)
    {
        u32 s0 = rotr32(w[i - 15], 7) ^ rotr32(w[i - 15], 18) ^ (w[i - 15] >> 3);
        u32 s1 = rotr32(w[i - 2], 17) ^ rotr32(w[i - 2], 19) ^ (w[i - 2] >> 10);
        w[i] = w[i - 16] + s0 + w[i - 7] + s1;
    }
    memcpy(s, h, sizeof s);
    for (int i = 0; i < 64; i++)
    {
        u32 t1 = s[7] + (rotr32(s[4], 6) ^ rotr32(s[4], 11) ^ rotr32(s[4], 25)) +
                 ((s[4] & s[5]) ^ (~s[4] & s[6])) + sha256_k[i] + w[i];
        u32 t2 = (rotr32(s[0], 2) ^ rotr32(s[0], 13) ^ rotr32(s[0], 22)) +
                 ((s[0] & s[1]) ^ (s[0] & s[2]) ^ (s[1] & s[2]));
        for (int k = 7; k > 0; k--)
            s[k] = s[k - 1];
        s[4] += t1;
        s[0] = t1 + t2;
    }
    for (int i = 0; i < 8; i++)
        h[i] += s[i];
}

static void sha512_block(u64 *h, const u8 *data)
{
    u64 w[80], s[8];
    for (int i = 0; i < 16; i++)
        w[i] = load64be(data + 8 * i);
    for (int i = 16; i < 80; i++)
    {
        u64 s0 = rotr64(w[i - 15], 1) ^ rotr64(w[i - 15], 8) ^ (w[i - 15] >> 7);
        u64 s1 = rotr64(w[i - 2], 19) ^ rotr64(w[i - 2], 61) ^ (w[i - 2] >> 6);
        w[i] = w[i - 16] + s0 + w[i - 7] + s1;
    }
    memcpy(s, h, sizeof s);
    for (int i = 0; i < 80; i++)
    {
        u64 t1 = s[7] + (rotr64(s[4], 14) ^ rotr64(s[4], 18) ^ rotr64(s[4], 41)) +
                 ((s[4] & s[5]) ^ (~s[4] & s[6])) + sha512_k[i] + w[i];
        u64 t2 = (rotr64(s[0], 28) ^ rotr64(s[0], 34) ^ rotr64(s[0], 39)) +
                 ((s[0] & s[1]) ^ (s[0] & s[2]) ^ (s[1] & s[2]));
        for (int k = 7; k > 0; k--)
            s[k] = s[k - 1];
        s[4] += t1;
        s[0] = t1 + t2;
    }
    for (int i = 0; i < 8; i++)
        h[i] += s[i];
}

static const u32 sha1_iv[5] = {0x67452301, 0xefcdab89, 0x98badcfe, 0x10325476, 0xc3d2e1f0};
static const u32 sha256_iv[8] = {
    0x6a09e667, 0xbb67ae85, 0x3c6ef372, 0xa54ff53a, 0x510e527f, 0x9b05688c, 0x1f83d9ab, 0x5be0cd19,
};

// Returns 0 for a hash number other than 1, 256 or 512.
static int sha_init(sha_ctx *ctx, int hash)
{
    memset(ctx, 0, sizeof *ctx);
    ctx->hash = hash;
    if (hash == 1)
        ctx->block_size = 64, ctx->digest_size = 20, memcpy(ctx->h32, sha1_iv, sizeof sha1_iv);
    else if (hash == 256)
        ctx->block_size = 64, ctx->digest_size = 32, memcpy(ctx->h32, sha256_iv, sizeof sha256_iv);
    else if (hash == 512)
        ctx->block_size = 128, ctx->digest_size = 64, memcpy(ctx->h64, sha512_iv, sizeof sha512_iv);
    else
        return 0;
    return 1;
}

static void sha_block(sha_ctx *ctx)
{
    if (ctx->hash == 1)
        sha1_block(ctx->h32, ctx->buf);
    else if (ctx->hash == 256)
        sha256_block(ctx->h32, ctx->buf);
    else
        sha512_block(ctx->h64, ctx->buf);
    ctx->used = 0;
}

static void sha_update(sha_ctx *ctx, const u8 *data, u64 n)
{
    ctx->length += n;
    while (n > 0)
    {
        u32 take = ctx->block_size - ctx->used;
        if (take > n)
            take = (u32)n;
        memcpy(ctx->buf + ctx->used, data, take);
        ctx->used += take;
        data += take;
        n -= take;
        if (ctx->used == ctx->block_size)
            sha_block(ctx);
    }
}

static void sha_final(sha_ctx *ctx, u8 *out)
{
    // The bit length goes big-endian into a field of 8 bytes, 16 for SHA-512, whose upper half is
    // zero here.
    u64 bits = ctx->length * 8;
    u32 field = ctx->block_size / 8;
    u8 pad = 0x80;
    sha_update(ctx, &pad, 1);
    pad = 0;
    while (ctx->used != ctx->block_size - field)
        sha_update(ctx, &pad, 1);
    memset(ctx->buf + ctx->used, 0, field - 8);
    store_be(ctx->buf + ctx->block_size - 8, bits, 8);
    sha_block(ctx);
    for (u32 i = 0; i < ctx->digest_size; i++)
        out[i] = ctx->hash == 512 ? (u8)(ctx->h64[i / 8] >> (56 - 8 * (i % 8)))
                                  : (u8)(ctx->h32[i / 4] >> (24 - 8 * (i % 4)));
}

//
// HMAC and PBKDF2
//

// The inner and outer states after the padded key, ready for the message; 0 for an unknown hash.
static int hmac_init(sha_ctx *inner, sha_ctx *outer, int hash, const u8 *key, u64 keylen)
{
    u8 k[128] = {0}, pad[128];
    if (!sha_init(inner, hash))
        return 0;
    sha_init(outer, hash);
    if (keylen > inner->block_size)
    {
        sha_update(inner, key, keylen);
        sha_final(inner, k);
        sha_init(inner, hash);
    }
    else
        memcpy(k, key, keylen);
    for (u32 i = 0; i < inner->block_size; i++)
        pad[i] = k[i] ^ 0x36;
    sha_update(inner, pad, inner->block_size);
    for (u32 i = 0; i < outer->block_size; i++)
        pad[i] = k[i] ^ 0x5c;
    sha_update(outer, pad, outer->block_size);
    return 1;
}

static void hmac_final(const sha_ctx *outer, sha_ctx *inner, u8 *out)
{
    sha_ctx o = *outer;
    sha_final(inner, out);
    sha_update(&o, out, inner->digest_size);
    sha_final(&o, out);
}

EXPORT("pma_pbkdf2") int pma_pbkdf2(int hash,
                                    const u8 *password, int passwordLength,
                                    const u8 *salt, int saltLength,
                                    int iterations, u8 *output, int byteCount)
{
    sha_ctx inner, outer, ctx;
    if (iterations < 1 || !hmac_init(&inner, &outer, hash, password, (u32)passwordLength))
        return 1;

    u32 digest = inner.digest_size;
    u8 u[64], t[64], index[4];
    for (u32 block = 1, done = 0; done < (u32)byteCount; block++)
    {
        ctx = inner;
        sha_update(&ctx, salt, (u32)saltLength);
        store_be(index, block, 4);
        sha_update(&ctx, index, 4);
        hmac_final(&outer, &ctx, u);
        memcpy(t, u, digest);
        for (int i = 1; i < iterations; i++)
        {
            ctx = inner;
            sha_update(&ctx, u, digest);
            hmac_final(&outer, &ctx, u);
            for (u32 k = 0; k < digest; k++)
                t[k] ^= u[k];
        }
        u32 take = (u32)byteCount - done < digest ? (u32)byteCount - done : digest;
        memcpy(output + done, t, take);
        done += take;
    }
    return 0;
}
