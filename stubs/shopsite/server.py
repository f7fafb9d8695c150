#!/usr/bin/env python3
"""Stand-in for the outside web the program talks to (see shared SITE.md): the shop website
(shop pages, item pages, the h5 detail and description APIs, description, image and video hosts,
list search pages, the open-platform API, sign-in), the maker's service (/site_service/soft_*.aspx
on any host: server check, update, feedback, help, about) and the licence server, which always
refuses.

It is an HTTP proxy on 127.0.0.1: plain http requests come with an absolute URI, https comes via
CONNECT and is terminated with a per-host certificate signed by a local CA made with the openssl
command on first run (kept in ca/ beside this file). Replies are computed from catalog.json and
the request. Python 3 standard library only.

    python3 server.py --port 0 [--state DIR] [--verbose] [--exit-with-stdin]   prints "PORT <n>" first
    python3 server.py --make-ca                              creates the CA, prints its path
"""
import argparse
import fcntl
import hashlib
import html
import json
import math
import os
import random
import re
import ssl
import struct
import subprocess
import sys
import threading
import time
import traceback
import zlib
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qsl, quote, urlsplit

HERE = os.path.dirname(os.path.abspath(__file__))
CA_DIR = os.path.join(HERE, "ca")
IMG_HOST = "//img.alicdn.com/imgextra"
IMAGE_EXT = (".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp")
VERBOSE = False


# ---------------------------------------------------------------- certificates

class CertAuthority:
    """The local CA in ca/: ca.pem/ca.key, one shared host key, one certificate per host."""

    def __init__(self, folder=CA_DIR):
        self.folder = folder
        self.lock = threading.Lock()
        self.contexts = {}

    def _run(self, *args):
        subprocess.run(["openssl"] + list(args), check=True, cwd=self.folder,
                       stdout=subprocess.DEVNULL, stderr=subprocess.PIPE)

    def ensure(self):
        os.makedirs(os.path.join(self.folder, "certs"), exist_ok=True)
        with open(os.path.join(self.folder, ".lock"), "w") as lockfile:
            fcntl.flock(lockfile, fcntl.LOCK_EX)
            if not os.path.exists(os.path.join(self.folder, "ca.pem")):
                # A unique name, so an older stand-in CA left in a trust store never matches.
                name = "/O=ShopSite stand-in/CN=ShopSite stand-in CA " + os.urandom(4).hex()
                self._run("req", "-x509", "-new", "-newkey", "rsa:2048", "-nodes", "-sha256",
                          "-days", "3650", "-subj", name, "-keyout", "ca.key.tmp", "-out", "ca.pem.tmp",
                          "-addext", "basicConstraints=critical,CA:TRUE",
                          "-addext", "keyUsage=critical,keyCertSign,cRLSign")
                self._run("genrsa", "-out", "host.key", "2048")
                os.replace(os.path.join(self.folder, "ca.key.tmp"), os.path.join(self.folder, "ca.key"))
                os.replace(os.path.join(self.folder, "ca.pem.tmp"), os.path.join(self.folder, "ca.pem"))
        return os.path.join(self.folder, "ca.pem")

    def context_for(self, host):
        with self.lock:
            ctx = self.contexts.get(host)
            if ctx is None:
                ctx = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
                ctx.load_cert_chain(self._host_cert(host), os.path.join(self.folder, "host.key"))
                self.contexts[host] = ctx
            return ctx

    def _host_cert(self, host):
        safe = re.sub(r"[^a-z0-9.-]", "_", host.lower())
        path = os.path.join(self.folder, "certs", safe + ".pem")
        if os.path.exists(path) and os.path.getmtime(path) >= os.path.getmtime(os.path.join(self.folder, "ca.pem")):
            return path
        alt = ("IP:" if re.match(r"^[0-9.]+$|:", host) else "DNS:") + host
        tmp = os.path.join(self.folder, "certs", safe + "." + os.urandom(4).hex())
        with open(tmp + ".ext", "w") as f:
            f.write("subjectAltName=%s\nbasicConstraints=CA:FALSE\n"
                    "keyUsage=critical,digitalSignature,keyEncipherment\nextendedKeyUsage=serverAuth\n" % alt)
        try:
            self._run("req", "-new", "-key", "host.key", "-subj", "/CN=" + host[:64], "-out", tmp + ".csr")
            self._run("x509", "-req", "-in", tmp + ".csr", "-CA", "ca.pem", "-CAkey", "ca.key",
                      "-set_serial", str(random.getrandbits(62)), "-days", "800", "-sha256",
                      "-extfile", tmp + ".ext", "-out", tmp + ".crt")
            with open(tmp + ".crt") as c, open(os.path.join(self.folder, "ca.pem")) as ca:
                chain = c.read() + ca.read()
            with open(tmp + ".pem", "w") as f:
                f.write(chain)
            os.replace(tmp + ".pem", path)
        finally:
            for ext in (".ext", ".csr", ".crt"):
                if os.path.exists(tmp + ext):
                    os.remove(tmp + ext)
        return path


