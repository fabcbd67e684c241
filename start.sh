#!/usr/bin/env bash
# Builds and starts the example site at http://127.0.0.1:8080/example.aspx:
# fastcgi-mono-server4 on 127.0.0.1:9000 behind nginx. Ctrl-C (or SIGTERM) stops both.
set -eu
cd "$(dirname "$0")"
site=$PWD/003_BelleRio/src/PollExample
dotnet build "$site/PollExample.csproj" -nologo -v q
mkdir -p "$site/App_Data" .run/tmp
[ -f "$site/App_Data/poll.db" ] || sqlite3 "$site/App_Data/poll.db" < 002_BelleRio/src/Data/poll.sql
fastcgi-mono-server4 --applications=/:"$site" --socket=tcp:127.0.0.1:9000 &
nginx -p "$PWD/.run/" -c "$PWD/nginx.conf" -e stderr -g 'daemon off;' &
trap 'kill $(jobs -p) 2>/dev/null; wait' EXIT
trap 'exit 0' INT TERM
wait -n
