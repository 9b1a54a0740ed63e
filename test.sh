#!/usr/bin/env bash
# Builds everything, starts the servers the tests need, runs the tests, stops the servers.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build TikiTerror.slnx -nologo -v q
trap 'server/stop.sh' EXIT
server/start.sh
export PARSE_SERVER_URL=http://127.0.0.1:1337/1/
export NTP_SERVER=127.0.0.1:12300
dotnet test TikiTerror.slnx --no-build -nologo "$@"