# ---------------------------------------------------------------- generated media

def seed_of(text):
    return int.from_bytes(hashlib.sha256(text.encode("utf-8")).digest()[:8], "big")


def make_png(key):
    """A valid noisy RGB PNG, different per key, well over 2048 bytes, side ratio under 2."""
    rnd = random.Random(seed_of(key))
    w, h = rnd.randint(64, 96), rnd.randint(64, 96)
    noise = rnd.randbytes(w * h * 3)
    pixels = bytearray(len(noise))
    for channel in range(3):
        low = rnd.randint(40, 180)
        table = bytes((low + (n % 64)) for n in range(256))
        pixels[channel::3] = noise[channel::3].translate(table)
    stride = w * 3
    raw = b"".join(b"\x00" + bytes(pixels[y * stride:(y + 1) * stride]) for y in range(h))

    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data) & 0xFFFFFFFF)
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", w, h, 8, 2, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(raw, 6)) + chunk(b"IEND", b""))


# A 1x1 GIF: the picture the bad-picture cleaning must drop (too small, and a GIF).
TINY_GIF = (b"GIF89a\x01\x00\x01\x00\x80\x00\x00\xff\xff\xff\x00\x00\x00!\xf9\x04\x01\x00\x00\x00\x00"
            b",\x00\x00\x00\x00\x01\x00\x01\x00\x00\x02\x02D\x01\x00;")


def make_video(key):
    return b"\x00\x00\x00\x18ftypmp42\x00\x00\x00\x00mp42isom" + random.Random(seed_of(key)).randbytes(4096)


# ---------------------------------------------------------------- catalogue

class Catalogue:
    def __init__(self, path):
        with open(path, encoding="utf-8") as f:
            self.data = json.load(f)
        self.shops = self.data["shops"]
        self.items = self.data["items"]
        self.by_id = {i["id"]: i for i in self.items}
        self.categories = self.data["categories"]

    def shop_by_host(self, host):
        for shop in self.shops:
            if host in (shop["host"], "shop%s.taobao.com" % shop["id"]):
                return shop
        return None

    def shop(self, shop_id):
        return next(s for s in self.shops if s["id"] == shop_id)

    def shop_items(self, shop, keyword="", cat=""):
        return [i for i in self.items if i["shop"] == shop["id"] and keyword in i["title"]
                and (cat in ("", "0", "-1") or i["cid"] == cat)]

    # Derived per-item data: everything not given in the file is computed from the item.

    def main_images(self, item):
        seller = self.shop(item["shop"])["sellerId"]
        return ["%s/i%d/%s/%s_%d.jpg" % (IMG_HOST, n % 4 + 1, seller, item["id"], n)
                for n in range(1, item.get("images", 2) + 1)]

    def sku_image(self, item, vid):
        return "%s/i4/%s/%s_sku_%s.jpg" % (IMG_HOST, self.shop(item["shop"])["sellerId"], item["id"], vid)

    def attrs(self, item):
        if "attrs" in item:
            return item["attrs"]
        props = self.categories[item["cid"]]["props"]
        return [[p["name"], list(p["values"].values())[0]] for p in props if p["values"]][:2]

    def skus(self, item):
        """[(skuId, propPath, price, stock)] over every combination of the SKU groups."""
        groups = item.get("sku", [])
        if not groups:
            return []
        combos = [[]]
        for g in groups:
            combos = [c + [(g["pid"], vid, n)] for c in combos for n, (vid, _) in enumerate(g["values"])]
        result = []
        base = float(item["price"])
        for index, combo in enumerate(combos):
            path = ";".join("%s:%s" % (pid, vid) for pid, vid, _ in combo)
            price = "%.2f" % (base + 5 * sum(n for _, _, n in combo))
            stock = seed_of(item["id"] + path) % 50 + 1
            result.append(("4%s%02d" % (item["id"][1:], index + 1), path, price, stock))
        return result

    def stock(self, item):
        skus = self.skus(item)
        return sum(s[3] for s in skus) if skus else seed_of(item["id"]) % 200 + 20

    def desc_path(self, item):
        return "/i1/%s/desc.htm?var=desc" % item["id"]

    def desc_html(self, item):
        d = item.get("desc", {"imgs": 1, "text": item["title"] + " 实拍。"})
        seller = self.shop(item["shop"])["sellerId"]
        parts = ['<p><img src="%s/i2/%s/%s_d%d.jpg" align="absmiddle"></p>' % (IMG_HOST, seller, item["id"], n)
                 for n in range(1, d["imgs"] + 1)]
        parts.append("<p>%s</p>" % html.escape(d["text"]))
        link = self.by_id.get(d.get("link", ""))
        if link:
            parts.append('<p><a href="https://item.taobao.com/item.htm?id=%s" target="_blank">%s</a></p>'
                         % (link["id"], html.escape(link["title"])))
        parts.append('<table background="%s/i2/%s/%s_bg.jpg"><tr><td>%s</td></tr></table>'
                     % (IMG_HOST, seller, item["id"], html.escape(self.shop(item["shop"])["name"])))
        return "".join(parts).replace("'", "")

    def mobile_pages(self, item):
        d = item.get("mdesc", {"imgs": 1, "text": item["title"]})
        seller = self.shop(item["shop"])["sellerId"]
        pages = ["<img>%s/i3/%s/%s_m%d.jpg</img>" % (IMG_HOST, seller, item["id"], n) for n in range(1, d["imgs"] + 1)]
        pages.append("<txt>%s</txt>" % html.escape(d["text"]))
        if d.get("gif"):
            pages.append("<img>%s/i3/%s/%s_tiny.gif</img>" % (IMG_HOST, seller, item["id"]))
        return pages

    def video_url(self, item):
        return "https://cloud.video.taobao.com/play/u/%s/p/1/e/6/t/1/%s.mp4" % (
            self.shop(item["shop"])["sellerId"], item["id"])


