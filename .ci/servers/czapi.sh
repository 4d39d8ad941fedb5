#!/bin/sh
# The marking system's API stand-in (stubs/czapi/czapi.py, 001) on 127.0.0.1 port $CZ_API_PORT
# (18480 unless set; the sample configuration's CZService points there), and a test signing
# certificate of the sample's INN put into Mono's CurrentUser\My store with its private key (its
# SHA-1 thumbprint in $CZ_CERT_THUMBPRINT, as the store may hold other certificates of the name);
# stopped by its PID, the certificate taken out of the store again. Sourced with "start" by .ci/test
# (a sourced script gets no arguments under dash, so anything but "stop" starts); run with "stop".

czapi_start() {
    export CZ_API_PORT="${CZ_API_PORT:-18480}"
    export CZ_API_URL="http://127.0.0.1:$CZ_API_PORT"
    mkdir -p "$CI_STATE/czapi"
    cat >"$CI_STATE/czapi/cert.cnf" <<'CNF'
oid_section = oids
[oids]
INNLE = 1.2.643.100.4
[req]
distinguished_name = dn
prompt = no
utf8 = yes
string_mask = utf8only
[dn]
CN = Тестовый подписант
O = ООО Лаванда
INNLE = 7708123450
CNF
    # Mono hands a stored key to its TLS library with the private exponent padded to the modulus'
    # length and the CRT numbers to half of it, and that library refuses a number so padded (about
    # one key in ten, then the certificate shows no private key): such a key is drawn again.
    until openssl genrsa -out "$CI_STATE/czapi/key.pem" 2048 2>/dev/null && openssl rsa -in "$CI_STATE/czapi/key.pem" -noout -text |
        awk '/^[a-zA-Z]/ { name = $1 } /^ / { gsub(/[ :]/, ""); hex[name] = hex[name] $0 }
            END { for (n in hex) { sub(/^00/, "", hex[n]); if (n != "modulus:" && length(hex[n]) != (n == "privateExponent:" ? 512 : 256)) exit 1 } }'; do :; done
    openssl req -x509 -new -key "$CI_STATE/czapi/key.pem" -days 30 -config "$CI_STATE/czapi/cert.cnf" \
        -out "$CI_STATE/czapi/cert.pem" 2>/dev/null
    export CZ_CERT_THUMBPRINT="$(openssl x509 -in "$CI_STATE/czapi/cert.pem" -noout -fingerprint -sha1 | sed 's/.*=//; s/://g')"
    # Mono reads PKCS#12 files only with these older algorithms.
    openssl pkcs12 -export -inkey "$CI_STATE/czapi/key.pem" -in "$CI_STATE/czapi/cert.pem" -out "$CI_STATE/czapi/cert.pfx" \
        -passout pass:czapi -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1
    # certmgr deletes by the hash its list shows: the one this start adds is kept for stop.
    certmgr -list -c My | awk '/Unique Hash:/ { print $3 }' | sort >"$CI_STATE/czapi/before"
    certmgr -add -c -p czapi My "$CI_STATE/czapi/cert.pfx" >/dev/null
    certmgr -list -c My | awk '/Unique Hash:/ { print $3 }' | sort | comm -13 "$CI_STATE/czapi/before" - >"$CI_STATE/czapi/hashes"
    /usr/bin/python3 "$(pwd)/stubs/czapi/czapi.py" "$CZ_API_PORT" >"$CI_STATE/czapi.log" 2>&1 &
    echo $! >"$CI_STATE/czapi.pid"
    /usr/bin/python3 - "$CZ_API_PORT" <<'PY'
import socket, sys, time
for _ in range(100):
    try:
        socket.create_connection(("127.0.0.1", int(sys.argv[1])), 1).close()
        sys.exit(0)
    except OSError:
        time.sleep(0.1)
sys.exit(1)
PY
}

czapi_stop() {
    if [ -f "$CI_STATE/czapi.pid" ]; then
        kill "$(cat "$CI_STATE/czapi.pid")" 2>/dev/null
        rm -f "$CI_STATE/czapi.pid"
    fi
    if [ -f "$CI_STATE/czapi/hashes" ]; then
        for hash in $(cat "$CI_STATE/czapi/hashes"); do
            certmgr -del -c My "$hash" >/dev/null
        done
        rm -f "$CI_STATE/czapi/hashes"
    fi
}

if [ "$1" = "stop" ]; then
    czapi_stop
else
    czapi_start
fi
