#!/bin/sh
# HTTP server for the developer menu's HTTP test (008): python3's http.server on 127.0.0.1 on a
# free port, serving the folder $DEV_HTTP_ROOT in $CI_STATE, where the tests put the files they
# ask for; stopped by its PID. Sourced with "start" by .ci/test (a sourced script gets no
# arguments under dash, so anything but "stop" starts); run with "stop".

http_start() {
    export DEV_HTTP_HOST=127.0.0.1
    export DEV_HTTP_PORT="$(/usr/bin/python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1]); s.close()')"
    export DEV_HTTP_ROOT="$CI_STATE/http"
    mkdir -p "$DEV_HTTP_ROOT"
    /usr/bin/python3 -m http.server "$DEV_HTTP_PORT" --bind 127.0.0.1 --directory "$DEV_HTTP_ROOT" >"$CI_STATE/http.log" 2>&1 &
    echo $! >"$CI_STATE/http.pid"
    /usr/bin/python3 - "$DEV_HTTP_PORT" <<'PY'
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

http_stop() {
    if [ -f "$CI_STATE/http.pid" ]; then
        kill "$(cat "$CI_STATE/http.pid")" 2>/dev/null
        rm -f "$CI_STATE/http.pid"
    fi
}

if [ "$1" = "stop" ]; then
    http_stop
else
    http_start
fi