# ---------------------------------------------------------------- replies

def jdump(obj):
    return json.dumps(obj, ensure_ascii=False, separators=(",", ":"))


def xml_text(s):
    return html.escape(str(s), quote=False)


def decode_value(raw):
    """Query/form values arrive percent-encoded in UTF-8 or GBK (Encoding.Default): try both."""
    try:
        return raw.encode("latin-1").decode("utf-8")
    except UnicodeDecodeError:
        return raw.encode("latin-1").decode("gbk", "replace")


def parse_params(text):
    return {k: decode_value(v) for k, v in parse_qsl(text, keep_blank_values=True, encoding="latin-1")}


class Reply:
    def __init__(self, body, ctype="text/html; charset=utf-8", status=200, cookies=()):
        self.body = body if isinstance(body, bytes) else body.encode("utf-8")
        self.ctype, self.status, self.cookies = ctype, status, list(cookies)


def text_reply(text, encoding="utf-8", ctype="text/html", **kw):
    """Encoded as the client decodes it (its charset header is ignored); "ascii" is plain
    ASCII with character references, readable whatever the client's encoding."""
    label = "utf-8" if encoding == "ascii" else encoding
    return Reply(text.encode(encoding, "xmlcharrefreplace"), "%s; charset=%s" % (ctype, label), **kw)


def not_found():
    return Reply("<html><body>404 Not Found</body></html>", status=404)


