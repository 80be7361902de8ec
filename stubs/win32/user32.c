/*
 * Stand-in for Windows user32.dll (built as out/libuser32.so), for running under Mono on Linux.
 * SendMessage and PostMessage hand the message to Mono's own Windows Forms (XplatUI.SendMessage /
 * XplatUI.PostMessage) through the Mono embedding API, found with dlsym in the running mono:
 * SendMessage runs the window procedure on the window's thread and returns its result (through
 * Control.Invoke when called from another thread), PostMessage queues the message. Any thread may
 * call them, native threads of other stand-ins too (they are attached to the runtime).
 * FindWindow and IsWindow look at this process's windows; the rest do what can be done here.
 */
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <strings.h>

#define API(X) X(get_root_domain) X(image_loaded) X(class_from_name) \
	X(class_get_method_from_name) X(runtime_invoke) X(object_unbox) X(string_to_utf8) X(free) \
	X(value_box) X(array_new) X(get_object_class) X(get_intptr_class) X(array_addr_with_size) \
	X(gc_wbarrier_set_arrayref) X(method_get_object) X(type_get_object) X(class_get_type) X(get_corlib) \
	X(threads_attach_coop) X(threads_detach_coop)
#define DECL(n) static void *(*n)();
API(DECL)

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static void *dom, *img, *c_msg, *c_wndproc, *m_send, *m_post, *m_active, *m_hwnd, *m_from, *m_invreq,
	*m_invoke, *m_forms, *m_count, *m_item, *m_text, *m_handle, *m_mkdelegate;

static void *method(const char *ns, const char *cls, const char *name, int n)
{
	void *c = class_from_name(img, ns, cls);
	return c ? class_get_method_from_name(c, name, n) : 0;
}

/* Attaches the calling thread to Mono (first of all: the embedding API needs it) and looks the
 * Windows Forms members up once Windows Forms is loaded. */
static int ready(void **st)
{
	pthread_mutex_lock(&lock);
	if (!dom) {
#define LOAD(n) if (!(n = dlsym(RTLD_DEFAULT, "mono_" #n))) goto out;
		API(LOAD)
		dom = get_root_domain();
	}
out:
	pthread_mutex_unlock(&lock);
	if (!dom)
		return 0;
	st[1] = threads_attach_coop(dom, st);
	st[2] = st;
	pthread_mutex_lock(&lock);
	if (!m_mkdelegate && (img = image_loaded("System.Windows.Forms"))) {
		c_msg = class_from_name(img, "System.Windows.Forms", "Msg");
		c_wndproc = class_from_name(img, "System.Windows.Forms", "XplatUIDriver/WndProc");
		m_send = method("System.Windows.Forms", "XplatUI", "SendMessage", 4);
		m_post = method("System.Windows.Forms", "XplatUI", "PostMessage", 4);
		m_active = method("System.Windows.Forms", "XplatUI", "GetActive", 0);
		m_hwnd = method("System.Windows.Forms", "Hwnd", "ObjectFromHandle", 1);
		m_from = method("System.Windows.Forms", "Control", "FromHandle", 1);
		m_invreq = method("System.Windows.Forms", "Control", "get_InvokeRequired", 0);
		m_invoke = method("System.Windows.Forms", "Control", "Invoke", 2);
		m_text = method("System.Windows.Forms", "Control", "get_Text", 0);
		m_handle = method("System.Windows.Forms", "Control", "get_Handle", 0);
		m_forms = method("System.Windows.Forms", "Application", "get_OpenForms", 0);
		/* this[int], declared before this[string]: the first one-argument get_Item. */
		m_item = method("System.Windows.Forms", "FormCollection", "get_Item", 1);
		img = get_corlib();
		m_count = method("System.Collections", "ReadOnlyCollectionBase", "get_Count", 0);
		m_mkdelegate = method("System", "Delegate", "CreateDelegate", 2);
	}
	pthread_mutex_unlock(&lock);
	return m_mkdelegate != 0;
}

/* ready and done bracket each call, as Mono's own native-to-managed wrappers do: the thread (new,
 * or a P/Invoke caller in GC-safe state) is attached and GC-unsafe in between, and afterwards back
 * as it was; st (on the caller's stack) holds the cookie, the former domain and "entered". done
 * gives back r, worked out before it is called. */
static intptr_t done(void **st, intptr_t r)
{
	if (st[2])
		threads_detach_coop(st[1], st);
	return r;
}

