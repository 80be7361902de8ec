/* Part of the stand-ins of stubs/vendor: how they find PostMessageW of the user32 stand-in
 * (libuser32.so), through which they post their window messages. */
typedef intptr_t (*post_fn)(void *, unsigned int, intptr_t, intptr_t);

/* PostMessageW of libuser32.so: the copy beside this library, else one the loader finds. */
static post_fn find_post(void)
{
    static post_fn fn;
    Dl_info info;
    char path[4096];
    void *h = NULL;
    if (fn)
        return fn;
    if (dladdr((void *)find_post, &info) && info.dli_fname && strlen(info.dli_fname) < sizeof path - 16) {
        char *slash;
        strcpy(path, info.dli_fname);
        slash = strrchr(path, '/');
        strcpy(slash ? slash + 1 : path, "libuser32.so");
        h = dlopen(path, RTLD_NOW);
    }
    if (!h)
        h = dlopen("libuser32.so", RTLD_NOW);
    if (h)
        fn = (post_fn)dlsym(h, "PostMessageW");
    return fn;
}
