#!/bin/sh
# Loopback servers that the synchronization tests fetch slide shows from.
#   tests/servers.sh start   start every server (a server already answering is left as it is)
#   tests/servers.sh stop    stop the servers this script started
#
# Folders live below $SSS_SERVER_ROOT (default /tmp/sss-servers); the tests write the
# publisher folders (Manifest.xml and images) there. Fixed loopback ports:
#   HTTP  127.0.0.1:18080  python3 -m http.server over $SSS_SERVER_ROOT/web
#   FTP   127.0.0.1:18021  pyftpdlib (Debian python3-pyftpdlib) over $SSS_SERVER_ROOT/ftp,
#                          user "sssftp", password "sss-ftp-pw" (anonymous login disabled)
#   POP3  127.0.0.1:110    dovecot-pop3d (PAM passdb, passwd userdb, ~/Maildir, plaintext auth)
#   SMTP  127.0.0.1:25     opensmtpd on lo, delivering local mail to ~/Maildir
#                          for the system user "sssmail", password "sssmail-pw" (created here,
#                          so start runs as root); "sssmail@localhost" logs on to POP3 as "sssmail"
# Each server has one start_* function below and is listed in start_all; its pid goes to
# $SSS_SERVER_ROOT/<name>.pid for stop.

ROOT="${SSS_SERVER_ROOT:-/tmp/sss-servers}"
# Debian's python3 holds python3-pyftpdlib (a pyenv python3 on PATH does not)
PY=/usr/bin/python3

HTTP_PORT=18080
FTP_PORT=18021
FTP_USER=sssftp
FTP_PASSWORD=sss-ftp-pw

# Is something listening on the loopback port?
listening() {
	$PY -c "import socket,sys; s=socket.socket(); s.settimeout(0.5); sys.exit(s.connect_ex(('127.0.0.1', $1)))"
}

# run_server NAME PORT COMMAND...: start in the background unless the port already answers
run_server() {
	name=$1; port=$2; shift 2
	if listening "$port"; then
		echo "$name: 127.0.0.1:$port already answering"
		return 0
	fi
	"$@" >"$ROOT/$name.log" 2>&1 &
	echo $! >"$ROOT/$name.pid"
	i=0
	while ! listening "$port"; do
		i=$((i + 1))
		if [ $i -gt 50 ]; then
			echo "$name: did not start, see $ROOT/$name.log" >&2
			return 1
		fi
		sleep 0.1
	done
	echo "$name: 127.0.0.1:$port"
}

start_http() {
	mkdir -p "$ROOT/web"
	run_server http $HTTP_PORT $PY -m http.server --bind 127.0.0.1 --directory "$ROOT/web" $HTTP_PORT
}

start_ftp() {
	mkdir -p "$ROOT/ftp"
	run_server ftp $FTP_PORT $PY -m pyftpdlib -i 127.0.0.1 -p $FTP_PORT -d "$ROOT/ftp" \
		-u $FTP_USER -P $FTP_PASSWORD
}

MAIL_USER=sssmail
MAIL_PASSWORD=sssmail-pw

start_mail() {
	id $MAIL_USER >/dev/null 2>&1 || useradd -m -s /usr/sbin/nologin $MAIL_USER || return 1
	echo "$MAIL_USER:$MAIL_PASSWORD" | chpasswd || return 1
	home=$(getent passwd $MAIL_USER | cut -d: -f6)
	for d in "" /cur /new /tmp; do
		install -d -o $MAIL_USER -g $MAIL_USER -m 700 "$home/Maildir$d"
	done
	cat >"$ROOT/dovecot.conf" <<EOF
protocols = pop3
listen = 127.0.0.1
base_dir = $ROOT/dovecot
instance_name = sss-dovecot
log_path = /dev/stderr
ssl = no
disable_plaintext_auth = no
auth_mechanisms = plain login
auth_username_format = %Ln
mail_location = maildir:~/Maildir
pop3_uidl_format = %08Xu%08Xv
passdb {
  driver = pam
}
userdb {
  driver = passwd
}
service pop3-login {
  inet_listener pop3 {
    address = 127.0.0.1
    port = 110
  }
}
EOF
	cat >"$ROOT/smtpd.conf" <<EOF
listen on lo port 25
action "local" maildir "%{user.directory}/Maildir"
match from local for local action "local"
EOF
	install -d -m 711 /var/spool/smtpd
	run_server pop3 110 dovecot -F -c "$ROOT/dovecot.conf" &&
		run_server smtp 25 smtpd -d -f "$ROOT/smtpd.conf"
}

start_all() {
	mkdir -p "$ROOT"
	start_http && start_ftp && start_mail
}

stop_all() {
	for f in "$ROOT"/*.pid; do
		[ -f "$f" ] || continue
		kill "$(cat "$f")" 2>/dev/null
		rm -f "$f"
	done
}

case "$1" in
	start) start_all ;;
	stop) stop_all ;;
	*) echo "usage: $0 start|stop" >&2; exit 2 ;;
esac
