#!/usr/bin/env python3
# Stand-in for the marking system's HTTP API (the MT facade with its certificate sign-in, True API,
# the national catalogue), which can't be had here. It serves on 127.0.0.1 the endpoints the
# marking-system client (001_chznak, CZService) calls, with answers computed from the request: a
# participant's documents, codes, products and receipts are derived from its INN, a code's product
# from the code's GTIN. A token is issued only for a CMS signature (checked with `openssl cms`)
# whose content is the challenge this server issued; the INN of the token is the INN of the signing
# certificate (OID 1.2.643.100.4 or 1.2.643.3.131.1.1). Every other path wants a token of its kind
# (MT for /facade and /v3, True API for the rest) and answers 401 without one.
# Usage: czapi.py PORT

import base64
import hashlib
import json
import os
import re
import secrets
import subprocess
import sys
import tempfile
import uuid
import xml.etree.ElementTree as ET
from datetime import datetime, timedelta, timezone
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, unquote, urlsplit

NAMES = ["Туалетная вода", "Парфюмерная вода", "Духи", "Одеколон"]
BRANDS = ["Лаванда", "Северный бриз", "Бархат", "Янтарь"]
VOLUMES = [30, 50, 75, 100]
LETTERS = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnopqrstuvwxyz0123456789"

challenges = {}
tokens = {}


def number(*parts):
    return int(hashlib.sha256("/".join(str(p) for p in parts).encode()).hexdigest(), 16)


def participant_name(inn):
    return 'ООО "Участник %s"' % inn[-4:]


def partner_inn(inn):
    return "77%08d" % (number(inn, "partner") % 10 ** 8)


def gtins(inn):
    return ["0460%010d" % (number(inn, "gtin", i) % 10 ** 10) for i in range(3)]


def is_cis(code):
    return code.startswith("01") and len(code) >= 18 and code[16:18] == "21"


