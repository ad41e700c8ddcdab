#!/usr/bin/env python3
"""Camera stand-in: a small network camera for trying and testing the program on this machine.

It is not a real camera. It answers the HTTP CGI commands the program sends (info, verify,
datetime, session authentication) and the UDP discovery request, computing every reply from its
options and from what it is sent. Python 3 standard library only; --tls also needs openssl.
"""
import argparse
import base64
import hashlib
import http.server
import os
import secrets
import socket
import ssl
import struct
import subprocess
import sys
import tempfile
import threading
import time
import urllib.parse
import urllib.request
from datetime import datetime, timedelta

DISCOVERY_PORT = 0xF600
OPCODE_DISCOVERY = 0xA1


def md5(text):
    return hashlib.md5(text.encode("utf-8")).hexdigest()


class Camera:
    def __init__(self, args):
        self.args = args
        self.users = {}
        for user in args.user or ["admin:secret:Administrator"]:
            name, password, group = user.split(":", 2)
            self.users[name] = (password, group)
        self.name = "%s camera" % args.model
        self.method = "1"
        self.clock_offset = timedelta(days=-400) if args.stuck_clock else timedelta(0)
        self.sessions = {}  # cookie -> {user, challenge, public_key, open}
        self.nonces = set()  # Digest nonces handed out
        self.lock = threading.Lock()

    # clock -------------------------------------------------------------------------------------
    def now(self):
        return datetime.now() + self.clock_offset

    def set_datetime(self, params):
        if self.args.stuck_clock:
            return
        method = params.get("method", self.method)
        if method == "2" and "date" in params and "time" in params:
            wanted = datetime.strptime(params["date"] + " " + params["time"], "%Y-%m-%d %H:%M:%S")
            self.clock_offset = wanted - datetime.now()
        elif method in ("0", "1"):
            self.clock_offset = timedelta(0)
        self.method = method

    def datetime_values(self):
        now = self.now()
        gmtoff = time.localtime().tm_gmtoff // 60
        offset = "%s%02d:%02d" % ("-" if gmtoff < 0 else "", abs(gmtoff) // 60, abs(gmtoff) % 60)
        return [("method", self.method), ("date", now.strftime("%Y-%m-%d")),
                ("time", now.strftime("%H:%M:%S")), ("offset", offset),
                ("starttime", "3.2.0/02:00:00"), ("stoptime", "11.1.0/02:00:00")]

    # session authentication --------------------------------------------------------------------
    def session_key(self, session):
        password = self.users[session["user"]][0]
        return md5(session["public_key"] + password + session["challenge"])

    def authenticate(self, params, cookie):
        if params.get("act") == "request":
            user = params.get("username", "")
            if user not in self.users:
                return [("LoginResult", "FAIL")]
            session = {"user": user, "challenge": secrets.token_hex(16),
                       "public_key": secrets.token_hex(16), "open": False}
            new_cookie = secrets.token_hex(8)
            self.sessions[new_cookie] = session
            return [("LoginResult", "OK"), ("Challenge", session["challenge"]),
                    ("Cookie", new_cookie), ("PublicKey", session["public_key"])]
        session = self.sessions.get(cookie)
        if (params.get("act") == "login" and session and session["user"] == params.get("username")
                and params.get("loginpassword") == md5(self.session_key(session) + session["challenge"])):
            session["open"] = True
            return [("LoginResult", "success")]
        return [("LoginResult", "fail")]

    def session_user(self, path, pairs, cookie):
        session = self.sessions.get(cookie)
        if not session or not session["open"] or len(pairs) < 2:
            return None
        (hash_name, hash_value), (ts_name, ts_value) = pairs[0], pairs[1]
        if hash_name != "hash" or ts_name != "ts" or hash_value != md5(self.session_key(session) + ts_value + path):
            return None
        return session["user"]

    # discovery ---------------------------------------------------------------------------------
    def discovery_reply(self, request):
        if len(request) < 22:
            return None
        hid, hseq, opcode = struct.unpack_from("<HHH", request, 0)
        retcode, pver = struct.unpack_from("<HH", request, 16)
        if opcode != OPCODE_DISCOVERY:
            return None
        ip = socket.inet_aton(self.args.host)
        mac = bytes([0x02, 0x00]) + ip
        header = struct.pack("<HHH", hid, hseq, opcode) + mac + ip + struct.pack("<HHH", retcode, pver, 312)
        if pver == 3:
            header += request[22:30].ljust(8, b"\0")

        def text(value, size):
            return value.encode("utf-8")[:size].ljust(size, b"\0")

        body = (text("Network Camera", 64) + text("Network Camera " + self.args.model, 64)
                + text(self.args.model, 32) + text("1.00", 32) + struct.pack("<HI", 1, 0) + mac
                + text(self.name, 64) + ip + struct.pack("<H", self.args.port) + bytes([0, 0])
                + socket.inet_aton("255.0.0.0") + bytes(12) + bytes([0])
                + text(self.now().strftime("%Y%m%d%H%M%S"), 16) + struct.pack("<H", 0) + bytes([0]))
        return header + body


class Handler(http.server.BaseHTTPRequestHandler):
    camera = None

    def log_message(self, fmt, *args):
        print("%s %s" % (self.address_string(), fmt % args), flush=True)

    def reply(self, status, pairs=(), headers=()):
        body = "".join("%s=%s\r\n" % pair for pair in pairs).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        for name, value in headers:
            self.send_header(name, value)
        self.end_headers()
        self.wfile.write(body)

    def basic_user(self):
        value = self.headers.get("Authorization", "")
        if not value.startswith("Basic "):
            return None
        try:
            name, password = base64.b64decode(value[6:]).decode("utf-8").split(":", 1)
        except (ValueError, UnicodeDecodeError):
            return None
        return name if self.camera.users.get(name, (None,))[0] == password else None

    def digest_user(self):
        value = self.headers.get("Authorization", "")
        if not value.startswith("Digest "):
            return None
        try:
            fields = urllib.request.parse_keqv_list(urllib.request.parse_http_list(value[7:]))
        except ValueError:
            return None
        name = fields.get("username")
        if (name not in self.camera.users or fields.get("nonce") not in self.camera.nonces
                or fields.get("uri") != self.path or fields.get("qop") != "auth"):
            return None
        ha1 = md5("%s:camera:%s" % (name, self.camera.users[name][0]))
        ha2 = md5("%s:%s" % (self.command, fields["uri"]))
        expected = md5(":".join([ha1, fields["nonce"], fields.get("nc", ""), fields.get("cnonce", ""), "auth", ha2]))
        return name if fields.get("response") == expected else None

    def challenge(self):
        if not self.camera.args.digest:
            return 'Basic realm="camera"'
        nonce = secrets.token_hex(16)
        self.camera.nonces.add(nonce)
        return 'Digest realm="camera", nonce="%s", qop="auth", algorithm=MD5' % nonce

    def do_GET(self):
        camera = self.camera
        url = urllib.parse.urlsplit(self.path)
        pairs = urllib.parse.parse_qsl(url.query, keep_blank_values=True)
        params = dict(pairs)
        cookie = ""
        for part in self.headers.get("Cookie", "").split(";"):
            name, _, value = part.strip().partition("=")
            if name == "uid":
                cookie = value
        with camera.lock:
            if url.path == "/common/info.cgi":
                return self.reply(200, [("name", camera.name), ("model", camera.args.model), ("hw_version", "A"),
                                        ("version", "1.00"), ("build", "01"), ("nipca", camera.args.nipca)])
            if url.path not in ("/users/verify.cgi", "/config/datetime.cgi", "/common/authentication.cgi"):
                return self.reply(404)
            if url.path == "/common/authentication.cgi":
                if not camera.args.session_auth:
                    return self.reply(404)
                return self.reply(200, camera.authenticate(params, cookie))
            if camera.args.session_auth:
                user = camera.session_user(url.path, pairs, cookie)
                if user is None:
                    return self.reply(200, [("ResultCode", "unauthorized")])
            else:
                user = self.digest_user() if camera.args.digest else self.basic_user()
                if user is None:
                    return self.reply(401, headers=[("WWW-Authenticate", self.challenge())])
            if url.path == "/users/verify.cgi":
                return self.reply(200, [("name", user), ("group", camera.users[user][1])])
            camera.set_datetime(params)
            return self.reply(200, camera.datetime_values())


def serve_discovery(camera):
    sock = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    sock.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    sock.setsockopt(socket.SOL_SOCKET, socket.SO_BROADCAST, 1)
    sock.bind(("", DISCOVERY_PORT))
    while True:
        data, sender = sock.recvfrom(4096)
        with camera.lock:
            reply = camera.discovery_reply(data)
        if reply:
            sock.sendto(reply, sender)
            print("%s discovery request answered" % sender[0], flush=True)


def main():
    parser = argparse.ArgumentParser(description="Network camera stand-in.")
    parser.add_argument("--host", default="127.0.0.1")
    parser.add_argument("--port", type=int, default=8080)
    parser.add_argument("--tls", action="store_true", help="serve HTTPS with a self-signed certificate")
    parser.add_argument("--session-auth", action="store_true", help="session authentication instead of Basic")
    parser.add_argument("--digest", action="store_true", help="HTTP Digest instead of Basic")
    parser.add_argument("--user", action="append", metavar="NAME:PASSWORD:GROUP")
    parser.add_argument("--stuck-clock", action="store_true", help="a clock 400 days behind that cannot be set")
    parser.add_argument("--model", default="CAM-100")
    parser.add_argument("--nipca", default="1.9.7")
    camera = Camera(parser.parse_args())

    Handler.camera = camera
    server = http.server.ThreadingHTTPServer((camera.args.host, camera.args.port), Handler)
    if camera.args.tls:
        folder = tempfile.mkdtemp()
        cert, key = os.path.join(folder, "cert.pem"), os.path.join(folder, "key.pem")
        subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "1", "-subj",
                        "/CN=" + camera.args.host, "-keyout", key, "-out", cert], check=True, capture_output=True)
        context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
        context.load_cert_chain(cert, key)
        server.socket = context.wrap_socket(server.socket, server_side=True)
    threading.Thread(target=serve_discovery, args=(camera,), daemon=True).start()
    print("camera stand-in on %s://%s:%d" % ("https" if camera.args.tls else "http", camera.args.host,
                                             camera.args.port), flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    sys.exit(main())
