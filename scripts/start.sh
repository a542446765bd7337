#!/bin/bash
# Starts the back end on 127.0.0.1: MariaDB (schema loaded when empty, scripts/db.sh), Mosquitto,
# the stand-ins (every executable stubs/*/start.sh, each in a session of its own), the MQTT listener,
# fastcgi-mono-server4 for 007_IOTWebService and nginx (config/nginx.conf), then prints the URL.
#   scripts/start.sh        start (skips what already runs)
#   scripts/start.sh stop   stop what it started
# Pid and log files go to $BACKEND_RUN (default /tmp/backend-run).
set -e
ROOT=$(cd "$(dirname "$0")/.." && pwd)
RUN=${BACKEND_RUN:-/tmp/backend-run}
URL=http://127.0.0.1:8080/EllaLix.asmx
mkdir -p "$RUN"

alive() { [ -f "$RUN/$1.pid" ] && kill -0 -- "-$(cat "$RUN/$1.pid")" 2>/dev/null; }
listening() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
launch() { # name command...: runs it in its own session (what it leaves in the background stays in it), id in $RUN/name.pid
    local n=$1; shift
    alive "$n" && return 0
    setsid "$@" >"$RUN/$n.log" 2>&1 </dev/null &
    echo $! >"$RUN/$n.pid"
}

if [ "$1" = stop ]; then
    for f in "$RUN"/*.pid; do
        [ -f "$f" ] || continue
        p=$(cat "$f")
        kill -- "-$p" 2>/dev/null || kill "$p" 2>/dev/null || true
        rm -f "$f"
        echo "stopped $(basename "$f" .pid)"
    done
    if [ -f "$RUN/mariadb.started" ]; then
        mysqladmin --protocol=socket -uroot shutdown && rm -f "$RUN/mariadb.started" && echo "stopped mariadb"
    fi
    exit 0
fi

mysqladmin --protocol=socket -uroot ping >/dev/null 2>&1 || touch "$RUN/mariadb.started"
if [ -x "$ROOT/scripts/db.sh" ]; then "$ROOT/scripts/db.sh"; else echo "scripts/db.sh missing: MariaDB not started" >&2; fi

if ! listening 1883; then
    printf 'listener 1883 127.0.0.1\nallow_anonymous true\n' >"$RUN/mosquitto.conf"
    launch mosquitto mosquitto -c "$RUN/mosquitto.conf"
fi

for s in "$ROOT"/stubs/*/start.sh; do
    if [ -x "$s" ]; then launch "stub-$(basename "$(dirname "$s")")" "$s"; fi
done

[ -f "$ROOT/007_IOTWebService/bin/IOTWebService.dll" ] || dotnet build "$ROOT/BackEnd.sln"
launch fastcgi fastcgi-mono-server4 "/applications=/:$ROOT/007_IOTWebService" /socket=tcp:127.0.0.1:9000
[ ! -f "$ROOT/008_IOTListener/bin/IOTListener.exe" ] || launch iotlistener mono "$ROOT/008_IOTListener/bin/IOTListener.exe" # station packets over MQTT -> MensajeBL

ln -sfn "$ROOT/007_IOTWebService" "$RUN/app"
alive nginx || nginx -p "$RUN/" -c "$ROOT/config/nginx.conf" -e nginx-error.log

for i in $(seq 120); do
    [ "$(curl -s -o /dev/null -w '%{http_code}' "$URL?WSDL")" = 200 ] && break
    sleep 1
done
[ "$(curl -s -o /dev/null -w '%{http_code}' "$URL?WSDL")" = 200 ] || { echo "service not answering, see $RUN/*.log" >&2; exit 1; }
echo "$URL"
