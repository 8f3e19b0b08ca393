#!/usr/bin/python3
# Stand-in for the update server that AutoUpdate.exe (001_AutoUpdate) talks to:
#  - HTTP: the update document (Program.cs url, e.g. /update/updatecheck.json), served from data/http/
#  - FTP : the update zip named by the document's FileName, served read-only from data/ftp/
# The served document is the data file with FtpIp/FtpPort set to where this stand-in's FTP listens;
# the FTP login is the document's UserName/Password. Listens on 127.0.0.1 only.
# Everything it is sent (HTTP requests, FTP commands) is kept in received.log (or the 4th argument).
# Needs Debian's python3-pyftpdlib: run with /usr/bin/python3.
# Usage: update_stub.py HTTP_PORT FTP_PORT [DATA_DIR] [LOG_FILE]
import json, logging, os, sys, threading
from http.server import HTTPServer, BaseHTTPRequestHandler
from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer

HOST = "127.0.0.1"
here = os.path.dirname(os.path.abspath(__file__))
http_port, ftp_port = int(sys.argv[1]), int(sys.argv[2])
data = os.path.abspath(sys.argv[3]) if len(sys.argv) > 3 else os.path.join(here, "data")
logfile = sys.argv[4] if len(sys.argv) > 4 else os.path.join(here, "received.log")
logging.basicConfig(filename=logfile, level=logging.DEBUG, format="%(asctime)s %(name)s %(message)s")
log = logging.getLogger("http")


def document(path):
    """The data file under data/http/ for this URL path (None when absent), FTP address filled in."""
    f = os.path.normpath(os.path.join(data, "http", path.split("?")[0].lstrip("/")))
    if not f.startswith(os.path.join(data, "http")) or not os.path.isfile(f):
        return None
    doc = json.load(open(f, encoding="utf-8"))
    if "FtpPort" in doc:
        doc["FtpIp"], doc["FtpPort"] = HOST, ftp_port
    return doc


class Http(BaseHTTPRequestHandler):
    def do_GET(self):
        log.info("%s %s %s", self.command, self.path, dict(self.headers))
        doc = document(self.path)
        body = json.dumps(doc if doc is not None else {"error": "not found"}, ensure_ascii=False).encode("utf-8")
        self.send_response(200 if doc is not None else 404)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, fmt, *args):
        log.info(fmt, *args)


class Ftp(FTPHandler):
    # Mono's FtpWebRequest sends SIZE without TYPE I; pyftpdlib refuses SIZE in ASCII mode.
    def ftp_SIZE(self, path):
        current, self._current_type = self._current_type, "i"
        try:
            return super().ftp_SIZE(path)
        finally:
            self._current_type = current


# FTP users: every UserName/Password found in the documents under data/http/
auth = DummyAuthorizer()
for root, _, files in os.walk(os.path.join(data, "http")):
    for name in files:
        doc = json.load(open(os.path.join(root, name), encoding="utf-8"))
        if doc.get("UserName") and not auth.has_user(doc["UserName"]):
            auth.add_user(doc["UserName"], doc.get("Password", ""), os.path.join(data, "ftp"), perm="elr")
Ftp.authorizer = auth

httpd = HTTPServer((HOST, http_port), Http)
ftpd = FTPServer((HOST, ftp_port), Ftp)
threading.Thread(target=httpd.serve_forever, daemon=True).start()
print(f"update stand-in: http://{HOST}:{http_port}/update/updatecheck.json  ftp://{HOST}:{ftp_port}/", flush=True)
ftpd.serve_forever()
