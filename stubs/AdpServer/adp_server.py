#!/usr/bin/env python3
# A stand-in for ADP Workforce Now's web service, which can't be had here.
# It answers the two requests of MelnoLio's ADP sync from a JSON data file given on the command
# line (read again on every request, so the file may change while it runs):
#   GET /hr/v2/workers?$top=N&$skip=M          -> {"workers": <data "workers"[M:M+N]>}
#   GET /core/v1/organization-departments      -> {"organizationDepartments": <data "organizationDepartments">}
# $skip and $top slice either list; a slice with nothing in it answers 204 No Content, as ADP does
# past the last page. Any other path answers 404. Bound to 127.0.0.1.
# Usage: python3 adp_server.py DATAFILE [PORT]   (PORT defaults to 8091)
import json
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

RESOURCES = {
    "/hr/v2/workers": "workers",
    "/core/v1/organization-departments": "organizationDepartments",
}


class Handler(BaseHTTPRequestHandler):
    data_file = None

    def do_GET(self):
        parts = urlsplit(self.path)
        key = RESOURCES.get(parts.path.rstrip("/"))
        if key is None:
            self.send_error(404)
            return
        with open(self.data_file, encoding="utf-8") as f:
            items = json.load(f).get(key, [])
        query = parse_qs(parts.query)
        skip = int(query.get("$skip", ["0"])[0])
        top = query.get("$top")
        items = items[skip:skip + int(top[0])] if top else items[skip:]
        if not items:
            self.send_response(204)
            self.end_headers()
            return
        body = json.dumps({key: items}).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


def main():
    if len(sys.argv) < 2:
        sys.exit("usage: adp_server.py DATAFILE [PORT]")
    Handler.data_file = sys.argv[1]
    port = int(sys.argv[2]) if len(sys.argv) > 2 else 8091
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()


if __name__ == "__main__":
    main()