def product(gtin):
    n = int(gtin)
    volume = VOLUMES[n // 4 % 4]
    return {
        "gtin": gtin,
        "name": "%s %s %d мл" % (NAMES[n % 4], BRANDS[n // 16 % 4], volume),
        "brand": BRANDS[n // 16 % 4],
        "model": "%d мл" % volume,
        "producerInn": "50%08d" % (n % 10 ** 8),
        "producerName": 'АО "Парфюм %s"' % gtin[-4:],
        "tnved": "330300",
        "price": 500 + n % 50 * 100,
    }


def gtd(gtin):
    return "10130010/%s/%07d" % ((datetime.now() - timedelta(days=90)).strftime("%d%m%y"), int(gtin) % 10 ** 7)


def iso(moment):
    return moment.strftime("%Y-%m-%dT%H:%M:%S.000Z")


def codes_of(number_, gtin, count):
    result = []
    for i in range(count):
        n = number(number_, gtin, i)
        serial = "".join(LETTERS[n // len(LETTERS) ** k % len(LETTERS)] for k in range(13))
        result.append("01" + gtin + "21" + serial)
    return result


def documents(inn):
    """Two incoming and two outgoing documents of the participant, newest first."""
    other = partner_inn(inn)
    today = datetime.now(timezone.utc).replace(hour=9, minute=30, second=0, microsecond=0)
    result = []
    for i, (incoming, kind) in enumerate([(True, "UNIVERSAL_TRANSFER_DOCUMENT"), (True, "LP_SHIP_GOODS_XML"),
                                          (False, "UNIVERSAL_TRANSFER_DOCUMENT"), (False, "LP_SHIP_GOODS_XML")]):
        sender, receiver = (other, inn) if incoming else (inn, other)
        doc_number = str(uuid.UUID(int=number(inn, "doc", i) % 2 ** 128))
        moment = today - timedelta(days=2 * i + 1)
        rows = [(g, codes_of(doc_number, g, 2 + k)) for k, g in enumerate(gtins(inn)[:2])]
        result.append({
            "number": doc_number, "type": kind, "docDate": iso(moment), "receivedAt": iso(moment + timedelta(hours=2)),
            "status": "CHECKED_OK", "senderInn": sender, "senderName": participant_name(sender),
            "receiverInn": receiver, "receiverName": participant_name(receiver), "incoming": incoming, "rows": rows,
            "index": i + 1})
    return result


def upd(doc):
    """The document as a UPD 5.03 file, as part 006 writes it."""
    moment = datetime.strptime(doc["docDate"][:10], "%Y-%m-%d")
    file_id = "ON_NSCHFDOPPR_2BM-%s_2BM-%s_%s_%s" % (doc["receiverInn"], doc["senderInn"], moment.strftime("%Y%m%d"), doc["number"])
    root = ET.Element("Файл", {"ИдФайл": file_id, "ВерсФорм": "5.03"})
    document = ET.SubElement(root, "Документ", {"КНД": "1115131", "Функция": "СЧФДОП"})
    invoice = ET.SubElement(document, "СвСчФакт", {"НомерДок": str(doc["index"]), "ДатаДок": moment.strftime("%d.%m.%Y")})
    for tag, inn in (("СвПрод", doc["senderInn"]), ("СвПокуп", doc["receiverInn"])):
        party = ET.SubElement(ET.SubElement(invoice, tag), "ИдСв")
        ET.SubElement(party, "СвЮЛУч", {"НаимОрг": participant_name(inn), "ИННЮЛ": inn, "КПП": inn[:4] + "01001"})
    table = ET.SubElement(document, "ТаблСчФакт")
    total = 0
    for i, (gtin, codes) in enumerate(doc["rows"]):
        info = product(gtin)
        amount = info["price"] * len(codes)
        total += amount
        row = ET.SubElement(table, "СведТов", {
            "НомСтр": str(i + 1), "НаимТов": info["name"], "ОКЕИ_Тов": "796", "НаимЕдИзм": "шт", "КолТов": str(len(codes)),
            "ЦенаТов": "%.2f" % info["price"], "СтТовБезНДС": "%.2f" % amount, "НалСт": "22%",
            "СтТовУчНал": "%.2f" % (amount * 1.22)})
        ET.SubElement(ET.SubElement(row, "СумНал"), "СумНал").text = "%.2f" % (amount * 0.22)
        marks = ET.SubElement(ET.SubElement(row, "ДопСведТов", {"КодТов": gtin}), "НомСредИдентТов")
        for code in codes:
            ET.SubElement(marks, "КИЗ").text = code
    ET.SubElement(table, "ВсегоОпл", {"СтТовБезНДСВсего": "%.2f" % total, "СтТовУчНалВсего": "%.2f" % (total * 1.22)})
    return '<?xml version="1.0" encoding="windows-1251"?>' + ET.tostring(root, encoding="unicode")


def shipment(doc):
    root = ET.Element("shipment", {"action_id": "10", "version": "4"})
    ET.SubElement(root, "trade_participant_inn_sender").text = doc["senderInn"]
    ET.SubElement(root, "trade_participant_inn_receiver").text = doc["receiverInn"]
    ET.SubElement(root, "transfer_date").text = doc["docDate"][:10]
    ET.SubElement(root, "move_document_number").text = str(doc["index"])
    ET.SubElement(root, "move_document_date").text = doc["docDate"][:10]
    products = ET.SubElement(root, "products_list")
    for gtin, codes in doc["rows"]:
        for code in codes:
            ET.SubElement(ET.SubElement(products, "product"), "ki").text = code
    return '<?xml version="1.0" encoding="UTF-8"?>' + ET.tostring(root, encoding="unicode")


def content(doc):
    return upd(doc) if doc["type"] == "UNIVERSAL_TRANSFER_DOCUMENT" else shipment(doc)


def listed(doc):
    return {k: v for k, v in doc.items() if k not in ("rows", "incoming", "index")}


def owner_of(inn, code):
    """The participant that holds the code: the receiver of the last document that moved it."""
    for doc in documents(inn):
        if any(code in codes for _, codes in doc["rows"]):
            return doc["receiverInn"]
    return product(code[2:16])["producerInn"]


def cis_short(inn, code):
    if not is_cis(code):
        return {"result": {"requestedCis": code, "cis": ""}, "errorMessage": "Код идентификации %s не найден" % code}
    gtin = code[2:16]
    return {"result": {
        "requestedCis": code, "cis": code, "gtin": gtin, "status": "INTRODUCED", "packageType": "UNIT",
        "emissionDate": iso(datetime.now(timezone.utc) - timedelta(days=120)),
        "specialAttributes": {"approvementDocument": {"declarationRegNumber": gtd(gtin)}}}}


def cis_info(inn, code):
    if not is_cis(code):
        return {"cisInfo": {"requestedCis": code, "cis": ""}, "errorMessage": "Код идентификации %s не найден" % code}
    gtin = code[2:16]
    info = product(gtin)
    owner = owner_of(inn, code)
    emitted = datetime.now(timezone.utc) - timedelta(days=120)
    return {"cisInfo": {
        "requestedCis": code, "cis": code, "gtin": gtin, "tnVedEaes": info["tnved"] + "0000", "tnVedEaesGroup": info["tnved"][:4],
        "productName": info["name"], "productGroupId": "4", "productGroup": "perfumery", "brand": info["brand"],
        "producedDate": iso(emitted), "emissionDate": iso(emitted), "emissionType": "LOCAL", "packageType": "UNIT",
        "ownerInn": owner, "ownerName": participant_name(owner), "status": "INTRODUCED", "statusEx": "",
        "producerInn": info["producerInn"], "producerName": info["producerName"]}}


def marked_product(inn, code):
    gtin = code[2:16]
    info = product(gtin)
    return {"cis": code, "gtin": gtin, "sgtin": code[2:], "name": info["name"], "productName": info["name"],
            "brand": info["brand"], "model": info["model"], "measure": "шт", "tnvd": info["tnved"], "tnvedGroup": info["tnved"][:4],
            "producerName": info["producerName"], "producerInn": info["producerInn"], "packageType": "UNIT",
            "ownerInn": owner_of(inn, code), "status": "INTRODUCED"}


def receipts(inn):
    now = datetime.now(timezone.utc).replace(microsecond=0)
    result = []
    for i in range(20):
        moment = now - timedelta(days=3 * i, hours=i)
        did = str(uuid.UUID(int=number(inn, "receipt", i) % 2 ** 128))
        items = []
        for gtin in gtins(inn)[: 1 + i % 3]:
            info = product(gtin)
            code = codes_of(did, gtin, 1)[0]
            items.append({"name": info["name"], "uit": code, "price": info["price"] * 100, "quantity": 1, "sum": info["price"] * 100})
        result.append({"did": did, "receiptDate": iso(moment), "type": "RECEIPT_RETURN" if i % 4 == 3 else "RECEIPT",
                       "status": "CHECKED_OK", "senderInn": inn, "senderName": participant_name(inn),
                       "total": sum(item["sum"] for item in items), "items": items})
    return result


def parse_time(text):
    return datetime.strptime(unquote(text)[:19], "%Y-%m-%dT%H:%M:%S").replace(tzinfo=timezone.utc)


def signer_inn(signature, challenge):
    """The INN of the certificate that signed exactly the challenge, or None."""
    with tempfile.TemporaryDirectory() as folder:
        signed = os.path.join(folder, "signed.der")
        with open(signed, "wb") as stream:
            stream.write(signature)
        out, certs = os.path.join(folder, "content"), os.path.join(folder, "certs.pem")
        verify = subprocess.run(["openssl", "cms", "-verify", "-noverify", "-binary", "-inform", "DER", "-in", signed,
                                 "-out", out, "-certsout", certs], capture_output=True)
        if verify.returncode != 0:
            return None
        with open(out, "rb") as stream:
            if stream.read() != challenge.encode("ascii"):
                return None
        subject = subprocess.run(["openssl", "x509", "-in", certs, "-noout", "-subject", "-nameopt", "RFC2253"],
                                 capture_output=True, text=True).stdout
    found = re.search(r"1\.2\.643\.(?:100\.4|3\.131\.1\.1)=(#[0-9A-Fa-f]+|[^,\n]+)", subject)
    if not found:
        return None
    value = found.group(1)
    if value.startswith("#"):
        value = bytes.fromhex(value[5:]).decode("ascii")
    return value[2:] if len(value) == 12 and value.startswith("00") else value


class Handler(BaseHTTPRequestHandler):
    def answer(self, status, body):
        data = (body if isinstance(body, str) else json.dumps(body, ensure_ascii=False)).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def request_parts(self):
        parts = urlsplit(self.path)
        return parts.path, parse_qs(parts.query, keep_blank_values=True)

    def holder(self, kind):
        header = self.headers.get("Authorization", "")
        token = tokens.get(header[7:].strip()) if header.startswith("Bearer ") else None
        if token is None or token[1] != kind:
            self.answer(401, {"error_message": "Требуется авторизация", "description": "Нет действующего токена"})
            return None
        return token[0]

    def do_GET(self):
        path, query = self.request_parts()
        if path in ("/auth/cert/key", "/auth/key"):
            key = {"uuid": str(uuid.uuid4()), "data": "".join(secrets.choice(LETTERS[:24]) for _ in range(30))}
            challenges[key["uuid"]] = (key["data"], "MT" if path == "/auth/cert/key" else "TA")
            return self.answer(200, key)
        inn = self.holder("MT" if path.startswith(("/facade/", "/v3/")) else "TA")
        if inn is None:
            return
        docs = {doc["number"]: doc for doc in documents(inn)}
        first = lambda name: query.get(name, [""])[0]
        found = re.fullmatch(r"/facade/doc/([^/]+)/(products|body)|/facade/cis/docNum/([^/]+)|/doc/([^/]+)/info|/receipt/([^/]+)/info", path)
        if path == "/facade/doc/listV2":
            incoming = first("inputFormat") != "false"
            selected = [listed(d) for d in docs.values() if d["incoming"] == incoming]
            return self.answer(200, {"results": selected[: int(first("limit") or 1000)]})
        if path == "/doc/list":
            selected = [listed(d) for d in docs.values()
                        if ("receiverInn" not in query or d["receiverInn"] == first("receiverInn"))
                        and ("senderInn" not in query or d["senderInn"] == first("senderInn"))]
            selected.sort(key=lambda d: d["receivedAt"], reverse=first("order") != "ASC")
            return self.answer(200, {"results": selected[: int(first("limit") or 1000)]})
        if found:
            number_ = next(group for group in found.groups() if group and group not in ("products", "body"))
            if path.startswith("/receipt/"):
                receipt = next((r for r in receipts(inn) if r["did"] == number_), None)
                if receipt is None:
                    return self.answer(404, {"error_message": "Чек %s не найден" % number_})
                body = {"receipt": {"items": receipt["items"]}}
                return self.answer(200, {"number": receipt["did"], "docDate": receipt["receiptDate"], "receivedAt": receipt["receiptDate"],
                                         "type": receipt["type"], "status": receipt["status"], "total": str(receipt["total"]),
                                         "vat": str(round(receipt["total"] * 22 / 122)), "downloadStatus": "SUCCESS",
                                         "downloadDesc": "", "body": json.dumps(body, ensure_ascii=False), "content": "",
                                         "pdfFile": "", "docErrors": ""})
            doc = docs.get(number_)
            if doc is None:
                return self.answer(404, {"error_message": "Документ %s не найден" % number_})
            if path.endswith("/products"):
                return self.answer(200, {"results": [
                    {"name": product(g)["name"], "measure": "шт", "measure_before": "шт", "measure_after": "шт",
                     "cost": product(g)["price"] * 100 * len(c)} for g, c in doc["rows"]]})
            if path.endswith("/body"):
                return self.answer(200, {"content": content(doc)})
            if path.startswith("/doc/"):
                info = listed(doc)
                if first("content") == "true":
                    info["content"] = content(doc)
                return self.answer(200, [info])
            return self.answer(200, [code for _, codes in doc["rows"] for code in codes])
        if path == "/facade/cis/cis_list":
            return self.answer(200, {code: marked_product(inn, code) for code in query.get("cis", []) if is_cis(code)})
        if path in ("/facade/marked_products/info", "/facade/identifytools/info"):
            code = first("cis")
            if not is_cis(code):
                return self.answer(404, {"error_message": "Код идентификации %s не найден" % code})
            return self.answer(200, marked_product(inn, code))
        if path == "/facade/participants/":
            other = first("inn")
            if not re.fullmatch(r"\d{10}|\d{12}", other):
                return self.answer(404, {"error_message": "Участник с ИНН %s не найден" % other})
            return self.answer(200, {"inn": other, "name": participant_name(other)})
        if path == "/v3/feed-product":
            gtin = first("gtin")
            if not re.fullmatch(r"\d{14}", gtin):
                return self.answer(400, {"error_message": "Неверный GTIN %s" % gtin})
            info = product(gtin)
            return self.answer(200, {"gtin": gtin, "good_name": info["name"], "brand_name": info["brand"],
                                     "producer_inn": info["producerInn"], "producer_name": info["producerName"], "tnved": info["tnved"]})
        if path == "/receipt/listV2":
            begin, end = parse_time(first("dateFrom")), parse_time(first("dateTo"))
            selected = [{k: v for k, v in r.items() if k != "items"} for r in receipts(inn)
                        if begin <= parse_time(r["receiptDate"]) <= end]
            return self.answer(200, selected[: int(first("limit") or 9999)])
        self.answer(404, {"error_message": "Неизвестный запрос %s" % path})

    def do_POST(self):
        path, query = self.request_parts()
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode("utf-8")
        if path in ("/auth/cert/", "/auth/simpleSignIn"):
            request = json.loads(body or "{}")
            challenge = challenges.pop(request.get("uuid"), None)
            kind = "MT" if path == "/auth/cert/" else "TA"
            inn = None
            if challenge is not None and challenge[1] == kind:
                try:
                    inn = signer_inn(base64.b64decode(request.get("data") or ""), challenge[0])
                except ValueError:
                    inn = None
            if inn is None:
                return self.answer(200, {"code": "4", "error_message": "Подпись не прошла проверку",
                                         "description": "Подпись не содержит выданные данные или ключ устарел"})
            token = secrets.token_urlsafe(32)
            tokens[token] = (inn, kind)
            return self.answer(200, {"token": token})
        inn = self.holder("TA")
        if inn is None:
            return
        if path in ("/cises/short/list", "/cises/info"):
            codes = json.loads(body or "[]")
            return self.answer(200, [(cis_short if path == "/cises/short/list" else cis_info)(inn, code) for code in codes])
        self.answer(404, {"error_message": "Неизвестный запрос %s" % path})

    def log_message(self, format_, *args):
        sys.stderr.write("%s %s\n" % (self.command, self.path))


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
