#!/bin/sh
# Mail servers for the mail tests (009): dovecot (IMAP, no TLS, one passwd-file user, maildir in
# $CI_STATE) and an aiosmtpd SMTP server (AUTH on a plain connection) that writes every message it
# receives into $MAIL_SINK as <n>.eml, with its envelope recipients in <n>.rcpt. Both listen on
# 127.0.0.1 on free ports and are stopped by their PIDs. Sourced with "start" by .ci/test (a
# sourced script gets no arguments under dash, so anything but "stop" starts); run with "stop".

mail_dir="$CI_STATE/mail"

mail_free_port() {
    /usr/bin/python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1]); s.close()'
}

mail_wait_port() {
    /usr/bin/python3 - "$1" <<'EOF'
import socket, sys, time
for _ in range(100):
    try:
        socket.create_connection(("127.0.0.1", int(sys.argv[1])), 1).close()
        sys.exit(0)
    except OSError:
        time.sleep(0.1)
sys.exit(1)
EOF
}

mail_start() {
    export MAIL_HOST=127.0.0.1
    export MAIL_IMAP_PORT="$(mail_free_port)"
    export MAIL_SMTP_PORT="$(mail_free_port)"
    export MAIL_USER=tester@example.org
    export MAIL_PASSWORD=secret
    export MAIL_SINK="$mail_dir/sink"
    mkdir -p "$mail_dir/run" "$mail_dir/state" "$mail_dir/home" "$MAIL_SINK"
    if [ "$(id -u)" = 0 ]; then
        # dovecot keeps the mail as the "mail" user: it must reach the folders
        mail_uid=mail
        chmod 711 "$CI_STATE"
        chown mail:mail "$mail_dir/home"
    else
        mail_uid="$(id -un)"
    fi
    printf '%s:{PLAIN}%s\n' "$MAIL_USER" "$MAIL_PASSWORD" > "$mail_dir/passwd"
    cat > "$mail_dir/dovecot.conf" <<EOF
protocols = imap
listen = 127.0.0.1
base_dir = $mail_dir/run
state_dir = $mail_dir/state
log_path = $mail_dir/dovecot.log
ssl = no
disable_plaintext_auth = no
auth_mechanisms = plain
auth_failure_delay = 0
first_valid_uid = 1
mail_location = maildir:~/Maildir
passdb {
  driver = passwd-file
  args = scheme=PLAIN username_format=%u $mail_dir/passwd
}
userdb {
  driver = static
  args = uid=$mail_uid gid=$mail_uid home=$mail_dir/home/%u
}
service imap-login {
  inet_listener imap {
    address = 127.0.0.1
    port = $MAIL_IMAP_PORT
  }
  inet_listener imaps {
    port = 0
  }
}
service pop3-login {
  inet_listener pop3 {
    port = 0
  }
}
EOF
    if [ "$(id -u)" != 0 ]; then
        printf 'default_internal_user = %s\ndefault_login_user = %s\n' "$mail_uid" "$mail_uid" >> "$mail_dir/dovecot.conf"
    fi
    /usr/sbin/dovecot -F -c "$mail_dir/dovecot.conf" > "$mail_dir/dovecot.out" 2>&1 &
    echo $! > "$mail_dir/dovecot.pid"

    cat > "$mail_dir/smtp.py" <<'EOF'
import asyncio, os, sys, threading
from aiosmtpd.controller import Controller
from aiosmtpd.smtp import AuthResult, LoginPassword

sink, port, user, password = sys.argv[1], int(sys.argv[2]), sys.argv[3], sys.argv[4]
lock = threading.Lock()

def authenticator(server, session, envelope, mechanism, auth_data):
    ok = isinstance(auth_data, LoginPassword) and auth_data.login.decode() == user and auth_data.password.decode() == password
    return AuthResult(success=ok, handled=False)

class Sink:
    async def handle_DATA(self, server, session, envelope):
        with lock:
            n = len([f for f in os.listdir(sink) if f.endswith(".eml")]) + 1
            with open(os.path.join(sink, "%d.rcpt" % n), "w") as f:
                f.write("\n".join(envelope.rcpt_tos) + "\n")
            with open(os.path.join(sink, "%d.eml" % n), "wb") as f:
                f.write(envelope.original_content or envelope.content)
        return "250 OK"

controller = Controller(Sink(), hostname="127.0.0.1", port=port, authenticator=authenticator, auth_require_tls=False)
controller.start()
threading.Event().wait()
EOF
    /usr/bin/python3 "$mail_dir/smtp.py" "$MAIL_SINK" "$MAIL_SMTP_PORT" "$MAIL_USER" "$MAIL_PASSWORD" > "$mail_dir/smtp.out" 2>&1 &
    echo $! > "$mail_dir/smtp.pid"

    mail_wait_port "$MAIL_IMAP_PORT" || { echo "dovecot did not start:"; cat "$mail_dir/dovecot.out" "$mail_dir/dovecot.log" 2>/dev/null; }
    mail_wait_port "$MAIL_SMTP_PORT" || { echo "SMTP server did not start:"; cat "$mail_dir/smtp.out"; }
}

mail_stop() {
    for pidfile in "$mail_dir/dovecot.pid" "$mail_dir/smtp.pid"; do
        if [ -f "$pidfile" ]; then
            kill "$(cat "$pidfile")" 2>/dev/null || true
            rm -f "$pidfile"
        fi
    done
}

if [ "$1" = stop ]; then
    mail_stop
else
    mail_start
fi
