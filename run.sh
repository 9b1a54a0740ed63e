#!/usr/bin/env bash
# Builds the game, starts the servers and runs the program; input commands come on standard input.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build TikiTerror/TikiTerror.csproj -nologo -v q >&2
server/start.sh >&2
export PARSE_SERVER_URL=http://127.0.0.1:1337/1/
export NTP_SERVER=127.0.0.1:12300
exec dotnet TikiTerror/bin/Debug/net10.0/TikiTerror.dll
