# Stand-in for the IP-lookup web service (iframe.ip138.com), served on this machine as the HTTP
# proxy that http_proxy names. It answers from the request itself: the caller's own address.
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        self.rfile.read(int(self.headers.get('Content-Length') or 0))
        if self.headers.get('Host') != 'iframe.ip138.com':
            return self.send_error(404)
        if self.path.endswith('/ipcity.asp'):
            body = 'location.href="http://iframe.ip138.com/ic.asp"'
        else:
            body = '<center>Your IP: [%s]</center>' % self.client_address[0]
        data = body.encode()
        self.send_response(200)
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)


HTTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()
