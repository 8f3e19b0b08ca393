/* Stand-in for the OKPOS agent library OKDC.dll (OKDCManager.cs), built as libOKDC.so for Mono.
 * Exports the five cdecl functions of OKDCManager. Each request (EUC-KR JSON text, passed without a terminator or a
 * length: its end is the brace that closes the first '{') is POSTed as is to the POS stand-in
 * (stubs/Stubs, path /okdc) on 127.0.0.1, port from the environment variable OKDC_PORT (default 18090), and the
 * reply body is copied back. Return values: reply length (> 0), or
 *   -1 request not JSON, -2 cannot connect, -3 send failed, -4 no reply / timeout, -5 bad reply, -6 reply too long.
 * RegServerCallback keeps the callback (returns 1; -1 if the thread cannot start) and starts one thread that, until
 * UNRegServerCallback (which stops and joins it), asks the same POS stand-in for the next callback document
 * (GET /okdc/callback) every 200 ms and passes each one, in order, to the callback as (length, NUL-terminated text);
 * a second RegServerCallback only replaces the callback. The text is handed over as the stand-in sends it, UTF-8:
 * Mono on Linux marshals the char* into the agent's StringBuilder as UTF-8 (EUC-KR bytes would reach it as an empty
 * string), as Windows marshals the real OKDC.dll's ANSI (CP949) text. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <pthread.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <netinet/in.h>
#include <arpa/inet.h>

typedef void (*OKDC_CALLBACK)(int recvLen, char *recvData);
static OKDC_CALLBACK g_callback;
static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;   /* guards g_callback, g_running, g_thread */
static pthread_t g_thread;
static int g_running;

static int pos_port(void)
{
    const char *p = getenv("OKDC_PORT");
    return (p && atoi(p) > 0) ? atoi(p) : 18090;
}

static int pos_connect(int timeoutSec)
{
    struct sockaddr_in addr;
    struct timeval tv;
    int s = socket(AF_INET, SOCK_STREAM, 0);
    if (s < 0)
        return -1;
    tv.tv_sec = timeoutSec > 0 ? timeoutSec : 60;
    tv.tv_usec = 0;
    setsockopt(s, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof(tv));
    setsockopt(s, SOL_SOCKET, SO_SNDTIMEO, &tv, sizeof(tv));
    memset(&addr, 0, sizeof(addr));
    addr.sin_family = AF_INET;
    addr.sin_port = htons((unsigned short)pos_port());
    addr.sin_addr.s_addr = inet_addr("127.0.0.1");
    if (connect(s, (struct sockaddr *)&addr, sizeof(addr)) < 0) {
        close(s);
        return -1;
    }
    return s;
}

/* Length of the JSON object at the start of msg: up to the brace closing the first '{' (strings skipped). */
static int json_length(const char *msg)
{
    int i = 0, depth = 0, in_str = 0;
    while (msg[i] != '{') {
        if (msg[i] == '\0')
            return -1;
        i++;
    }
    for (;; i++) {
        char c = msg[i];
        if (c == '\0')
            return -1;
        if (in_str) {
            if (c == '\\')
                i++;
            else if (c == '"')
                in_str = 0;
        } else if (c == '"') {
            in_str = 1;
        } else if (c == '{') {
            depth++;
        } else if (c == '}' && --depth == 0) {
            return i + 1;
        }
    }
}

static int send_all(int s, const char *buf, int len)
{
    while (len > 0) {
        ssize_t n = send(s, buf, len, 0);
        if (n <= 0)
            return -1;
        buf += n;
        len -= (int)n;
    }
    return 0;
}

int CheckConnect(void)
{
    int s = pos_connect(5);
    if (s < 0)
        return -2;
    close(s);
    return 1;
}

/* One HTTP/1.0 exchange with the POS stand-in (len bytes of data as the body). Returns the reply status, with
 * *body = the reply body (malloc'd, NUL-terminated, in a buffer of at least 64 KiB; the caller frees it) and
 * *bodyLen its length, or -2 cannot connect, -3 send failed, -4 no reply / timeout, -5 bad reply. */