/* Runs a managed method; NULL when it throws. */
static void *call(void *m, void *obj, void **args)
{
	void *exc = 0, *r = runtime_invoke(m, obj, args, &exc);
	return exc ? 0 : r;
}

static intptr_t unbox_ptr(void *o)
{
	return o ? *(intptr_t *)object_unbox(o) : 0;
}

intptr_t SendMessage(void *hWnd, unsigned int Msg, intptr_t wParam, intptr_t lParam)
{
	void *args[] = { &hWnd, &Msg, &wParam, &lParam }, *ctl, *req;
	void *st[3] = { 0 };
	if (!ready(st))
		return done(st, 0);
	ctl = call(m_from, 0, args);
	req = ctl ? call(m_invreq, ctl, 0) : 0;
	if (req && *(char *)object_unbox(req)) {
		/* Another thread: Control.Invoke(XplatUI.SendMessage, {hWnd, Msg, wParam, lParam}). */
		void *box[] = { value_box(dom, get_intptr_class(), &hWnd), value_box(dom, c_msg, &Msg),
			value_box(dom, get_intptr_class(), &wParam), value_box(dom, get_intptr_class(), &lParam) };
		void *arr = array_new(dom, get_object_class(), (uintptr_t)4), *del;
		void *mk[] = { type_get_object(dom, class_get_type(c_wndproc)), method_get_object(dom, m_send, 0) };
		for (uintptr_t i = 0; i < 4; i++)
			gc_wbarrier_set_arrayref(arr, array_addr_with_size(arr, (int)sizeof(void *), i), box[i]);
		del = call(m_mkdelegate, 0, mk);
		void *inv[] = { del, arr };
		return done(st, del ? unbox_ptr(call(m_invoke, ctl, inv)) : 0);
	}
	return done(st, unbox_ptr(call(m_send, 0, args)));
}

intptr_t PostMessage(void *hWnd, unsigned int Msg, intptr_t wParam, intptr_t lParam)
{
	void *args[] = { &hWnd, &Msg, &wParam, &lParam }, *r;
	void *st[3] = { 0 };
	if (!ready(st) || !(r = call(m_post, 0, args)))
		return done(st, 0);
	return done(st, *(char *)object_unbox(r));
}

/* The class name is not looked at (Windows class names do not exist here): with no title, nothing
 * is found; otherwise the first open form whose text equals the title, ignoring case. */
intptr_t FindWindow(const char *lpClassName, const char *lpWindowName)
{
	void *forms, *form, *text;
	void *st[3] = { 0 };
	intptr_t found = 0;
	if (!lpWindowName || !ready(st) || !(forms = call(m_forms, 0, 0)))
		return done(st, 0);
	for (int i = 0, n = *(int *)object_unbox(call(m_count, forms, 0)); i < n && !found; i++) {
		void *arg[] = { &i };
		if (!(form = call(m_item, forms, arg)) || !(text = call(m_text, form, 0)))
			continue;
		char *s = string_to_utf8(text);
		if (!strcasecmp(s, lpWindowName))
			found = unbox_ptr(call(m_handle, form, 0));
		free(s);
	}
	return done(st, found);
}

int IsWindow(void *hWnd)
{
	void *args[] = { &hWnd };
	void *st[3] = { 0 };
	return done(st, ready(st) && call(m_hwnd, 0, args) != 0);
}

intptr_t GetForegroundWindow(void)
{
	void *st[3] = { 0 };
	return done(st, ready(st) ? unbox_ptr(call(m_active, 0, 0)) : 0);
}

/* No window menus here. */
intptr_t GetSystemMenu(void *hWnd, int bRevert)
{
	return 0;
}

int EnableMenuItem(void *hMenu, unsigned int uIDEnableItem, unsigned int uEnable)
{
	return -1;
}

int DestroyIcon(void *hIcon)
{
	return 1;
}

/* The machine is not logged off or shut down from here: refused as without the privilege. */
int ExitWindowsEx(int uFlags, int dwReason)
{
	return 0;
}

intptr_t SendMessageA(void *, unsigned int, intptr_t, intptr_t) __attribute__((alias("SendMessage")));
intptr_t SendMessageW(void *, unsigned int, intptr_t, intptr_t) __attribute__((alias("SendMessage")));
intptr_t PostMessageA(void *, unsigned int, intptr_t, intptr_t) __attribute__((alias("PostMessage")));
intptr_t PostMessageW(void *, unsigned int, intptr_t, intptr_t) __attribute__((alias("PostMessage")));
intptr_t FindWindowA(const char *, const char *) __attribute__((alias("FindWindow")));