class Site:
    def __init__(self, catalogue, state_dir):
        self.cat = catalogue
        self.state_dir = state_dir
        self.state_lock = threading.Lock()

    def route(self, method, host, path, query, body, cookies):
        host = host.lower()
        q = parse_params(query)
        form = parse_params(body.decode("latin-1")) if body else {}
        params = dict(q, **form)
        low = path.lower()

        if low.startswith("/site_service/"):
            return self.maker_service(low[len("/site_service/"):], params)
        if host == "login.taobao.com":
            return self.login(method, params)
        if host == "member1.taobao.com":
            return text_reply("<html><head><title>&#36134;&#25143;&#23433;&#20840;</title></head>"
                              "<body><h3>Account security (stand-in)</h3></body></html>", "ascii")
        if host == "h5api.m.taobao.com":
            if "mtop.taobao.detail.getdetail" in low:
                return self.detail_json(params)
            if "mtop.taobao.detail.getdesc" in low:
                return self.mobile_desc(params)
            return not_found()
        if host in ("item.taobao.com", "detail.tmall.com") and low == "/item.htm":
            return self.item_page(params.get("id", ""))
        if host in ("dscnew.taobao.com", "dsc.taobaocdn.com", "desc.alicdn.com"):
            return self.pc_desc(low)
        if host == "gw.api.taobao.com" and low == "/router/rest":
            return self.open_platform(params)
        if host == "list.taobao.com" and low == "/itemlist/default.htm":
            return self.list_search(params)
        if host == "list.tmall.com":
            return self.tmall_search(low, params)
        shop = self.cat.shop_by_host(host)
        if shop is not None:
            return self.shop_page(shop, low, params, cookies)
        if low.endswith(".gif"):
            return Reply(TINY_GIF, "image/gif")
        if low.endswith(IMAGE_EXT):
            return Reply(make_png(host + path), "image/png")
        if low.endswith(".mp4"):
            return Reply(make_video(host + path), "video/mp4")
        if low in ("/", "/index.htm", "/index.html"):
            # Any other home page (the system-info connection test): a plain 200.
            return text_reply("<html><body>%s (stand-in)</body></html>" % html.escape(host))
        return not_found()

    # ---- the maker's service, any host

    def maker_service(self, name, p):
        cz, pv = p.get("cz", ""), p.get("pv", "")
        if name == "soft_service.aspx" and cz == "check":
            return text_reply(p.get("rnd", "") + "ok", ctype="text/plain")
        if name == "soft_update.aspx" and cz == "ver":
            entry = self.cat.data["versions"].get(p.get("pname", ""))
            if entry is None:
                return text_reply("no pname.", ctype="text/plain")
            pinned = os.path.join(self.state_dir, "ver.txt")
            if os.path.exists(pinned):  # a test can pin the version answered (e.g. equal to its own)
                entry = dict(entry, ver=open(pinned, encoding="utf-8").read().strip())
            tag = p["pname"]
            inner = "".join("<%s>%s</%s>" % (k, xml_text(entry[k]), k) for k in ("ver", "news", "info", "name", "hist"))
            return text_reply('<?xml version="1.0" encoding="utf-8"?><xr><%s>%s</%s></xr>' % (tag, inner, tag),
                              ctype="text/xml")
        if name == "soft_update.aspx" and cz == "ret":
            line = "%s\ttype=%s\tpname=%s\tver1=%s\tver2=%s\t%s\n" % (
                time.strftime("%Y-%m-%d %H:%M:%S"), p.get("type", ""), p.get("pname", ""), p.get("ver1", ""),
                p.get("ver2", ""), p.get("text", "").replace("\r", "\\r").replace("\n", "\\n"))
            with self.state_lock:
                os.makedirs(self.state_dir, exist_ok=True)
                with open(os.path.join(self.state_dir, "feedback.txt"), "a", encoding="utf-8") as f:
                    f.write(line)
            return text_reply("ok", ctype="text/plain")
        if name == "soft_data.aspx" and pv == "help":
            helps = self.cat.data["help"]
            return text_reply('<?xml version="1.0" encoding="utf-8"?><help>%s</help>'
                              % self.help_nodes(helps.get(p.get("pn", ""), helps["*"])), ctype="text/xml")
        if name == "soft_data.aspx" and pv == "swf" and p.get("meta") == "about":
            return text_reply('<html><head><meta charset="utf-8"><title>%s</title></head><body>'
                              '<h3>%s</h3>%s<p>%s - <a href="http://%s">%s</a></p></body></html>' % (
                                  html.escape(p.get("name", "")), html.escape(p.get("name", "")),
                                  self.cat.data["about"], html.escape(p.get("comp", "")),
                                  html.escape(p.get("site", "")), html.escape(p.get("site", ""))))
        # Every licence or activation call (cz=sn) and anything else: always refused.
        return text_reply("0|%s|" % self.cat.data["refusal"], ctype="text/plain")

    def help_nodes(self, nodes):
        out = []
        for n in nodes:
            if "c" in n:
                out.append('<f title="%s" expand="%d">%s</f>' % (html.escape(n["t"]), n.get("e", 1), self.help_nodes(n["c"])))
            else:
                out.append('<n title="%s" icon="%s">%s</n>' % (html.escape(n["t"]), n.get("icon", "n"), xml_text(n["x"])))
        return "".join(out)

    # ---- sign-in

    def login(self, method, p):
        if method == "POST":
            token = hashlib.md5((p.get("TPL_username", "") + str(time.time())).encode()).hexdigest()
            cookies = ["cookie2=%s; Domain=.taobao.com; Path=/" % token,
                       "_nk_=%s; Domain=.taobao.com; Path=/" % quote(p.get("TPL_username", ""))]
            return text_reply("<html><head><title>&#30331;&#24405;&#25104;&#21151;</title></head>"
                              "<body>&#30331;&#24405;&#25104;&#21151; (signed in)</body></html>", "ascii", cookies=cookies)
        return text_reply('<html><body><form method="post" action="/member/login.jhtml">'
                          '<input name="TPL_username" /><input type="password" name="TPL_password" />'
                          '</form></body></html>', "ascii")

    # ---- shop listing

    def shop_page(self, shop, low, p, cookies):
        # The listing client decodes with Encoding.Default (UTF-8 on Mono) unless signed in; signed
        # in, it is GBK for a taobao shop and UTF-8 for a tmall shop. The sign-in cookie tells which.
        enc = "gbk" if "cookie2=" in cookies and shop["type"] == "taobao" else "utf-8"
        if low in ("/", "/index.htm", "/shop/view_shop.htm"):
            return text_reply('<html><head><meta name="microscope-data" content="pageId=1;shopId=%s;userid=%s;">'
                              '<title>%s</title></head><body><h1>%s</h1><a href="//shop%s.taobao.com/search.htm">'
                              '%s</a></body></html>' % (shop["id"], shop["sellerId"], html.escape(shop["name"]),
                                                        html.escape(shop["name"]), shop["id"], "&#20840;&#37096;"), enc)
        if low in ("/search.htm", "/category.htm"):
            extra = ""
            if p.get("keyword"):
                extra += "&amp;keyword=" + quote(p["keyword"])
            if p.get("catId"):
                extra += "&amp;catId=" + quote(p["catId"])
            return text_reply('<html><head><title>%s</title></head><body><div id="J_ShopSearchResult">'
                              '<input id="J_ShopAsynSearchURL" type="hidden" value="/i/asynSearch.htm?mid=w-%s-0'
                              '&amp;wid=%s&amp;path=/search.htm&amp;search=y%s" /></div></body></html>'
                              % (html.escape(shop["name"]), shop["id"], shop["id"], extra), enc)
        if low == "/i/asynsearch.htm":
            return text_reply(self.listing_page(shop, p), enc)
        return not_found()

    def listing_page(self, shop, p):
        items = self.cat.shop_items(shop, p.get("keyword", ""), p.get("catId", ""))
        size = self.cat.data["listing_page_size"]
        pages = max(1, math.ceil(len(items) / size))
        try:
            page = int(p.get("pageNo") or p.get("pageNum") or 1)
        except ValueError:
            page = 1
        page = min(max(page, 1), pages)
        rows = []
        for item in items[(page - 1) * size:page * size]:
            title = html.escape(item["title"], quote=False)
            rows.append('<dl class="item " data-id="%s"><dt class="photo"><a href="//item.taobao.com/item.htm?id=%s"'
                        ' target="_blank"><img alt="%s" src="%s_240x240.jpg"/></a></dt><dd class="detail">'
                        '<a class="item-name" href="//item.taobao.com/item.htm?id=%s">%s</a><div class="attribute">'
                        '<span class="symbol">&yen;</span><span class="c-price">%s </span></div></dd></dl>'
                        % (item["id"], item["id"], title, self.cat.main_images(item)[0], item["id"], title, item["price"]))
        page_html = ('<div class="shop-hesper-bd grid"><div class="filter clearfix J_TFilter"><p class="ui-page-s">'
                     '<span class="page-info">%d/%d</span></p></div><div class="J_TItems"><div class="item4line1">%s'
                     '</div></div></div>' % (page, pages, "".join(rows)))
        # The reply is HTML escaped inside a JS string: every quote carries a backslash.
        return page_html.replace('"', '\\"')

    # ---- one item

    def detail_json(self, p):
        try:
            data = json.loads(p.get("data", "{}"))
            item_id = str(data.get("itemNumId") or json.loads(data.get("exParams", "{}")).get("id", ""))
        except (ValueError, AttributeError):
            item_id = ""
        item = self.cat.by_id.get(item_id)
        if item is None:
            return text_reply(jdump({"api": "mtop.taobao.detail.getdetail", "data": {},
                                     "ret": ["FAIL_SYS_ITEM_NOT_FOUND::宝贝不存在"], "v": "6.0"}), ctype="application/json")
        shop = self.cat.shop(item["shop"])
        sku2info = {"0": {"price": {"priceText": item["price"]}, "quantity": self.cat.stock(item)}}
        for sku_id, _, price, stock in self.cat.skus(item):
            sku2info[sku_id] = {"price": {"priceText": price}, "quantity": stock}
        stack = {"delivery": {"from": shop["from"]}, "item": {}}
        if item.get("video"):
            stack["item"]["videos"] = [{"url": self.cat.video_url(item)}]
        groups = {}
        for name, value in self.cat.attrs(item):
            groups.setdefault("基本信息", []).append({name: value})
        reply = {"api": "mtop.taobao.detail.getdetail", "data": {
            "item": {"itemId": item["id"], "title": item["title"], "subtitle": item.get("sub", ""),
                     "categoryId": item["cid"], "images": self.cat.main_images(item),
                     "taobaoDescUrl": "//h5api.m.taobao.com/h5/mtop.taobao.detail.getdesc/6.0/?data="
                                      + quote(jdump({"id": item["id"], "type": "1"})),
                     "taobaoPcDescUrl": "//dscnew.taobao.com" + self.cat.desc_path(item)},
            "skuBase": {"skus": [{"skuId": s[0], "propPath": s[1]} for s in self.cat.skus(item)],
                        "props": [{"pid": g["pid"], "name": g["name"], "values": [
                            dict({"vid": vid, "name": name}, **({"image": self.cat.sku_image(item, vid)} if g.get("img") else {}))
                            for vid, name in g["values"]]} for g in item.get("sku", [])]},
            "props": {"groupProps": [groups]},
            "mockData": jdump({"skuCore": {"sku2info": sku2info}}),
            "apiStack": [{"name": "esi", "value": jdump(stack)}],
            "seller": {"sellerNick": shop["nick"], "shopName": shop["name"], "userId": shop["sellerId"]}},
            "ret": ["SUCCESS::调用成功"], "v": "6.0"}
        return text_reply(jdump(reply), ctype="application/json")

    def mobile_desc(self, p):
        try:
            item = self.cat.by_id.get(str(json.loads(p.get("data", "{}")).get("id", "")))
        except (ValueError, AttributeError):
            item = None
        pages = self.cat.mobile_pages(item) if item else []
        return text_reply(jdump({"data": {"pages": pages}}), ctype="application/json")

    def item_page(self, item_id):
        item = self.cat.by_id.get(item_id)
        if item is None:
            return text_reply("<html><head><title>淘宝网 - 宝贝不存在</title></head><body><p>很抱歉,您查看的宝贝不存在,"
                              "可能已下架或者被转移。</p></body></html>", "gbk")
        shop = self.cat.shop(item["shop"])
        imgs = ",".join('"%s"' % u for u in self.cat.main_images(item))
        groups, skumap = [], []
        for g in item.get("sku", []):
            lis = []
            for vid, name in g["values"]:
                style = ' style="background:url(%s) center no-repeat;"' % self.cat.sku_image(item, vid) if g.get("img") else ""
                lis.append('<li data-value="%s:%s"><a href="javascript:;"%s><span>%s</span></a></li>'
                           % (g["pid"], vid, style, html.escape(name)))
            groups.append('<dl class="J_Prop tb-prop"><dt class="tb-property-type">%s</dt><dd><ul class="J_TSaleProp">'
                          '%s</ul></dd></dl>' % (html.escape(g["name"]), "".join(lis)))
        for sku_id, path, price, stock in self.cat.skus(item):
            skumap.append('";%s;":{"price":"%s","stock":"%d","skuId":"%s"}' % (path, price, stock, sku_id))
        attrs = "".join('<li title="&nbsp;%s">%s:&nbsp;%s</li>' % (html.escape(v), html.escape(n), html.escape(v))
                        for n, v in self.cat.attrs(item))
        page = """<!DOCTYPE html>
<html><head><meta charset="gbk" /><title>%(title)s-淘宝网</title>
<script>
var g_config = {
    itemId:"%(id)s",
    shopId:"%(shopid)s",
    price:%(price)s,
    sellerNick:'%(nick)s',
    status:0,
    idata:{ item:{ id:"%(id)s", auctionImages:[%(imgs)s] } }
};
</script>
<script>
Hub.config.set('desc', { "descUrl": "//dscnew.taobao.com%(desc)s" });
Hub.config.set('sku', { %(skumap)s"valPointRate":"0", "end":1 });
</script>
</head><body>
<div class="tb-detail-hd"><h3 class="tb-main-title">%(title)s</h3><p class="tb-subtitle">%(sub)s</p></div>
<div id="J_isku" data-catid="%(cid)s" data-sellerid="%(sellerid)s">%(groups)s</div>
<div id="attributes"><ul class="attributes-list">%(attrs)s</ul></div>
</body></html>
""" % {"title": html.escape(item["title"]), "id": item["id"], "shopid": shop["id"], "price": item["price"],
       "nick": shop["nick"], "imgs": imgs, "desc": self.cat.desc_path(item), "skumap": '"valItemInfo": { "skuMap":{%s} }, ' % ",".join(skumap) if skumap else "",
       "sub": html.escape(item.get("sub", "")), "cid": item["cid"], "sellerid": shop["sellerId"],
       "groups": "".join(groups), "attrs": attrs}
        return text_reply(page, "gbk")

    def pc_desc(self, low):
        m = re.match(r"^/i1/(\d+)/desc\.htm$", low)
        item = self.cat.by_id.get(m.group(1)) if m else None
        if item is None:
            return not_found()
        return text_reply("var desc='%s';" % self.cat.desc_html(item), "gbk", ctype="application/javascript")

    # ---- open platform

    def open_platform(self, p):
        method = p.get("method", "")
        if method == "taobao.items.list.get":
            ids = [i.strip() for i in p.get("num_iids", "").split(",")]
            rows = "".join("<item><num_iid>%s</num_iid><title>%s</title></item>" % (i, xml_text(self.cat.by_id[i]["title"]))
                           for i in ids if i in self.cat.by_id)
            return text_reply('<?xml version="1.0" encoding="utf-8"?><items_list_get_response><items>%s</items>'
                              '</items_list_get_response>' % rows, ctype="text/xml")
        if method == "taobao.itemprops.get":
            return text_reply('<?xml version="1.0" encoding="utf-8"?><itemprops_get_response><item_props>%s'
                              '</item_props></itemprops_get_response>' % self.item_props(p.get("cid", "")), ctype="text/xml")
        return text_reply('<?xml version="1.0" encoding="utf-8"?><error_response><code>22</code>'
                          '<msg>Invalid method: %s</msg></error_response>' % xml_text(method), ctype="text/xml")

    def item_props(self, cid):
        category = self.cat.categories.get(cid)
        if category is None:
            return ""
        items = [i for i in self.cat.items if i["cid"] == cid]
        props = [(p["pid"], p["name"], dict(p["values"])) for p in category["props"]]
        # The sale properties (SKU groups) of the category's items join the template as enums.
        for item in items:
            for g in item.get("sku", []):
                known = next((x for x in props if x[0] == g["pid"]), None)
                if known is None:
                    known = (g["pid"], g["name"], {})
                    props.append(known)
                known[2].update({vid: name for vid, name in g["values"]})
        out = []
        for pid, name, values in props:
            # Free input when it lists no values, or an item's attribute value is not among them.
            is_input = not values or any(n == name and v not in values.values()
                                         for i in items for n, v in self.cat.attrs(i))
            out.append("<item_prop><pid>%s</pid><name>%s</name><is_input_prop>%s</is_input_prop><prop_values>%s"
                       "</prop_values></item_prop>" % (pid, xml_text(name), "true" if is_input else "false", "".join(
                           "<prop_value><vid>%s</vid><name>%s</name></prop_value>" % (vid, xml_text(vname))
                           for vid, vname in values.items())))
        return "".join(out)

    # ---- add-item search pages

    def list_search(self, p):
        nick, keyword = p.get("nick", ""), p.get("q", "")
        sellers = {s["id"]: s for s in self.cat.shops}
        items = [i for i in self.cat.items if keyword in i["title"] and nick in ("", sellers[i["shop"]]["nick"])]
        size = self.cat.data["list_search_page_size"]
        try:
            offset = int(p.get("data-value") or 0)
        except ValueError:
            offset = 0
        rows = []
        for i in items[offset:offset + size]:
            shop = sellers[i["shop"]]
            rows.append(jdump({"image": self.cat.main_images(i)[0], "itemId": i["id"], "title": i["title"],
                               "currentPrice": i["price"], "sellerId": shop["sellerId"], "nick": shop["nick"],
                               "icon": []}))
        total = math.ceil(len(items) / size)
        body = '{"status":{"code":"200"},"itemList":[%s],"page":{"currentPage":"%d","totalPage":"%d","pageSize":"%d"}}' % (
            ",".join(rows), offset // size + 1, total, size)
        return text_reply("%s(%s)" % (p.get("callback", "jsonp621"), body), ctype="application/javascript")

    def tmall_search(self, low, p):
        keyword = p.get("q", p.get("oq", ""))
        items = [i for i in self.cat.items if keyword in i["title"]
                 and self.cat.shop(i["shop"])["type"] == "tmall"]
        user_id = self.cat.shop(items[0]["shop"])["sellerId"] if items else "0"
        if low == "/search_product.htm":
            return text_reply('<html><body><form><input type="hidden" name="totalPage" value="%d" />'
                              '<input type="hidden" name="user_id" value="%s" /></form></body></html>'
                              % (math.ceil(len(items) / 60), user_id))
        if low == "/search_shopitem.htm":
            items = [i for i in items if self.cat.shop(i["shop"])["sellerId"] == p.get("user_id", user_id)]
            try:
                offset = int(p.get("s") or 0)
            except ValueError:
                offset = 0
            blocks = "".join('<div class="product"><a href="//detail.tmall.com/item.htm?id=%s&amp;skuId=0" title="%s">'
                             '<img src="%s" /></a><p class="productPrice"><em><b>&yen;</b>%s</em></p>'
                             '<div class="productShop">%s</div></div>'
                             % (i["id"], html.escape(i["title"]), self.cat.main_images(i)[0], i["price"],
                                html.escape(self.cat.shop(i["shop"])["name"])) for i in items[offset:offset + 60])
            return text_reply("<html><body>%s</body></html>" % blocks)
        return not_found()


# ---------------------------------------------------------------- proxy

class SocketWriter:
    closed = False

    def __init__(self, sock):
        self.sock = sock

    def write(self, data):
        self.sock.sendall(data)
        return len(data)

    def flush(self):
        pass

    def close(self):
        pass


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    timeout = 120
    tunnel = None

    def log_message(self, fmt, *args):
        if VERBOSE:
            sys.stderr.write("%s %s\n" % (self.tunnel or "-", fmt % args))

    def do_CONNECT(self):
        host = self.path.rsplit(":", 1)[0].strip("[]")
        try:
            ctx = self.server.ca.context_for(host)
        except Exception as e:  # openssl failed: refuse the tunnel
            self.send_error(502, "no certificate: %s" % e)
            return
        self.send_response(200, "Connection established")
        self.end_headers()
        self.wfile.flush()
        try:
            conn = ctx.wrap_socket(self.connection, server_side=True)
        except (ssl.SSLError, OSError) as e:
            self.log_message("TLS handshake with %s failed: %s", host, e)
            self.close_connection = True
            return
        self.connection = conn
        self.rfile = conn.makefile("rb", -1)
        self.wfile = SocketWriter(conn)
        self.tunnel = host
        self.close_connection = False

    def finish(self):
        try:
            super().finish()
        finally:
            if self.tunnel:
                try:
                    self.connection.close()
                except OSError:
                    pass

    def read_body(self):
        if "chunked" in self.headers.get("Transfer-Encoding", "").lower():
            data = b""
            while True:
                size = int(self.rfile.readline().split(b";")[0].strip() or b"0", 16)
                if size == 0:
                    while self.rfile.readline() not in (b"\r\n", b"\n", b""):
                        pass
                    return data
                data += self.rfile.read(size)
                self.rfile.readline()
        length = int(self.headers.get("Content-Length") or 0)
        return self.rfile.read(length) if length else b""

    def serve(self):
        body = self.read_body()
        parts = urlsplit(self.path)
        if self.tunnel:
            host = (self.headers.get("Host") or self.tunnel).split(":")[0]
        elif re.match(r"^https?://", self.path, re.I):
            host = parts.hostname or ""
        else:
            host = (self.headers.get("Host") or "").split(":")[0]
        try:
            reply = self.server.site.route(self.command, host, parts.path or "/", parts.query, body,
                                           self.headers.get("Cookie", ""))
        except Exception as e:  # a stand-in fault: say so, keep serving
            traceback.print_exc()
            reply = Reply("stand-in error: %s" % e, "text/plain; charset=utf-8", 500)
        self.send_response(reply.status)
        self.send_header("Content-Type", reply.ctype)
        self.send_header("Content-Length", str(len(reply.body)))
        for cookie in reply.cookies:
            self.send_header("Set-Cookie", cookie)
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(reply.body)
        self.wfile.flush()

    do_GET = do_POST = do_HEAD = serve


class Server(ThreadingHTTPServer):
    daemon_threads = True
    allow_reuse_address = True


def main():
    global VERBOSE
    ap = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    ap.add_argument("--port", type=int, default=8899, help="0 picks a free port")
    ap.add_argument("--state", default=os.path.join(HERE, "state"), help="where feedback is appended (and ver.txt, if present, pins the update version)")
    ap.add_argument("--make-ca", action="store_true", help="create the CA if missing, print its path, exit")
    ap.add_argument("--verbose", action="store_true", help="log each request to stderr")
    ap.add_argument("--exit-with-stdin", action="store_true", help="stop when stdin closes (the parent is gone)")
    args = ap.parse_args()
    VERBOSE = args.verbose
    ca = CertAuthority()
    ca_path = ca.ensure()
    if args.make_ca:
        print(ca_path, flush=True)
        return
    server = Server(("127.0.0.1", args.port), Handler)
    server.ca = ca
    server.site = Site(Catalogue(os.path.join(HERE, "catalog.json")), os.path.abspath(args.state))
    print("PORT %d" % server.server_address[1], flush=True)
    if args.exit_with_stdin:
        threading.Thread(target=lambda: (sys.stdin.buffer.read(), os._exit(0)), daemon=True).start()
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