static int pos_http(const char *method, const char *path, const char *data, int len, int timeoutSec,
                    char **body, int *bodyLen)
{
    char head[256], *reply = NULL, *p;
    int s, total = 0, cap = 65536, status;
    ssize_t n;

    if ((s = pos_connect(timeoutSec)) < 0)
        return -2;
    snprintf(head, sizeof(head),
             "%s %s HTTP/1.0\r\nHost: 127.0.0.1:%d\r\nContent-Type: application/json; charset=euc-kr\r\n"
             "Content-Length: %d\r\nConnection: close\r\n\r\n", method, path, pos_port(), len);
    if (send_all(s, head, (int)strlen(head)) < 0 || send_all(s, data, len) < 0) {
        close(s);
        return -3;
    }
    reply = malloc(cap + 1);
    while (reply && (n = recv(s, reply + total, cap - total, 0)) > 0) {
        total += (int)n;
        if (total == cap) {
            char *bigger = realloc(reply, (cap *= 2) + 1);
            if (!bigger)
                free(reply);
            reply = bigger;
        }
    }
    close(s);
    if (!reply || total == 0) {
        free(reply);
        return -4;
    }
    reply[total] = '\0';
    p = strstr(reply, "\r\n\r\n");
    if (strncmp(reply, "HTTP/1.", 7) != 0 || !p || (status = atoi(reply + 9)) <= 0) {
        free(reply);
        return -5;
    }
    p += 4;
    *bodyLen = total - (int)(p - reply);
    memmove(reply, p, *bodyLen + 1);
    *body = reply;
    return status;
}

int RequestPosTimeOut(const char *inputMsg, char *outputMsg, int maxOutputMsgSize, int timeoutSec)
{
    char *body;
    int len = json_length(inputMsg), bodyLen, status;

    if (len < 0)
        return -1;
    if ((status = pos_http("POST", "/okdc", inputMsg, len, timeoutSec, &body, &bodyLen)) < 0)
        return status;
    if (status != 200 || bodyLen > maxOutputMsgSize) {
        free(body);
        return status != 200 ? -5 : -6;
    }
    memcpy(outputMsg, body, bodyLen);
    free(body);
    return bodyLen;
}

int RequestPos(const char *inputMsg, char *outputMsg, int maxOutputMsgSize)
{
    return RequestPosTimeOut(inputMsg, outputMsg, maxOutputMsgSize, 60);
}

/* The callback thread: one GET /okdc/callback every 200 ms, each document given to the callback of the moment. */
static void *callback_loop(void *arg)
{
    char *body;
    int bodyLen, status, run;
    OKDC_CALLBACK cb;

    (void)arg;
    for (;;) {
        pthread_mutex_lock(&g_lock);
        run = g_running && pthread_equal(g_thread, pthread_self());
        pthread_mutex_unlock(&g_lock);
        if (!run)
            return NULL;
        if ((status = pos_http("GET", "/okdc/callback", NULL, 0, 5, &body, &bodyLen)) >= 0) {
            pthread_mutex_lock(&g_lock);
            cb = g_callback;
            pthread_mutex_unlock(&g_lock);
            /* body: NUL-terminated, with room after it should the marshaller copy the StringBuilder back */
            if (status == 200 && bodyLen > 0 && cb)
                cb(bodyLen, body);
            free(body);
        }
        usleep(200000);
    }
}

int RegServerCallback(const char *userId, OKDC_CALLBACK lpCallbackFunc)
{
    int ret = 1;
    (void)userId;
    pthread_mutex_lock(&g_lock);
    g_callback = lpCallbackFunc;
    if (!g_running) {
        g_running = pthread_create(&g_thread, NULL, callback_loop, NULL) == 0;
        ret = g_running ? 1 : -1;
    }
    pthread_mutex_unlock(&g_lock);
    return ret;
}

int UNRegServerCallback(void)
{
    int running;
    pthread_t t;
    pthread_mutex_lock(&g_lock);
    running = g_running;
    t = g_thread;
    g_running = 0;
    g_callback = NULL;
    pthread_mutex_unlock(&g_lock);
    if (running)
        pthread_join(t, NULL);
    return 1;
}
