#!/usr/bin/env python3
# SMS gateway stand-in: MasterService.sendSMS calls an outside SMS gateway over HTTP; the web server runs with
# http_proxy pointing here, so this small HTTP server receives that request (GET with an absolute URL, or a POST).
# It records each message (the phone and text parameters of the query string or form body) as one line in the log
# named on the command line, and answers 200.  Usage: sms_gateway.py PORT LOGFILE
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, parse_qs

PORT, LOG = int(sys.argv[1]), sys.argv[2]


class Handler(BaseHTTPRequestHandler):
    def answer(self, body=b""):
        q = parse_qs(urlsplit(self.path).query)
        q.update(parse_qs(body.decode("utf-8", "replace")))
        with open(LOG, "a", encoding="utf-8") as f:
            f.write("phone=%s\ttext=%s\n" % (q.get("phone", [""])[0], q.get("text", [""])[0]))
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", "2")
        self.end_headers()
        self.wfile.write(b"OK")

    def do_GET(self):
        self.answer()

    def do_POST(self):
        self.answer(self.rfile.read(int(self.headers.get("Content-Length") or 0)))

    def log_message(self, *args):
        pass


ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
