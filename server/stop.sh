#!/usr/bin/env bash
# Stops the servers start.sh started (parse-server, chrony, PostgreSQL), each by the process id it recorded
# under server/.run/, and waits until each has exited. Servers that are not running are skipped.
set -uo pipefail

HERE="$(cd "$(dirname "$0")" && pwd)"
RUN="$HERE/.run"

# stop pid file $1's process with signal $2, waiting up to 15 s
stop() {
	[ -f "$1" ] || return 0
	local pid
	pid="$(head -1 "$1")"
	if kill -0 "$pid" 2>/dev/null; then
		kill "-$2" "$pid"
		for i in $(seq 1 150); do
			kill -0 "$pid" 2>/dev/null || break
			sleep 0.1
		done
		if kill -0 "$pid" 2>/dev/null; then
			echo "$3 (pid $pid) did not stop" >&2
			return 1
		fi
		echo "$3 stopped (pid $pid)"
	fi
	rm -f "$1"
}

rc=0
stop "$RUN/parse-server.pid" TERM parse-server || rc=1
stop "$RUN/chrony/chronyd.pid" TERM chrony || rc=1
# SIGINT is PostgreSQL's fast shutdown; it removes its own postmaster.pid
stop "$RUN/pg/data/postmaster.pid" INT postgresql || rc=1
exit $rc
