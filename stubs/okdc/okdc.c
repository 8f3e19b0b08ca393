/* Stand-in for the OKPOS agent library OKDC.dll (OKDCManager.cs), built as libOKDC.so for Mono.
 * Exports the five cdecl functions of OKDCManager. Each request (EUC-KR JSON text, passed without a terminator or a
 * length: its end is the brace that closes the first '{') is POSTed as is to the POS stand-in
 * (stubs/Stubs, path /okdc) on 127.0.0.1, port from the environment variable OKDC_PORT (default 18090), and the
 * reply body is copied back. Return values: reply length (> 0), or
 *   -1 request not JSON, -2 cannot connect, -3 send failed, -4 no reply / timeout, -5 bad reply, -6 reply too long.
 * RegServerCallback only keeps the callback (returns 1); this stand-in never calls it. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <netinet/in.h>
#include <arpa/inet.h>

typedef void (*OKDC_CALLBACK)(int recvLen, char *recvData);
static OKDC_CALLBACK g_callback;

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

int RequestPosTimeOut(const char *inputMsg, char *outputMsg, int maxOutputMsgSize, int timeoutSec)
{
    char head[256], *reply = NULL, *body;
    int len = json_length(inputMsg), s, total = 0, cap = 65536, bodyLen;
    ssize_t n;

    if (len < 0)
        return -1;
    if ((s = pos_connect(timeoutSec)) < 0)
        return -2;
    snprintf(head, sizeof(head),
             "POST /okdc HTTP/1.0\r\nHost: 127.0.0.1:%d\r\nContent-Type: application/json; charset=euc-kr\r\n"
             "Content-Length: %d\r\nConnection: close\r\n\r\n", pos_port(), len);
    if (send_all(s, head, (int)strlen(head)) < 0 || send_all(s, inputMsg, len) < 0) {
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
    body = strstr(reply, "\r\n\r\n");
    if (strncmp(reply, "HTTP/1.", 7) != 0 || strncmp(reply + 9, "200", 3) != 0 || !body) {
        free(reply);
        return -5;
    }
    body += 4;
    bodyLen = total - (int)(body - reply);
    if (bodyLen > maxOutputMsgSize) {
        free(reply);
        return -6;
    }
    memcpy(outputMsg, body, bodyLen);
    free(reply);
    return bodyLen;
}

int RequestPos(const char *inputMsg, char *outputMsg, int maxOutputMsgSize)
{
    return RequestPosTimeOut(inputMsg, outputMsg, maxOutputMsgSize, 60);
}

int RegServerCallback(const char *userId, OKDC_CALLBACK lpCallbackFunc)
{
    (void)userId;
    g_callback = lpCallbackFunc;
    return 1;
}

int UNRegServerCallback(void)
{
    g_callback = NULL;
    return 1;
}
