#!/bin/bash
# Build and test: starts Mosquitto on 127.0.0.1:1883 if nothing listens there, starts MariaDB and loads the schema
# (scripts/db.sh) and the outside-service stand-ins (stubs/*/start.sh), builds BackEnd.sln and runs the xunit tests (tests/Tests.csproj) under Mono through `dotnet test`.
# Extra arguments go to `dotnet test` (e.g. --filter MqttTests).
set -e
cd "$(dirname "$0")/.."
export DOTNET_NOLOGO=1 DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_CLI_USE_MSBUILD_SERVER=0 MSBUILDDISABLENODEREUSE=1
listening() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
if ! listening 1883; then
    CONF=${TMPDIR:-/tmp}/backend-test-mosquitto.conf
    printf 'listener 1883 127.0.0.1\nallow_anonymous true\n' >"$CONF"
    mosquitto -c "$CONF" -d </dev/null >/dev/null 2>&1
    for i in $(seq 50); do listening 1883 && break; sleep 0.1; done
    listening 1883 || { echo "test.sh: Mosquitto did not start" >&2; exit 1; }
fi
[ ! -f scripts/db.sh ] || bash scripts/db.sh
for s in stubs/*/start.sh; do bash "$s"; done
dotnet build BackEnd.sln -nologo -v q -clp:NoSummary -nodeReuse:false || { echo "test.sh: build failed" >&2; exit 1; }
dotnet test tests/Tests.csproj -nologo -nodeReuse:false "$@"
