/* Stand-in for the web viewer's native key-agreement library (WebOpenssl_x64.dll), which can't be
   had: Diffie-Hellman sessions over the caller's group, done by libcrypto's big numbers. Public
   values and secrets are unsigned big-endian, left-padded to the prime's length. */
#include <pthread.h>
#include <stdlib.h>
#include <openssl/bn.h>

enum { WEBOPENSSL_SUCCESS = 0, WEBOPENSSL_ERR_SYSTEM = 1001, WEBOPENSSL_ERR_NO_SESSION = 1002,
       WEBOPENSSL_ERR_BUFFER = 1003, WEBOPENSSL_BAD_PARAMS = 1004 };
#define MAX_SESSIONS 1024

typedef struct { BIGNUM *p, *g, *x; int l; } dh;

static dh *sessions[MAX_SESSIONS];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static void dh_free(dh *d)
{
    BN_free(d->p);
    BN_free(d->g);
    BN_clear_free(d->x);
    free(d);
}

static dh *find(int id)
{
    return id >= 0 && id < MAX_SESSIONS ? sessions[id] : NULL;
}

int webopenssl_dh_create(int *id, const unsigned char *p, int p_size, const unsigned char *g, int g_size, int l)
{
    if (!p || !g || p_size <= 0 || g_size <= 0)
        return WEBOPENSSL_BAD_PARAMS;
    dh *d = calloc(1, sizeof *d);
    if (!d)
        return WEBOPENSSL_ERR_SYSTEM;
    d->p = BN_bin2bn(p, p_size, NULL);
    d->g = BN_bin2bn(g, g_size, NULL);
    BIGNUM *top = d->p ? BN_dup(d->p) : NULL;
    /* g must lie in [2, p-2], the private value between 1 and the prime's length in bits. */
    int ok = d->g && top && BN_sub_word(top, 1) && BN_cmp(d->g, top) < 0 && !BN_is_zero(d->g) && !BN_is_one(d->g)
        && l > 1 && l < BN_num_bits(d->p);
    BN_free(top);
    if (!ok) {
        dh_free(d);
        return WEBOPENSSL_BAD_PARAMS;
    }
    d->l = l;
    pthread_mutex_lock(&lock);
    int i = 0;
    while (i < MAX_SESSIONS && sessions[i])
        i++;
    if (i < MAX_SESSIONS)
        sessions[i] = d;
    pthread_mutex_unlock(&lock);
    if (i == MAX_SESSIONS) {
        dh_free(d);
        return WEBOPENSSL_ERR_SYSTEM;
    }
    *id = i;
    return WEBOPENSSL_SUCCESS;
}

/* Without a buffer of the prime's length: 1003, and that length in *size. */
static int size_check(dh *d, const unsigned char *buf, int cap, int *size)
{
    if (!d)
        return WEBOPENSSL_ERR_NO_SESSION;
    *size = BN_num_bytes(d->p);
    return !buf || cap < *size ? WEBOPENSSL_ERR_BUFFER : WEBOPENSSL_SUCCESS;
}

int webopenssl_dh_create_key_exchange(int id, unsigned char *buf, int cap, int *size)
{
    pthread_mutex_lock(&lock);
    dh *d = find(id);
    int result = size_check(d, buf, cap, size);
    if (result == WEBOPENSSL_SUCCESS) {
        BIGNUM *x = BN_new(), *y = BN_new();
        BN_CTX *ctx = BN_CTX_new();
        int ok = x && y && ctx;
        do
            ok = ok && BN_rand(x, d->l, BN_RAND_TOP_ANY, BN_RAND_BOTTOM_ANY);
        while (ok && (BN_is_zero(x) || BN_is_one(x)));
        ok = ok && BN_mod_exp(y, d->g, x, d->p, ctx) && BN_bn2binpad(y, buf, *size) == *size;
        if (ok) {
            BN_clear_free(d->x);
            d->x = x;
            x = NULL;
        }
        BN_clear_free(x);
        BN_free(y);
        BN_CTX_free(ctx);
        result = ok ? WEBOPENSSL_SUCCESS : WEBOPENSSL_ERR_SYSTEM;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

/* The peer's value must lie in [2, p-2]; the secret is peer^x mod p. */
int webopenssl_dh_decrypt_key_exchange(int id, const unsigned char *peer, int peer_size, unsigned char *buf, int cap, int *size)
{
    pthread_mutex_lock(&lock);
    dh *d = find(id);
    int result = size_check(d, buf, cap, size);
    if (result == WEBOPENSSL_SUCCESS) {
        BIGNUM *y = peer && peer_size > 0 ? BN_bin2bn(peer, peer_size, NULL) : NULL;
        BIGNUM *top = BN_dup(d->p), *s = BN_new();
        BN_CTX *ctx = BN_CTX_new();
        result = WEBOPENSSL_BAD_PARAMS;
        if (d->x && y && top && BN_sub_word(top, 1) && BN_cmp(y, top) < 0 && !BN_is_zero(y) && !BN_is_one(y))
            result = s && ctx && BN_mod_exp(s, y, d->x, d->p, ctx) && BN_bn2binpad(s, buf, *size) == *size
                ? WEBOPENSSL_SUCCESS : WEBOPENSSL_ERR_SYSTEM;
        BN_free(y);
        BN_free(top);
        BN_clear_free(s);
        BN_CTX_free(ctx);
    }
    pthread_mutex_unlock(&lock);
    return result;
}

int webopenssl_dh_destroy(int id)
{
    pthread_mutex_lock(&lock);
    dh *d = find(id);
    if (d)
        sessions[id] = NULL;
    pthread_mutex_unlock(&lock);
    if (!d)
        return WEBOPENSSL_ERR_NO_SESSION;
    dh_free(d);
    return WEBOPENSSL_SUCCESS;
}
