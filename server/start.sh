#!/usr/bin/env bash
# Starts the local servers on 127.0.0.1: PostgreSQL (port 5433) with parse-server on it (Parse REST API,
# http://127.0.0.1:1337/1/), and chrony serving its local clock over NTP (UDP port 12300; it never sets the
# system clock). State, logs and process ids live in server/.run/. A server that already runs is left alone.
# Needs Debian's postgresql and chrony, Node and root (PostgreSQL runs as the postgres user via runuser).
# Stop with stop.sh.
set -euo pipefail

HERE="$(cd "$(dirname "$0")" && pwd)"
RUN="$HERE/.run"
PGBIN="$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)"
PGPORT=5433
PARSE_PORT=1337
NTP_PORT=12300
APP_ID=YOUR_PARSE_APP_ID
REST_KEY=YOUR_PARSE_REST_API_KEY
MASTER_KEY=localMasterKey

# true when the first line of pid file $1 names a live process
running() { [ -f "$1" ] && kill -0 "$(head -1 "$1")" 2>/dev/null; }

mkdir -p "$RUN"

# --- PostgreSQL: a private cluster in .run/pg ---
if ! running "$RUN/pg/data/postmaster.pid"; then
	if [ ! -f "$RUN/pg/data/PG_VERSION" ]; then
		rm -rf "$RUN/pg"
		install -d -o postgres -g postgres "$RUN/pg"
		runuser -u postgres -- "$PGBIN/initdb" -D "$RUN/pg/data" -U postgres -E UTF8 \
			--auth-local=trust --auth-host=scram-sha-256 > "$RUN/pg-initdb.log" 2>&1
	fi
	runuser -u postgres -- "$PGBIN/pg_ctl" -D "$RUN/pg/data" -l "$RUN/pg/postgres.log" -w \
		-o "-p $PGPORT -k $RUN/pg -c listen_addresses=127.0.0.1" start > /dev/null
	if [ -z "$(psql -h "$RUN/pg" -p $PGPORT -U postgres -tAc "SELECT 1 FROM pg_roles WHERE rolname = 'parse'")" ]; then
		psql -h "$RUN/pg" -p $PGPORT -U postgres -v ON_ERROR_STOP=1 -q \
			-c "CREATE ROLE parse LOGIN PASSWORD 'parse'" -c "CREATE DATABASE parse OWNER parse"
	fi
	echo "postgresql started (pid $(head -1 "$RUN/pg/data/postmaster.pid"))"
fi

# --- parse-server (started as node itself, so its pid is the server's) ---
if ! running "$RUN/parse-server.pid"; then
	if [ ! -d "$HERE/node_modules/parse-server" ]; then
		(cd "$HERE" && npm ci --no-audit --no-fund > "$RUN/npm-ci.log" 2>&1)
	fi
	# parse-server writes its log files to ./logs of its working directory
	cd "$RUN"
	node "$HERE/node_modules/parse-server/bin/parse-server" \
		--appId "$APP_ID" --restAPIKey "$REST_KEY" --masterKey "$MASTER_KEY" \
		--databaseURI "postgres://parse:parse@127.0.0.1:$PGPORT/parse" \
		--host 127.0.0.1 --port $PARSE_PORT --mountPath /1 --serverURL "http://127.0.0.1:$PARSE_PORT/1" \
		--allowClientClassCreation true < /dev/null > "$RUN/parse-server.log" 2>&1 &
	echo $! > "$RUN/parse-server.pid"
	cd "$HERE"
	for i in $(seq 1 240); do
		curl -sf "http://127.0.0.1:$PARSE_PORT/1/health" > /dev/null && break
		if ! running "$RUN/parse-server.pid"; then
			echo "parse-server exited, see $RUN/parse-server.log" >&2
			exit 1
		fi
		sleep 0.25
	done
	curl -sf "http://127.0.0.1:$PARSE_PORT/1/health" > /dev/null || { echo "parse-server not ready, see $RUN/parse-server.log" >&2; exit 1; }
	echo "parse-server started (pid $(cat "$RUN/parse-server.pid"))"
fi

# --- chrony: NTP server of the local clock, never adjusting the system clock (-x) ---
if ! running "$RUN/chrony/chronyd.pid"; then
	install -d -o _chrony -g _chrony "$RUN/chrony"
	cat > "$RUN/chrony/chrony.conf" <<EOF
port $NTP_PORT
bindaddress 127.0.0.1
allow 127.0.0.1
local stratum 10
cmdport 0
bindcmdaddress /
pidfile $RUN/chrony/chronyd.pid
EOF
	# -d: stays in the foreground and logs to stderr
	chronyd -x -d -f "$RUN/chrony/chrony.conf" < /dev/null > "$RUN/chrony/chronyd.log" 2>&1 &
	# wait until it answers an SNTP request as a synchronised server (stratum 1-15)
	ready=0
	for i in $(seq 1 60); do
		if node -e '
			const s = require("dgram").createSocket("udp4");
			const req = Buffer.alloc(48); req[0] = 0x1b;
			const t = setTimeout(() => process.exit(1), 400);
			s.on("message", m => { process.exit(m.length >= 48 && (m[0] & 7) == 4 && m[1] >= 1 && m[1] <= 15 ? 0 : 1); });
			s.send(req, '$NTP_PORT', "127.0.0.1");' 2> /dev/null; then
			ready=1
			break
		fi
		sleep 0.25
	done
	[ $ready = 1 ] || { echo "chrony not answering, see $RUN/chrony/chronyd.log" >&2; exit 1; }
	echo "chrony started (pid $(head -1 "$RUN/chrony/chronyd.pid"))"
fi

echo "PARSE_SERVER_URL=http://127.0.0.1:$PARSE_PORT/1/"
echo "NTP_SERVER=127.0.0.1:$NTP_PORT"
