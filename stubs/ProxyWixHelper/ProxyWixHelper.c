/*
 * Stand-in for the installer's native helper ProxyWixHelper.dll (038's ProxyWixHelperGlue calls
 * it), built as libProxyWixHelper.so for Mono. Every export gets the caller's log callback
 * (UTF-16 text) first. The licence checks always refuse: no key is valid, the trial is not
 * allowed, no key is installed. The service account check only asks for an account name; it
 * creates no account. Strings handed back are UTF-16, malloc'ed: the runtime frees them.
 */
#include <stdlib.h>
#include <string.h>
#include <uchar.h>

typedef void (*log_message)(const char16_t *message);

static char16_t *copy(const char16_t *text)
{
    size_t length = 0;
    while (text[length])
        length++;
    char16_t *result = malloc((length + 1) * sizeof(char16_t));
    memcpy(result, text, (length + 1) * sizeof(char16_t));
    return result;
}

int License_GatewayIs30DayAllowed(log_message log)
{
    log(u"License_GatewayIs30DayAllowed: the licence stand-in allows no trial");
    return 0;
}

int License_GatewayValidateOneKey(log_message log, const char16_t *key)
{
    log(u"License_GatewayValidateOneKey: the licence stand-in accepts no key");
    return 0;
}

int License_GatewayCheckAllLicenseKeys(log_message log, const char16_t *keys)
{
    log(u"License_GatewayCheckAllLicenseKeys: the licence stand-in accepts no key");
    return 0;
}

void License_GatewayFindExistingLicenseKeys(log_message log, char16_t **keys)
{
    log(u"License_GatewayFindExistingLicenseKeys: no key is installed");
    *keys = copy(u"");
}

/* 1: the account may be used; 0: it may not, with the reason in *error. */
int AccountValidation_ProcessUserAccount(log_message log, int service, const char16_t *name,
    const char16_t *password, void *window, char16_t **error)
{
    if (name == NULL || name[0] == 0)
    {
        *error = copy(u"Please enter the account the service runs as.");
        return 0;
    }
    log(u"AccountValidation_ProcessUserAccount: account accepted");
    *error = NULL;
    return 1;
}
