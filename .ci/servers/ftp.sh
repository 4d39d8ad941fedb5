#!/bin/sh
# FTP (python3-pyftpdlib) and HTTP (python3 -m http.server) on 127.0.0.1 for the update tests.
# Sourced with "start" by .ci/test: the roots and PID files are in $CI_STATE, and the tests read
# FTP_HOST, FTP_PORT, FTP_USER, FTP_PASS, FTP_ROOT, HTTP_PORT and HTTP_ROOT. "stop" kills both
# by their PID files.
FTP_HOST=127.0.0.1
FTP_PORT="$(/usr/bin/python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')"
FTP_USER=updater
FTP_PASS=upd-secret
FTP_ROOT="$CI_STATE/ftp"
HTTP_PORT="$(/usr/bin/python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')"
HTTP_ROOT="$CI_STATE/updates-http"

# dash does not pass arguments to a sourced script: sourced without one, it starts.
case "${1:-start}" in
start)
    mkdir -p "$FTP_ROOT" "$HTTP_ROOT"
    /usr/bin/python3 -m pyftpdlib -i "$FTP_HOST" -p "$FTP_PORT" -w -u "$FTP_USER" -P "$FTP_PASS" \
        -d "$FTP_ROOT" >"$CI_STATE/ftp.log" 2>&1 &
    echo $! >"$CI_STATE/ftp.pid"
    (cd "$HTTP_ROOT" && exec /usr/bin/python3 -m http.server "$HTTP_PORT" --bind "$FTP_HOST") \
        >"$CI_STATE/updates-http.log" 2>&1 &
    echo $! >"$CI_STATE/updates-http.pid"
    for i in 1 2 3 4 5 6 7 8 9 10; do
        if /usr/bin/python3 -c "import socket,sys; [socket.create_connection(('$FTP_HOST', p), 1).close() for p in ($FTP_PORT, $HTTP_PORT)]" 2>/dev/null; then
            break
        fi
        sleep 0.5
    done
    export FTP_HOST FTP_PORT FTP_USER FTP_PASS FTP_ROOT HTTP_PORT HTTP_ROOT
    ;;
stop)
    for name in ftp updates-http; do
        if [ -f "$CI_STATE/$name.pid" ]; then
            kill "$(cat "$CI_STATE/$name.pid")" 2>/dev/null || true
            rm -f "$CI_STATE/$name.pid"
        fi
    done
    ;;
esac
