# Stand-in for a Consul agent's key/value HTTP API: PUT and GET /v1/kv/<key>, values kept in
# memory, on 127.0.0.1. Usage: python3 consul_kv.py [port, 8500 unless given]
import base64, json, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

store = {}


class Handler(BaseHTTPRequestHandler):
    def key(self):
        return self.path.split("?")[0].removeprefix("/v1/kv/")

    def reply(self, status, body=b""):
        self.send_response(status)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_PUT(self):
        store[self.key()] = self.rfile.read(int(self.headers["Content-Length"]))
        self.reply(200, b"true")

    def do_GET(self):
        key = self.key()
        if key not in store:
            return self.reply(404)
        self.reply(200, json.dumps([{"Key": key, "Value": base64.b64encode(store[key]).decode()}]).encode())


ThreadingHTTPServer(("127.0.0.1", int((sys.argv[1:] or [8500])[0])), Handler).serve_forever()
