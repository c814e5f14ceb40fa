#!/usr/bin/env bash
# Starts PostgreSQL, builds the site and serves it with fastcgi-mono-server4 behind nginx on 127.0.0.1:8080.
set -e
root=$(cd "$(dirname "$0")" && pwd)
run="$root/.run"
service postgresql start
pg() { runuser -u postgres -- psql -tAc "$1"; }
[ "$(pg "SELECT 1 FROM pg_roles WHERE rolname = 'sigee'")" = 1 ] || pg "CREATE ROLE sigee LOGIN PASSWORD 'sigee'"
[ "$(pg "SELECT 1 FROM pg_database WHERE datname = 'sigee'")" = 1 ] || pg "CREATE DATABASE sigee OWNER sigee"
dotnet build "$root/src/Web.csproj"
mkdir -p "$run"
[ -f "$run/mono.pid" ] && kill "$(cat "$run/mono.pid")" 2>/dev/null || true
[ -f "$run/nginx.pid" ] && kill "$(cat "$run/nginx.pid")" 2>/dev/null || true
sleep 1
nohup fastcgi-mono-server4 /applications=/:"$root/src" /socket=tcp:127.0.0.1:9000 > "$run/mono.log" 2>&1 &
echo $! > "$run/mono.pid"
nginx -p "$run/" -c "$root/nginx.conf"
for i in $(seq 60); do
    curl -sf http://127.0.0.1:8080/WebMethodGooleMaps.aspx > /dev/null && exit 0
    sleep 2
done
echo "the site did not answer; see $run/mono.log" >&2
exit 1
