#!/usr/bin/env python3
"""Stand-in for the maker's web service, which these machines cannot reach.

A small HTTP server on 127.0.0.1 (port 8787, or the first argument) for the [online] URLs of gui.cfg:
  /versions  the versions file that OnlineUpdate reads: online/versions.cfg, edited by hand
  /check     the remote credentials check: OK when uid and password match a line "uid = password"
             of online/registered.cfg, else BAD
  /update, /help  plain pages
Each request is logged on standard error, so a person sees the update and help links being opened.
"""
import os
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlparse

HERE = os.path.join(os.path.dirname(os.path.abspath(__file__)), 'online')


def registered():
    entries = {}
    with open(os.path.join(HERE, 'registered.cfg')) as f:
        for line in f:
            if '=' in line and not line.lstrip().startswith('#'):
                uid, password = line.split('=', 1)
                entries[uid.strip()] = password.strip()
    return entries


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        query = {k: v[0] for k, v in parse_qs(url.query).items()}
        if url.path == '/versions':
            with open(os.path.join(HERE, 'versions.cfg'), 'rb') as f:
                body = f.read()
        elif url.path == '/check':
            uid, password = query.get('uid', ''), query.get('password', '')
            body = b'OK' if uid and registered().get(uid) == password else b'BAD'
        elif url.path in ('/update', '/help'):
            body = ('<html><body><h1>%s</h1><p>%s</p></body></html>' % (url.path[1:], url.query)).encode()
        else:
            self.send_error(404)
            return
        self.send_response(200)
        self.send_header('Content-Type', 'text/html' if body.startswith(b'<') else 'text/plain')
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == '__main__':
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8787
    HTTPServer(('127.0.0.1', port), Handler).serve_forever()
