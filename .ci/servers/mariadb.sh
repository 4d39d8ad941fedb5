#!/bin/sh
# MariaDB for the MySQL connector tests (005). "start" (the script is sourced by .ci/test, so any
# argument but "stop" starts it) makes a data directory in $CI_STATE, runs the server on 127.0.0.1
# on a free port of its own with its socket and PID file there, creates one schema and one user
# limited to it and exports TEST_MYSQL_HOST, _PORT, _USER, _PASSWORD, _DATABASE. "stop" kills the
# server by its PID.
mariadb_dir="$CI_STATE/mariadb"

mariadb_stop() {
    if [ -f "$mariadb_dir/server.pid" ]; then
        mariadb_pid="$(cat "$mariadb_dir/server.pid")"
        kill "$mariadb_pid" 2>/dev/null || true
        mariadb_wait=0
        while kill -0 "$mariadb_pid" 2>/dev/null && [ "$mariadb_wait" -lt 30 ]; do
            sleep 1
            mariadb_wait=$((mariadb_wait + 1))
        done
        rm -f "$mariadb_dir/server.pid"
    fi
}

# True when nothing listens on the TCP port on this machine.
mariadb_port_free() {
    mariadb_hex="$(printf ':%04X ' "$1")"
    ! cat /proc/net/tcp /proc/net/tcp6 2>/dev/null | grep -q "$mariadb_hex"
}

mariadb_start() {
    mkdir -p "$mariadb_dir"
    mariadb_user_option=""
    if [ "$(id -u)" = "0" ]; then
        mariadb_user_option="--user=root"
    fi
    mariadb-install-db --no-defaults $mariadb_user_option --auth-root-authentication-method=normal \
        --datadir="$mariadb_dir/data" --skip-test-db > "$mariadb_dir/install.log" 2>&1

    mariadb_port=33306
    while ! mariadb_port_free "$mariadb_port"; do
        mariadb_port=$((mariadb_port + 1))
    done

    mariadbd --no-defaults $mariadb_user_option --datadir="$mariadb_dir/data" \
        --socket="$mariadb_dir/server.sock" --pid-file="$mariadb_dir/mariadbd.pid" \
        --bind-address=127.0.0.1 --port="$mariadb_port" --skip-name-resolve \
        --character-set-server=utf8mb4 --collation-server=utf8mb4_unicode_ci \
        --log-error="$mariadb_dir/error.log" > /dev/null 2>&1 &
    echo $! > "$mariadb_dir/server.pid"

    mariadb_wait=0
    until mariadb-admin --no-defaults --socket="$mariadb_dir/server.sock" -uroot ping > /dev/null 2>&1; do
        if [ "$mariadb_wait" -ge 60 ]; then
            echo "MariaDB did not start, see $mariadb_dir/error.log" >&2
            cat "$mariadb_dir/error.log" >&2
            return 1
        fi
        sleep 1
        mariadb_wait=$((mariadb_wait + 1))
    done

    TEST_MYSQL_HOST=127.0.0.1
    TEST_MYSQL_PORT="$mariadb_port"
    TEST_MYSQL_USER=enterprise
    TEST_MYSQL_PASSWORD="$(od -An -tx1 -N8 /dev/urandom | tr -d ' \n')"
    TEST_MYSQL_DATABASE=enterprise
    mariadb --no-defaults --socket="$mariadb_dir/server.sock" -uroot <<EOF
CREATE DATABASE $TEST_MYSQL_DATABASE;
CREATE USER '$TEST_MYSQL_USER'@'127.0.0.1' IDENTIFIED BY '$TEST_MYSQL_PASSWORD';
GRANT ALL PRIVILEGES ON $TEST_MYSQL_DATABASE.* TO '$TEST_MYSQL_USER'@'127.0.0.1';
EOF
    export TEST_MYSQL_HOST TEST_MYSQL_PORT TEST_MYSQL_USER TEST_MYSQL_PASSWORD TEST_MYSQL_DATABASE
}

if [ "$1" = "stop" ]; then
    mariadb_stop
else
    mariadb_start
fi
