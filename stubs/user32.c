/* Stand-in for Windows' user32.dll under Mono: the four functions that TorraNex calls, handed on
   to Mono's own window layer, the internal class System.Windows.Forms.XplatUI (X11). */
#include <string.h>
#include <mono/metadata/appdomain.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/class.h>
#include <mono/metadata/object.h>
#include <mono/metadata/threads.h>

typedef struct { void *hwnd; int message; void *wParam, *lParam; int time, pt_x, pt_y; } MSG;

static MonoClass *swf(const char *name)
{
    return mono_class_from_name(mono_image_loaded("System.Windows.Forms"), "System.Windows.Forms", name);
}

static MonoObject *call(MonoClass *c, const char *name, int n, void *obj, void **args)
{
    return mono_runtime_invoke(mono_class_get_method_from_name(c, name, n), obj, args, NULL);
}

static void *xplat(const char *name, int n, void **args)
{
    return *(void **)mono_object_unbox(call(swf("XplatUI"), name, n, NULL, args));
}

void *SetParent(void *hWndChild, void *hWndNewParent)
{
    return xplat("SetParent", 2, (void *[]) { &hWndChild, &hWndNewParent });
}

void *GetParent(void *hWnd)
{
    MonoBoolean with_owner = 0;
    return xplat("GetParent", 2, (void *[]) { &hWnd, &with_owner });
}

void *SendMessageW(void *hWnd, int Msg, void *wParam, void *lParam)
{
    return xplat("SendMessage", 4, (void *[]) { &hWnd, &Msg, &wParam, &lParam });
}

/* PM_REMOVE only: takes the first message posted to hWnd or one of its children within [min, max]
   from this thread's queue, leaves every other event in its order, and never waits. */
int PeekMessage(MSG *msg, void *hWnd, unsigned min, unsigned max, unsigned remove)
{
    MonoObject *queue = call(swf("XplatUI"), "StartLoop", 1, NULL, (void *[]) { mono_thread_current() });
    MonoClass *q = mono_object_get_class(queue), *x11 = swf("XplatUIX11");
    int n = *(int *)mono_object_unbox(call(q, "get_Count", 0, queue, NULL)), found = 0, i;
    int size = mono_class_value_size(swf("XEvent"), NULL);
    void *events[n + 1][size / sizeof(void *)];
    void *post, *w;
    mono_field_static_get_value(mono_class_vtable(mono_domain_get(), x11), mono_class_get_field_from_name(x11, "PostAtom"), &post);
    for (i = 0; i < n; i++)
        memcpy(events[i], mono_object_unbox(call(q, "Dequeue", 0, queue, NULL)), size);
    for (i = 0; i < n; i++)
    {
        void **e = events[i]; /* type, serial, send_event, display, window, message_type, format, ptr1..ptr5 */
        int hit = !found && *(int *)e == 33 && e[5] == post && (unsigned)(size_t)e[8] >= min && (unsigned)(size_t)e[8] <= max;
        for (w = e[7]; hit && w && w != hWnd; w = GetParent(w));
        if (hit && w)
        {
            memset(msg, 0, sizeof *msg);
            msg->hwnd = e[7];
            msg->message = (int)(size_t)e[8];
            msg->wParam = e[9];
            msg->lParam = e[10];
            found = 1;
        }
        else
            call(q, "Enqueue", 1, queue, (void *[]) { e });
    }
    return found;
}
